/*
 * Client table service contract built on the shared client service base.
 */
using MangerModel.ClientSection;
using Model.ClientSection;

namespace MangerService.ClientSection
{
    public interface IClientTableService : IBaseBusinessClientService<ClientTable, ClientTableViewModel>
    {
    }
}
