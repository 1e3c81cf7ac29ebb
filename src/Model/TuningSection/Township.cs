/*
 * Township belonging to a town through TownId, with required creation stamps and nullable
 * modification stamps.
 */
using Core.Interface;

namespace Model.TuningSection
{
    public class Township : IUserOperationInterface
    {
        public int TownshipId { get; set; }
        public int TownId { get; set; }
        public string CreatedId { get; set; } = null!;
        public DateTime CreatedDate { get; set; }
        public string? ModifiedId { get; set; }
        public DateTime? ModifiedDate { get; set; }
    }
}
