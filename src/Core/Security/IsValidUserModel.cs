/*
 * Result of a credential check: a flag, the user id and the user as an untyped object.
 */
namespace Core.Security
{
    public class IsValidUserModel
    {
        public bool IsValidUser { get; set; }
        public string? UserId { get; set; }
        public object? User { get; set; }
    }
}
