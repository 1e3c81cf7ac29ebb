/*
 * Transfer shape of a locker. Its branch and bank links are both optional bare ids, without the
 * entity's navigations.
 */
namespace MangerModel.ClientSection
{
    public class ClientLockerViewModel
    {
        public int ClientLockerId { get; set; }
        public int ClientId { get; set; }
        public int Code { get; set; }
        public string Name { get; set; } = null!;
        public int? ClientBranchId { get; set; }
        public int? ClientBankId { get; set; }
    }
}
