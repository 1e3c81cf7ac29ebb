/*
 * Hashes a password with PBKDF2 over SHA-256 using a fresh random salt, and stores salt and key
 * together as one Base64 string. Verification derives the key again from the stored salt and
 * compares it with the stored key.
 */
using System.Security.Cryptography;

namespace Core.Helper
{
    /// <summary>
    /// Salted PBKDF2 password hashes: the salt and the derived key are stored together in Base64.
    /// </summary>
    public static class IdentityHelper
    {
        private const int SaltSize = 16;
        private const int KeySize = 32;
        private const int Iterations = 100000;

        public static string HashPassword(string password)
        {
            var salt = RandomNumberGenerator.GetBytes(SaltSize);
            var key = Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, KeySize);
            return Convert.ToBase64String(salt.Concat(key).ToArray());
        }

        public static bool VerifyHashedPassword(string hash, string password)
        {
            var bytes = Convert.FromBase64String(hash);
            // A valid value decodes to 16 salt bytes followed by 32 key bytes, 48 in all. Any
            // other length returns false before the bytes are split.
            if (bytes.Length != SaltSize + KeySize) return false;
            var key = Rfc2898DeriveBytes.Pbkdf2(password, bytes[..SaltSize], Iterations, HashAlgorithmName.SHA256, KeySize);
            // A fixed-time comparison means the time taken does not depend on how many leading
            // bytes match.
            return CryptographicOperations.FixedTimeEquals(key, bytes[SaltSize..]);
        }
    }
}
