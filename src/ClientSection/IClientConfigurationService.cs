/*
 * Declares reading a client's configuration entries as a list and saving a whole list for one
 * client, passing the acting manager's id and returning a list.
 */
using MangerModel.ClientSection;

namespace MangerService.ClientSection
{
    public interface IClientConfigurationService : IBaseService
    {
        Task<List<ClientConfigurationViewModel>> GetClientConfiguration(int clientId);
        Task<List<ClientConfigurationViewModel>> Save(List<ClientConfigurationViewModel> list, int clientId, string mangerId);
    }
}
