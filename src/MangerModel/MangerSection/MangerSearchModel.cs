/*
 * Filter and paging input for manager searches. IsDeleted is nullable, and Skip and Take page the
 * results.
 */
namespace MangerModel.MangerSection
{
    public class MangerSearchModel
    {
        public string? Name { get; set; }
        public string? Email { get; set; }
        public bool? IsDeleted { get; set; }
        public int? GenderId { get; set; }
        public string? PhoneNumber { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; }
    }
}
