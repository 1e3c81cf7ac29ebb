/*
 * Record with an integer id plus creation stamps, which are required, and modification stamps,
 * which are nullable.
 */
using Core.Interface;

namespace Model.TuningSection
{
    public class HeardAboutUs : IUserOperationInterface
    {
        public int HeardAboutUsId { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
