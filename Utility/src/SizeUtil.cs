/*
 * Computes covering extents: a Size with the larger width and larger height of two sizes, or the
 * smallest Rectangle that contains two rectangles.
 */
using System.Drawing;

namespace Utility
{
    public class SizeUtil
    {
        static public Size Expand(Size s1, Size s2)
        {
            return new Size((s1.Width > s2.Width) ? s1.Width : s2.Width, (s1.Height > s2.Height) ? s1.Height : s2.Height);
        }

        static public Rectangle Expand(Rectangle r1, Rectangle r2)
        {
            int left = (r1.Left < r2.Left) ? r1.Left : r2.Left;
            int top = (r1.Top < r2.Top) ? r1.Top : r2.Top;
            int right = (r1.Right > r2.Right) ? r1.Right : r2.Right;
            int bottom = (r1.Bottom > r2.Bottom) ? r1.Bottom : r2.Bottom;

            // Width and height come from the outer edges, so (0,0,10,10) and (5,5,10,10) give
            // (0,0,15,15).
            return new Rectangle(left, top, right - left, bottom - top);
        }
    }
}
