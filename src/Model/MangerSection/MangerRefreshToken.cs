/*
 * Refresh token row owned by one manager, with its issue and expiry times. Only the token and the
 * expiry reach the view model.
 */
namespace Model.MangerSection
{
    public class MangerRefreshToken
    {
        public string Id { get; set; } = null!;
        public string MangerId { get; set; } = null!;
        public Manger Manger { get; set; } = null!;
        public string Token { get; set; } = null!;
        public DateTime ExpiresUtc { get; set; }
        public DateTime IssuedUtc { get; set; }
    }
}
