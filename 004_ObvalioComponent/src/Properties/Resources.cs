using System.Drawing;

namespace Obvalio.Component.Properties
{
    /// <summary>
    /// The images of the component's buttons. The first commit holds no image files, so each is a
    /// blank placeholder of the tool-bar size.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap chevron_up => new Bitmap(16, 16);
        internal static Bitmap chevron_down => new Bitmap(16, 16);
    }
}
