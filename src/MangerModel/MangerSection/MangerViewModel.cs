/*
 * Transfer shape of a manager, mapped both ways. Password carries plain text in, while the entity
 * stores PasswordHash, and the lockout and two-factor fields stay on the entity only.
 */
namespace MangerModel.MangerSection
{
    public class MangerViewModel
    {
        public string? Id { get; set; }
        public string? Name { get; set; }
        public string? UserName { get; set; }
        public string? Email { get; set; }
        public string? Password { get; set; }
        public DateTime? BirthDate { get; set; }
        public int? GenderId { get; set; }
        public string? Notes { get; set; }
        public string? Photo { get; set; }
        public string? PhoneNumber { get; set; }
    }
}
