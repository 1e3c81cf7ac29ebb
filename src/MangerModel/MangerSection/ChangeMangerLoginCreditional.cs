/*
 * Request to set a new password for the manager with this id.
 */
namespace MangerModel.MangerSection
{
    public class ChangeMangerLoginCreditional
    {
        public string Id { get; set; } = null!;
        public string NewPassword { get; set; } = null!;
    }
}
