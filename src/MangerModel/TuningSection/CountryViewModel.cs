/*
 * Transfer shape of a country, mapped both ways, carrying only its id.
 */
namespace MangerModel.TuningSection
{
    public class CountryViewModel
    {
        public int CountryId { get; set; }
    }
}
