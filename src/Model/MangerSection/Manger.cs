/*
 * Stored manager account keyed by a string Id. It holds profile fields, a password hash, lockout
 * and two-factor flags and a failed-access count. IsDeleted is a nullable bool, so a row can hold
 * null, and a query filtering on false will not match those rows.
 */
namespace Model.MangerSection
{
    public class Manger
    {
        public string Id { get; set; } = null!;
        public string? Name { get; set; }
        public string? UserName { get; set; }
        public string? Email { get; set; }
        public string? PasswordHash { get; set; }
        public bool? IsDeleted { get; set; }
        public bool PhoneNumberConfirmed { get; set; }
        public bool TwoFactorEnabled { get; set; }
        public bool LockoutEnabled { get; set; }
        public DateTimeOffset? LockoutEnd { get; set; }
        public int AccessFailedCount { get; set; }
        public DateTime? BirthDate { get; set; }
        public int? GenderId { get; set; }
        public string? Notes { get; set; }
        public string? Photo { get; set; }
        public string? PhoneNumber { get; set; }
    }
}
