/*
 * Request carrying a user id and the password to set for it.
 */
namespace MangerModel.ClientUserSection
{
    public class UpdatePasswordViewModel
    {
        public string UserId { get; set; } = null!;
        public string? Password { get; set; }
    }
}
