/*
 * Request to set a new password for the given client user.
 */
namespace MangerModel.ClientUserSection
{
    public class ChangeClientUserLoginCreditional
    {
        public string ClientUserId { get; set; } = null!;
        public string NewPassword { get; set; } = null!;
    }
}
