/*
 * Transfer shape of a module: two name fields, an icon, a router link and an optional ParentId
 * that places it under another module.
 */
namespace MangerModel.TuningSection
{
    public class ModuleViewModel
    {
        public int ModuleId { get; set; }
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        public string? Icon { get; set; }
        public string? RouterLink { get; set; }
        public int? ParentId { get; set; }
    }
}
