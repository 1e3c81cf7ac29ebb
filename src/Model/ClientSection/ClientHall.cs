/*
 * Stored hall of a client that always belongs to one floor and one branch, each held as a required
 * id with a navigation. The branch id is stored on the hall itself, since the floor's own branch
 * link is optional. It also holds an order value, soft-delete fields and audit fields.
 */
using Core.Interface;

namespace Model.ClientSection
{
    public class ClientHall : IUserOperationInterface, IClientInterface, IIsDeleteInterface
    {
        public int ClientHallId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
        public int ClientFloorId { get; set; }
        public ClientFloor ClientFloor { get; set; } = null!;
        public int ClientBranchId { get; set; }
        public ClientBranch ClientBranch { get; set; } = null!;
        public int Order { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? DeletedDate { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
