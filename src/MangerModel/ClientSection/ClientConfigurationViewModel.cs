/*
 * Client configuration as sent to callers. It is mapped one way only, from the entity to this
 * model, and its settings travel as a JSON string.
 */
namespace MangerModel.ClientSection
{
    public class ClientConfigurationViewModel
    {
        public int? ClientConfigurationId { get; set; }
        public int ClientId { get; set; }
        public int ClientConfigurationTypeId { get; set; }
        public string? Json { get; set; }
    }
}
