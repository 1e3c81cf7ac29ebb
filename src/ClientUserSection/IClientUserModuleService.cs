/*
 * Declares reading the module data for one user within a client, and saving a module model with
 * the acting manager's id.
 */
using MangerModel.ClientUserSection;

namespace MangerService.ClientUserSection
{
    public interface IClientUserModuleService : IBaseService
    {
        Task<object> GetClientUserModule(int clientId, string clientUserId);
        Task<int> Save(ClientUserModuleViewModel model, string managerId);
    }
}
