using System.Drawing;

namespace ShineBus.Properties
{
    /// <summary>
    /// The images of the screens' buttons. No image files ship with the program, so each is a
    /// blank placeholder of the tool-bar size.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap 智能检测_click => new Bitmap(16, 16);
    }
}
