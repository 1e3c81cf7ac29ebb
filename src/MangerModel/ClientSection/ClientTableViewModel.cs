/*
 * Transfer shape of a table, which always names its branch, floor and hall. Order, the basic chair
 * count and the Active and IsAvailable flags map straight to the entity properties of the same
 * names.
 */
namespace MangerModel.ClientSection
{
    public class ClientTableViewModel
    {
        public int ClientTableId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
        public int ClientBranchId { get; set; }
        public int ClientFloorId { get; set; }
        public int ClientHallId { get; set; }
        public int Order { get; set; }
        public int BasicNumberOfChairs { get; set; }
        public bool Active { get; set; }
        public bool IsAvailable { get; set; }
    }
}
