/*
 * Declares the handler signature for binding error events, carrying BindingErrorEventArgs.
 */
using System.Windows.Forms;

namespace Telnovex.UI
{
	public delegate void BindingErrorHandler(object sender, BindingErrorEventArgs e);
}
