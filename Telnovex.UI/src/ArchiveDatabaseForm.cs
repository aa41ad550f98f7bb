/*
 * Lets the user pick an archive database file on top of the open-database form. The constructor
 * splits the given path into directory and file name. The file button seeds a file dialog from
 * those parts, falling back to the stored "ArchivePath" setting when both are empty, and adds the
 * chosen file as a file database. File databases pass validation without the base checks.
 */
using System;
using System.Windows.Forms;
using DatabaseForm;
using Utility;
using BradeTra.Properties;
using System.IO;

namespace Telnovex.UI
{
    public class ArchiveDatabaseForm : OpenDatabaseForm
    {
        private string m_archiveName;
        private string m_archiveDirectory;
        private bool m_compress;

        public ArchiveDatabaseForm(DatabaseConfig databaseManager, bool bCompress, string path, Button okButton) : base(databaseManager, okButton)
        {
            m_compress = bCompress;
            SetArchivePath(path);
            // A non-empty path whose split yields nothing means it could not be used, so the user
            // is warned.
            if (path != string.Empty && ArchivePath == string.Empty)
            {
                MessageBox.Show(Resources.ArchiveDirectoreDoesNotExist, Resources.DirectoryDoesNotExist,MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public string ArchivePath
        {
            // The parts are joined without adding a separator; a null part from the split counts
            // as empty.
            get { return m_archiveDirectory + m_archiveName; }
        }

        protected override void OnOpenFileButtonClick(object sender, EventArgs e)
        {
            if (ArchivePath == string.Empty)
            {
                SetArchivePath(Registry.GetSettingsString("ArchivePath", string.Empty));
            }

            OpenFileDialog dlg = GetOpenFileDialog();

            if(m_compress)
            {
                dlg.Filter = Resources.ArchiveCompFileFilter;
            }
            else
            {
                dlg.Filter = Resources.ArchiveFileFilters;
            }
            dlg.Multiselect = false;
            // This lets the user name an archive file that does not exist yet.
            dlg.CheckFileExists = false;
            dlg.FileName = m_archiveName;
            dlg.InitialDirectory = m_archiveDirectory;

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                AddFileDatabase(dlg.FileName);
            }
        }

        public override bool ValidateEntry()
        {
            return SelectedDatabase.IsFileDatabase || base.ValidateEntry();
        }

        private void SetArchivePath(string path)
        {
            try
            {
                m_archiveDirectory = Path.GetDirectoryName(path);
                m_archiveName = Path.GetFileName(path);
            }
            catch (Exception)
            {
                // Path text that the split rejects ends up here, leaving ArchivePath empty for the
                // constructor's check.
                m_archiveDirectory = string.Empty;
                m_archiveName = string.Empty;
            }
        }

        protected override bool IsDatabaseUsable(DatabaseForm.IDatabaseInfo databaseInfo)
        {
            // Every database is offered, whatever the base form would check.
            return true;
        }

    }
}
