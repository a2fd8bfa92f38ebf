/*
 * Plain holder for two string values, Name and Country, with no behavior.
 */
namespace ShineBus.Model
{
    public class TempPara
    {
        public string Name { get; set; }

        public string Country { get; set; }

    }
}
