/*
 * Transfer shape of a client bank, mapped both ways, without the deletion and audit fields.
 */
namespace MangerModel.ClientSection
{
    public class ClientBankViewModel
    {
        public int ClientBankId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
    }
}
