/*
 * User name and password a caller submits to request an access token.
 */
namespace Core.Security
{
    public class TokenRequest
    {
        public string? Username { get; set; }
        public string? Password { get; set; }
    }
}
