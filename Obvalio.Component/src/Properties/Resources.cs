using System.Drawing;

namespace Obvalio.Component.Properties
{
    /// <summary>
    /// The images of the component's buttons. No image files ship with the program, so each is a
    /// blank placeholder of the tool-bar size.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap chevron_up => new Bitmap(16, 16);
        internal static Bitmap chevron_down => new Bitmap(16, 16);
    }
}
