/*
 * Manager account administration keyed by string ids; every member except GetById takes the acting
 * manager's id, including Search.
 */
using Core.Model;
using MangerModel.MangerSection;
using System.Threading.Tasks;

namespace MangerService.MangerSection
{
    public interface IMangerManagementService
    {
        Task<MangerViewModel> Insert(MangerViewModel model, string mangerId);
        Task<MangerViewModel> Edit(MangerViewModel model, string mangerId);
        Task<bool> Delete(string id,string mangerId);
        Task<MangerViewModel> GetById(string id);
        Task<SearchResponseViewModel> Search(MangerSearchModel model,string mangerId);
    }
}
