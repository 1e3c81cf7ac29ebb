/*
 * Manager login support: validating a username and password, saving a refresh token, looking one
 * up and removing one by its token string, and changing a manager's login credentials.
 */
using Core.Security;
using MangerModel.MangerSection;
using Model.MangerSection;
using System.Threading.Tasks;

namespace MangerService.MangerSection
{
    public interface IMangerService : IBaseService
    {
        Task<IsValidUserModel> IsValidUser(string username, string password);

        Task<int> SaveRefreshToken(MangerRefreshToken refresh);

        Task<MangerRefreshToken> GetRefreshToken(string token);

        Task<int> RemoveRefreshToken(string token);
        /// <summary>
        /// The manager's id comes second, after the credential model.
        /// </summary>
        Task<bool> ChangePassword(ChangeMangerLoginCreditional model, string id);
    }
}
