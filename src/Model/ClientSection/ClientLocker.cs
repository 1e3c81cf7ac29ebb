/*
 * Stored locker of a client. It may hang off a branch, a bank, both or neither, because both
 * foreign keys and both navigations are nullable. Client users link to lockers through
 * ClientUserClientLocker rows. Soft-delete and audit fields follow the shared pattern.
 */
using Core.Interface;

namespace Model.ClientSection
{
    public class ClientLocker : IUserOperationInterface, IClientInterface, IIsDeleteInterface
    {
        public int ClientLockerId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
        public int? ClientBranchId { get; set; }
        public ClientBranch? ClientBranch { get; set; }
        public int? ClientBankId { get; set; }
        public ClientBank? ClientBank { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? DeletedDate { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
