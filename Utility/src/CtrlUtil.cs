using System.Windows.Forms;

namespace Utility
{
	public static class CtrlUtil
	{
		/// <summary>
		/// Resets the specified control's autoscroll scroll bar size.
		/// Useful for resetting autoscroll when you are explicitly setting
		/// the autoscroll bar size to 0 to control sizes of controls in your
		/// own specific manner, which can be messed up by autoscroll.
		/// </summary>
		/// <param name="ctrl"></param>
		public static void ZeroAutoScroll(ScrollableControl ctrl)
		{
			if (ctrl != null)
			{
				// A null control is ignored.
				ctrl.AutoScrollMinSize = new System.Drawing.Size(0, 0);
			}
		}
	}
}
