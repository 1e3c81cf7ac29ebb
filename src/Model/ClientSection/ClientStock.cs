/*
 * Stored stock location of a client. It has an optional branch, with a navigation, and an optional
 * place made of country, state, town and township ids plus a free-text address. The place ids have
 * no navigations. Client users link to stocks through ClientUserClientStock rows.
 */
using Core.Interface;

namespace Model.ClientSection
{
    public class ClientStock : IUserOperationInterface, IClientInterface, IIsDeleteInterface
    {
        public int ClientStockId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
        public int? ClientBranchId { get; set; }
        public ClientBranch? ClientBranch { get; set; }
        public int? CountryId { get; set; }
        public int? StateId { get; set; }
        public int? TownId { get; set; }
        public int? TownshipId { get; set; }
        public string? Address { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? DeletedDate { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
