/*
 * Stored permission row owned by a client user through ClientUserId.
 */
namespace Model.ClientUserSection
{
    public class ClientUserPermission
    {
        public int ClientUserPermissionId { get; set; }
        public string ClientUserId { get; set; } = null!;
    }
}
