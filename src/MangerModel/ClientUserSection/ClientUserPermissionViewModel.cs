/*
 * Transfer shape of one permission row owned by a client user.
 */
namespace MangerModel.ClientUserSection
{
    public class ClientUserPermissionViewModel
    {
        public int ClientUserPermissionId { get; set; }
        public string ClientUserId { get; set; } = null!;
    }
}
