/*
 * State contract: the generic business operations plus bulk insert of a list and filtering states
 * by country id.
 */
using MangerModel.ClientSection;
using MangerModel.TuningSection;
using Model.TuningSection;

namespace MangerService.TuningSection
{
    public interface IStateService : IBaseBusinessService<State, StateViewModel>
    {
        Task<bool> InsertList(List<StateViewModel> list, string mangerId);
        Task<List<StateViewModel>> GetAllByCountryId(int countryId);
    }
}
