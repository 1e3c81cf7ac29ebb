/*
 * Filter and paging input for client searches. Each From and To pair gives a range for contract
 * dates or renewal dates, and Skip and Take page the results.
 */
namespace MangerModel.ClientSection
{
    public class ClientSearchModel
    {
        public string? Name { get; set; }
        public string? Email { get; set; }
        public bool? IsActive { get; set; }
        public DateTime? ContractDateFrom { get; set; }
        public DateTime? ContractDateTo { get; set; }
        public DateTime? RenewDateFrom { get; set; }
        public DateTime? RenewDateTo { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
    }
}
