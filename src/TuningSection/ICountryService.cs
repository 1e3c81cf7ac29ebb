/*
 * Binds the base business service to Country and CountryViewModel, adding nothing.
 */
using MangerModel.TuningSection;
using Model.TuningSection;

namespace MangerService.TuningSection
{
    public interface ICountryService : IBaseBusinessService<Country, CountryViewModel>
    {
    }
}
