/*
 * Transfer shape of a hall, which always names both a floor and a branch. The entity's navigation
 * objects are left out.
 */
namespace MangerModel.ClientSection
{
    public class ClientHallViewModel
    {
        public int ClientHallId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
        public int ClientFloorId { get; set; }
        public int ClientBranchId { get; set; }
        public int Order { get; set; }
    }
}
