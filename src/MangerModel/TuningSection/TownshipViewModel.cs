/*
 * Transfer shape of a township, holding its id and the id of its town.
 */
namespace MangerModel.TuningSection
{
    public class TownshipViewModel
    {
        public int TownshipId { get; set; }
        public int TownId { get; set; }
    }
}
