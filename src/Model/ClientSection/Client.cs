/*
 * Stored client record holding the activation state, contract and renewal dates, and creator and
 * modifier audit fields. It implements IUserOperationInterface but, unlike the client-scoped
 * entities, has no soft-delete flag and no client interface.
 */
using Core.Interface;

namespace Model.ClientSection
{
    public class Client : IUserOperationInterface
    {
        public int ClientId { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public bool IsActive { get; set; }
        public DateTime? DeactivateDate { get; set; }
        public string? DeactivateId { get; set; }
        public DateTime? ContractDate { get; set; }
        public DateTime? RenewDate { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
