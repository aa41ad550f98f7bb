/*
 * A read-only message window that shows an event's text with icons for its authentication state
 * and data type. It remembers its position and size between uses through registry settings. The
 * constructor restores the saved bounds and FormClosing writes them back. Text can be copied with
 * Ctrl+C or a right-click menu, and both go through CopyToClipboard.
 */
using System;
using System.Windows.Forms;
using CMLib;
using System.Drawing;
using BradeTra.Properties;
using LorsaNor;

namespace Telnovex.UI
{
    public partial class CMMessageBox : System.Windows.Forms.Form
	{
		private const string VAR_SETTINGS_X = "CMMessageBoxX";
		private const string VAR_SETTINGS_Y = "CMMessageBoxY";
		private const string VAR_SETTINGS_W = "CMMessageBoxW";
		private const string VAR_SETTINGS_H = "CMMessageBoxH";

		ContextMenu _contextMenu = new ContextMenu();

        public CMMessageBox(string title, bool authenticated, DataTypeID dataTypeID, string text)
        {
            InitializeComponent();

            this.Text = title;

            authenticatedBox.Image = authenticated ? Resources.imageAuth : Resources.imageNoAuth;
            // Program report, history, diagnostic and sample events each get their own image; any
            // other data type shows the summary image.
            typeBox.Image = dataTypeID == new DataTypeID(ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT) ? Resources.imageProgram :
                dataTypeID == new DataTypeID(ENUM_DATA_TYPE.HISTORY_EVENT) ? Resources.imageHistory :
                dataTypeID == new DataTypeID(ENUM_DATA_TYPE.DIAGNOSTIC_EVENT) ? Resources.imageDiagnostic :
                dataTypeID == new DataTypeID(ENUM_DATA_TYPE.SAMPLE_EVENT) ? Resources.imageBottle :
                Resources.imageSummary;
            textBox.Text = text;

            // A manual start position lets the restored Location take effect; with no saved
            // settings the window is 640x480 at (100, 100).
            StartPosition = FormStartPosition.Manual;
            Width = Utility.Registry.GetSettingsInt(VAR_SETTINGS_W, 640);
            Height = Utility.Registry.GetSettingsInt(VAR_SETTINGS_H, 480);
            Location = new Point(Utility.Registry.GetSettingsInt(VAR_SETTINGS_X, 100), Utility.Registry.GetSettingsInt(VAR_SETTINGS_Y, 100));

			_contextMenu.MenuItems.Add(Resources.Copy, CopyHandler);
        }

        private void CMMessageBox_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When maximized or minimized, RestoreBounds gives the normal-state bounds, so the
            // saved size is never the maximized or minimized one.
            Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            Utility.Registry.SetSettingsInt(VAR_SETTINGS_X, bounds.X);
            Utility.Registry.SetSettingsInt(VAR_SETTINGS_Y, bounds.Y);
            Utility.Registry.SetSettingsInt(VAR_SETTINGS_W, bounds.Width);
            Utility.Registry.SetSettingsInt(VAR_SETTINGS_H, bounds.Height);
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
        }

		private void CopyToClipboard()
		{
			Clipboard.Clear();
			string copyText = textBox.Text;
			// Copies the selection, or the whole text when nothing is selected; each line feed
			// becomes a CR LF pair.
			if (!String.IsNullOrEmpty(textBox.SelectedText))
			{
				copyText = textBox.SelectedText;
			}
			Clipboard.SetData(DataFormats.Text, copyText.Replace("\n", "\r\n"));
		}

		private void CopyHandler(object sender, EventArgs e)
		{
			CopyToClipboard();
		}

		private void textBox_KeyUp(object sender, KeyEventArgs e)
		{
			// Key code 67 is the C key, so this handles Ctrl+C when the key is released.
			if (e.KeyValue == 67 && e.Control)
			{
				CopyToClipboard();
			}
		}

		private void textBox_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				_contextMenu.Show(textBox, new Point(e.X, e.Y));
			}
		}
	}
}
