/*
 * Stored country lookup row, with creator and modifier audit fields through
 * IUserOperationInterface.
 */
using Core.Interface;

namespace Model.TuningSection
{
    public class Country : IUserOperationInterface
    {
        public int CountryId { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
