/*
 * Sign-in payload holding the access token and its expiry, a refresh token and the manager's
 * profile.
 */
using MangerModel.MangerSection;

namespace Core.Security
{
    public class AccessToken
    {
        public string Token { get; set; } = null!;
        public DateTime Expiration { get; set; }
        public MangerRefreshTokenViewModel Refresh { get; set; } = null!;
        public MangerViewModel Profile { get; set; } = null!;
    }
}
