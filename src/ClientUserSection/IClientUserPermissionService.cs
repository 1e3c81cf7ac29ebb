/*
 * Reads one client user's permissions as view models and saves through a separate save model, with
 * each call taking the acting manager's id.
 */
using MangerModel.ClientUserSection;

namespace MangerService.ClientUserSection
{
    public interface IClientUserPermissionService : IBaseService
    {
        Task<List<ClientUserPermissionViewModel>> GetClientUserPermission(string clientUserId, string managerId);
        Task<int> Save(ClientUserPermissionSaveViewModel model, string managerId);
    }
}
