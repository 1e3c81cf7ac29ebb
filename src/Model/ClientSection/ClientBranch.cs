/*
 * Stored branch of a client, with soft-delete and audit fields. The caller sets Code, and the
 * example takes it from NextCode for the owning client before the insert.
 */
using Core.Interface;

namespace Model.ClientSection
{
    public class ClientBranch : IUserOperationInterface, IClientInterface, IIsDeleteInterface
    {
        public int ClientBranchId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
        public bool IsDeleted { get; set; }
        public DateTime? DeletedDate { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
