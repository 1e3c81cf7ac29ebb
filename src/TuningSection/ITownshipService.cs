/*
 * Township contract: the generic business operations plus bulk insert of a list and filtering
 * townships by town id.
 */
using MangerModel.TuningSection;
using Model.TuningSection;

namespace MangerService.TuningSection
{
    public interface ITownshipService : IBaseBusinessService<Township, TownshipViewModel>
    {
        Task<bool> InsertList(List<TownshipViewModel> list, string mangerId);
        Task<List<TownshipViewModel>> GetAllByTownId(int townId);
    }
}
