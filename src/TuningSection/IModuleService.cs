/*
 * Binds the base business service to Module and ModuleViewModel, adding nothing.
 */
using MangerModel.TuningSection;
using Model.TuningSection;

namespace MangerService.TuningSection
{
    public interface IModuleService : IBaseBusinessService<Module, ModuleViewModel>
    {
    }
}
