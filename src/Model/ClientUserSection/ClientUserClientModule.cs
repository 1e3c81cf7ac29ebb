/*
 * Join row linking a client user to a ClientModule row; it has no soft delete.
 */
namespace Model.ClientUserSection
{
    public class ClientUserClientModule
    {
        public int ClientUserClientModuleId { get; set; }
        public string ClientUserId { get; set; } = null!;
        public int ClientModuleId { get; set; }
    }
}
