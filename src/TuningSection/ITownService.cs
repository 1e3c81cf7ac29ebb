/*
 * Town contract: the generic business operations plus bulk insert of a list and filtering towns by
 * state id.
 */
using MangerModel.TuningSection;
using Model.TuningSection;

namespace MangerService.TuningSection
{
    public interface ITownService : IBaseBusinessService<Town, TownViewModel>
    {
        Task<bool> InsertList(List<TownViewModel> list, string mangerId);
        Task<List<TownViewModel>> GetAllByStateId(int stateId);
    }
}
