/*
 * Links a PartTypeEnum value to a permission type id through its own key.
 */
using Core.Enum.Table;

namespace Model.TuningSection
{
    public class PartTypePermissionType
    {
        public int PartTypePermissionTypeId { get; set; }
        public PartTypeEnum PartTypeId { get; set; }
        public int PermissionTypeId { get; set; }
    }
}
