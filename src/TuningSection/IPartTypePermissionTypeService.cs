/*
 * Declares listing part types with their permissions for a manager, listing all part-type and
 * permission-type pairings, and applying a page model through a single Operation call.
 */
using MangerModel.TuningSection;

namespace MangerService.TuningSection
{
    public interface IPartTypePermissionTypeService : IBaseService
    {
        Task<List<PartTypePermissionTypePageModel>> GetPartTypeWithPermissions(string mangerId);
        Task<List<PartTypePermissionTypeViewModel>> GetAll();
        Task<bool> Operation(PartTypePermissionTypePageModel model, string mangerId);
    }
}
