/*
 * Outcome of a sign-in: a flag, an optional token and the validated user details.
 */
namespace Core.Security
{
    public class IsAuthenticatedModel
    {
        public bool IsAuthenticated { get; set; }
        public AccessToken? AccessToken { get; set; }
        public IsValidUserModel? IsValidUserModel { get; set; }
    }
}
