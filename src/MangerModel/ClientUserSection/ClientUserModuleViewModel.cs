/*
 * Client module ids to assign to one client user.
 */
namespace MangerModel.ClientUserSection
{
    public class ClientUserModuleViewModel
    {
        public string ClientUserId { get; set; } = null!;
        public List<int> ClientModules { get; set; } = new();
    }
}
