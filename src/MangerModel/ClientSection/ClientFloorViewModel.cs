/*
 * Transfer shape of a floor, mapped both ways by matching names. Its branch link is optional here,
 * whereas halls and tables always name a branch.
 */
namespace MangerModel.ClientSection
{
    public class ClientFloorViewModel
    {
        public int ClientFloorId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
        public int? ClientBranchId { get; set; }
        public int OrderNo { get; set; }
        public bool IsOpened { get; set; }
    }
}
