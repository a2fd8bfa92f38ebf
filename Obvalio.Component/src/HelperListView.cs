using System.Collections.Generic;
using System.Drawing;

namespace Obvalio.Component
{
    /// <summary>
    /// The colours of plot channels, one an axis, by axis index.
    /// </summary>
    public static class HelperListView
    {
        public static List<Color> ColorList = new List<Color>
        {
            Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Brown, Color.DeepPink, Color.Teal,
            Color.Olive, Color.Navy, Color.Maroon, Color.DarkCyan, Color.Goldenrod, Color.SlateBlue, Color.Crimson,
            Color.SeaGreen, Color.Chocolate, Color.DarkMagenta, Color.SteelBlue, Color.DarkKhaki, Color.Gray, Color.Black,
        };
    }
}
