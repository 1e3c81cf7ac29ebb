/*
 * Transfer shape of a client branch, mapped both ways, without the deletion and audit fields.
 */
namespace MangerModel.ClientSection
{
    public class ClientBranchViewModel
    {
        public int ClientBranchId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
    }
}
