/*
 * Declares fetching a client's module data and saving a module model with the acting manager's id.
 */
using MangerModel.ClientSection;

namespace MangerService.ClientSection
{
    public interface IClientModuleService : IBaseService
    {
        Task<object> GetClientModule(int clientId);
        Task<int> Save(ClientModuleViewModel model, string mangerId);
    }
}
