/*
 * Holds maximum, minimum and average values together with the raw integer samples for one named
 * channel.
 */
using System.Collections.Generic;

namespace ShineBus.Model
{
    public class IPMOSAverModel
    {
        public double Max { get; set; }
        public double Min { get; set; }
        public double Average { get; set; }

        public string ChannelName { get; set; }

        public List<int> ListData { get; set; }
    }
}
