using System;
using System.Windows.Forms;

namespace WakeupMonitor
{
	static class Program
	{
		/// <summary>
		/// Runs the tray icon and its menu until Exit.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			try
			{
				Application.Run(new WakeApplicationContext());
			}
			catch (InitializationException e)
			{
				MessageBox.Show(e.Message, Properties.Resources.InitializationErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
