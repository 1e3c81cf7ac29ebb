/*
 * Binds the base business service to HeardAboutUs and its view model, adding nothing.
 */
using MangerModel.TuningSection;
using Model.TuningSection;

namespace MangerService.TuningSection
{
    public interface IHeardAboutUsService : IBaseBusinessService<HeardAboutUs, HeardAboutUsViewModel>
    {
    }
}
