/*
 * State belonging to a country through CountryId, with required creation stamps and nullable
 * modification stamps.
 */
using Core.Interface;

namespace Model.TuningSection
{
    public class State : IUserOperationInterface
    {
        public int StateId { get; set; }
        public int CountryId { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
