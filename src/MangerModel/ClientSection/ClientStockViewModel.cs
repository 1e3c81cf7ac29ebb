/*
 * Transfer shape of a stock location. It holds an optional branch id, optional country, state,
 * town and township ids and a free-text address, all as bare values without the entity's
 * navigation.
 */
namespace MangerModel.ClientSection
{
    public class ClientStockViewModel
    {
        public int ClientStockId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
        public int? ClientBranchId { get; set; }
        public int? CountryId { get; set; }
        public int? StateId { get; set; }
        public int? TownId { get; set; }
        public int? TownshipId { get; set; }
        public string? Address { get; set; }
    }
}
