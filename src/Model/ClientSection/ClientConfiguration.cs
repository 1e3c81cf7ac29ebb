/*
 * Stored configuration of a client: a type id and settings kept as a JSON string. It has audit
 * fields but no soft-delete flag and no shared interfaces.
 */
namespace Model.ClientSection
{
    public class ClientConfiguration
    {
        public int ClientConfigurationId { get; set; }
        public int ClientId { get; set; }
        public int ClientConfigurationTypeId { get; set; }
        public string? Json { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
