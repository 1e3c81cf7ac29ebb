/*
 * Join row linking a client user to a locker. Each row carries its own soft-delete flag and date.
 */
namespace Model.ClientUserSection
{
    public class ClientUserClientLocker
    {
        public int ClientUserClientLockerId { get; set; }
        public string ClientUserId { get; set; } = null!;
        public int ClientLockerId { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? DeletedDate { get; set; }
    }
}
