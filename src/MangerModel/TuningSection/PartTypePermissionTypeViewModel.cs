/*
 * One pairing of a part type with a permission type, mapped one way from its entity.
 */
using Core.Enum.Table;

namespace MangerModel.TuningSection
{
    public class PartTypePermissionTypeViewModel
    {
        public int PartTypePermissionTypeId { get; set; }
        public PartTypeEnum PartTypeId { get; set; }
        public int PermissionTypeId { get; set; }
    }
}
