/*
 * Adds a lookup by floor id to the client-scoped business contract for halls, so halls sit under
 * floors as floors sit under branches.
 */
using MangerModel.ClientSection;
using Model.ClientSection;
using System.Threading.Tasks;

namespace MangerService.ClientSection
{
    public interface IClientHallService : IBaseBusinessClientService<ClientHall, ClientHallViewModel>
    {
        Task<object> GetByClientFloorId(int floorId);
    }
}
