/*
 * Module entry with two name strings, an icon and a router link. It forms a tree: ParentId points
 * at another module, and Children starts as an empty list rather than null. It also carries
 * creation and modification stamps.
 */
using Core.Interface;

namespace Model.TuningSection
{
    public class Module : IUserOperationInterface
    {
        public int ModuleId { get; set; }
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        public string? Icon { get; set; }
        public string? RouterLink { get; set; }
        public int? ParentId { get; set; }
        public ICollection<Module> Children { get; set; } = new List<Module>();
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
