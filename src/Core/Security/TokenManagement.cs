namespace Core.Security
{
    /// <summary>
    /// Sign-in settings, bound by the caller; the expirations are in days.
    /// </summary>
    public class TokenManagement
    {
        public string? Secret { get; set; }
        public string Issuer { get; set; } = null!;
        public string Audience { get; set; } = null!;
        public int AccessExpiration { get; set; }
        public int RefreshExpiration { get; set; }
    }
}
