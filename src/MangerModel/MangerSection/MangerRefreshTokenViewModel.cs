/*
 * Refresh token string and its UTC expiry, mapped one way from the entity.
 */
namespace MangerModel.MangerSection
{
    public class MangerRefreshTokenViewModel
    {
        public string Token { get; set; } = null!;
        public DateTime ExpiresUtc { get; set; }
    }
}
