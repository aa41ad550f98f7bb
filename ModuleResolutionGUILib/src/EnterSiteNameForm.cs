// The dialog GUIUserStrategy.EnterSiteName shows: the name of the site to create, kept only when it is not
// blank and can be written as the site name of a module's router configuration.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using ConfigManagementLib;
using ModuleResolutionGUILib.Properties;

namespace ModuleResolutionGUILib
{
    public class EnterSiteNameForm : Form
    {
        private readonly TextBox siteName_ = new TextBox();

        public EnterSiteNameForm(string siteName)
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(300, 75);
            siteName_.SetBounds(10, 10, 280, 20);
            siteName_.Text = siteName;
            Controls.Add(siteName_);
            DialogButtons.Add(this, 42);
            FormClosing += OnFormClosing;
        }

        public string SiteName { get { return siteName_.Text; } }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                return;
            string error = null;
            if (SiteName.Trim().Length == 0)
                error = Resources.ERROR_SITE_NAME_BLANK;
            else if (!FitsRouterFile(SiteName))
                error = Resources.ERROR_SITE_NAME_INVALID;
            if (error != null)
            {
                MessageBox.Show(error, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The name read back from the !SN section it is written to is the same name.
        /// </summary>
        private static bool FitsRouterFile(string siteName)
        {
            bool error;
            Dictionary<string, SysProcSectionBase> sections = SysProcParser.Parse(new SysProcSection_SN(siteName).ToString(), out error, false);
            return !error && sections.ContainsKey("!SN") && ((SysProcSection_SN)sections["!SN"]).SiteName == siteName;
        }
    }
}
