/*
 * Transfer shape of a state, holding its id and the id of its country.
 */
namespace MangerModel.TuningSection
{
    public class StateViewModel
    {
        public int StateId { get; set; }
        public int CountryId { get; set; }
    }
}
