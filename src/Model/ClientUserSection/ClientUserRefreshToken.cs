/*
 * Stored refresh token of a client user, holding only its string Id.
 */
namespace Model.ClientUserSection
{
    public class ClientUserRefreshToken
    {
        public string Id { get; set; } = null!;
    }
}
