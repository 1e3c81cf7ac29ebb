/*
 * Stored account of a client's user, keyed by a string Id. It holds NormalizedUserName and
 * NormalizedEmail beside the plain fields, a password hash instead of a password, a soft-delete
 * flag and a register date. The branch, stock and locker links are collections of join rows, each
 * starting as an empty list so code can add to them without a null check.
 */
namespace Model.ClientUserSection
{
    public class ClientUser
    {
        public string Id { get; set; } = null!;
        public int ClientId { get; set; }
        public string? Name { get; set; }
        public string? UserName { get; set; }
        public string? NormalizedUserName { get; set; }
        public string? Email { get; set; }
        public string? NormalizedEmail { get; set; }
        public string? PasswordHash { get; set; }
        public string? PhoneNumber { get; set; }
        public int? GenderId { get; set; }
        public string? Notes { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? DeletedDate { get; set; }
        public DateTime RegisterDate { get; set; }
        public ICollection<ClientUserClientBranch> ClientUserClientBranch { get; set; } = new List<ClientUserClientBranch>();
        public ICollection<ClientUserClientStock> ClientUserClientStock { get; set; } = new List<ClientUserClientStock>();
        public ICollection<ClientUserClientLocker> ClientUserClientLocker { get; set; } = new List<ClientUserClientLocker>();
    }
}
