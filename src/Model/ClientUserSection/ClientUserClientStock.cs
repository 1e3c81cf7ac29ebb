/*
 * Join row linking a client user to a stock. Each row carries its own soft-delete flag and date.
 */
namespace Model.ClientUserSection
{
    public class ClientUserClientStock
    {
        public int ClientUserClientStockId { get; set; }
        public string ClientUserId { get; set; } = null!;
        public int ClientStockId { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? DeletedDate { get; set; }
    }
}
