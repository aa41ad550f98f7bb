using System.Drawing;

namespace ChannelCtrl.Resources
{
    /// <summary>
    /// The channel pictures ChannelCtrl shows (the pictures are not in the suite): blank placeholders.
    /// </summary>
    internal class BitmapResources
    {
        internal static Bitmap CircularChannel { get { return new Bitmap(160, 120); } }
        internal static Bitmap EllipticalChannel { get { return new Bitmap(160, 120); } }
        internal static Bitmap RectangularChannel { get { return new Bitmap(160, 120); } }
        internal static Bitmap TrapizoidalChannel { get { return new Bitmap(160, 120); } }
    }
}
