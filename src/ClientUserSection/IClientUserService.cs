/*
 * Client user management contract built on IBaseService rather than the generic business contract,
 * with users keyed by string ids and most calls taking the acting manager's id.
 */
using Core.Model;
using MangerModel.ClientUserSection;
using System.Threading.Tasks;

namespace MangerService.ClientUserSection
{
    public interface IClientUserService : IBaseService
    {
        Task<ClientUserViewModel> Insert(ClientUserViewModel model, string managerId);
        Task<ClientUserViewModel> Edit(ClientUserViewModel model, string managerId);
        Task<SearchResponseViewModel> Search(ClientUserSearchModel model);
        Task<bool> UpdatePassword(UpdatePasswordViewModel model, string managerId);
        Task<bool> DeactiveClientUser(string id, string managerId);

        /// <summary>
        /// Takes a string id, whereas GetById in IBaseBusinessService takes an int.
        /// </summary>
        Task<ClientUserViewModel> GetById(string id, string managerId);

        /// <summary>
        /// Separate from UpdatePassword; it takes a login-credential model instead of
        /// UpdatePasswordViewModel.
        /// </summary>
        Task<bool> ChangePassword(ChangeClientUserLoginCreditional model, string managerId);
    }
}
