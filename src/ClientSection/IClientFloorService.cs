/*
 * Adds a lookup of floors by branch id to the client-scoped business contract for floors.
 */
using MangerModel.ClientSection;
using Model.ClientSection;

namespace MangerService.ClientSection
{
    public interface IClientFloorService : IBaseBusinessClientService<ClientFloor, ClientFloorViewModel>
    {
        Task<object> GetByClientBranchId(int branchId);
    }
}
