/*
 * Transfer shape of a HeardAboutUs row, mapped both ways, carrying only its id.
 */
namespace MangerModel.TuningSection
{
    public class HeardAboutUsViewModel
    {
        public int HeardAboutUsId { get; set; }
    }
}
