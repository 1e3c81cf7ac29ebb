/*
 * Batch permission save: the rows to save, plus the ids of permission rows to delete.
 */
namespace MangerModel.ClientUserSection
{
    public class ClientUserPermissionSaveViewModel
    {
        public List<ClientUserPermissionViewModel>? ClientUserPermissions { get; set; }
        public List<int>? ClientUserPermissions_Deleted { get; set; }
    }
}
