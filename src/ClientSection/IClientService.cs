/*
 * Client contract: the generic business operations plus search, deactivation, an unscoped simple
 * listing and a check on whether a client is active.
 */
using Core.Model;
using MangerModel.ClientSection;
using Model.ClientSection;
using System.Threading.Tasks;

namespace MangerService.ClientSection
{
    public interface IClientService : IBaseBusinessService<Client, ClientViewModel>
    {
        Task<SearchResponseViewModel> Search(ClientSearchModel model);
        Task<bool> Deactivate(int id, string managerId);
        /// <summary>
        /// Takes no client id, unlike the client-scoped GetAllSimple in IBaseBusinessClientService.
        /// </summary>
        Task<object> GetAllSimple();
        Task<bool> CheckIsClientActive(int clientId);
    }
}
