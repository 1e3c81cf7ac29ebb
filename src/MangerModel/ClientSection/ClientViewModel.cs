/*
 * Client transfer shape without the audit or deactivation fields. The example reads its nullable
 * ClientId back after an insert.
 */
namespace MangerModel.ClientSection
{
    public class ClientViewModel
    {
        public int? ClientId { get; set; }
        public string? Name { get; set; }
        public string? Email { get; set; }
        public bool IsActive { get; set; }
        public DateTime? ContractDate { get; set; }
        public DateTime? RenewDate { get; set; }
    }
}
