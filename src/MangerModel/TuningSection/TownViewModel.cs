/*
 * Transfer shape of a town, holding its id and the id of its state.
 */
namespace MangerModel.TuningSection
{
    public class TownViewModel
    {
        public int TownId { get; set; }
        public int StateId { get; set; }
    }
}
