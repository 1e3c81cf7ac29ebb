/*
 * Module ids assigned to one client; the list starts out empty.
 */
namespace MangerModel.ClientSection
{
    public class ClientModuleViewModel
    {
        public int ClientId { get; set; }
        public List<int> Modules { get; set; } = new();
    }
}
