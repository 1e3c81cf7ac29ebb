/*
 * One part type together with the permission type ids listed for it.
 */
using Core.Enum.Table;

namespace MangerModel.TuningSection
{
    public class PartTypePermissionTypePageModel
    {
        public PartTypeEnum PartTypeId { get; set; }
        public List<int> PermissionTypeList { get; set; } = new();
    }
}
