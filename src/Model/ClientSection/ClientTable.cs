/*
 * Stored table of a client that names its branch, floor and hall, each a required id with its own
 * navigation. All three ids are kept on the row even though a hall already names a floor and a
 * branch. It also holds an order value, a basic chair count and separate Active and IsAvailable
 * flags, plus soft-delete and audit fields.
 */
using Core.Interface;

namespace Model.ClientSection
{
    public class ClientTable : IUserOperationInterface, IClientInterface, IIsDeleteInterface
    {
        public int ClientTableId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
        public int ClientBranchId { get; set; }
        public ClientBranch ClientBranch { get; set; } = null!;
        public int ClientFloorId { get; set; }
        public ClientFloor ClientFloor { get; set; } = null!;
        public int ClientHallId { get; set; }
        public ClientHall ClientHall { get; set; } = null!;
        public int Order { get; set; }
        public int BasicNumberOfChairs { get; set; }
        public bool Active { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? DeletedDate { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
