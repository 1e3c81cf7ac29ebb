/*
 * Join row linking a client user to a branch. Each row carries its own soft-delete flag and date.
 */
namespace Model.ClientUserSection
{
    public class ClientUserClientBranch
    {
        public int ClientUserClientBranchId { get; set; }
        public string ClientUserId { get; set; } = null!;
        public int ClientBranchId { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? DeletedDate { get; set; }
    }
}
