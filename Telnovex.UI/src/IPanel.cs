/*
 * Internal contract for panels that print or preview through caller-supplied dialogs, and redraw.
 */
using System.Windows.Forms;

namespace Telnovex.UI
{
	internal interface IPanel
	{
		void PrintPreview (PrintPreviewDialog dlgPrintPreview);
		void Print(PrintDialog dlgPrint);
		void Redraw();
	}
}
