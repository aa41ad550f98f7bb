using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Utility;

namespace Telnovex.FLUtilCS
{
    /// <summary>
    /// Summary description for FileDatabaseManager.
    /// </summary>
    public class FileDatabaseManager
    {
        /// <summary>
        /// This overload never throws: failures are only logged and the file is left as the catch
        /// finds it.
        /// </summary>
        public void CompactAccessDatabase(string fileName)
        {
            CompactAccessDatabase(fileName, false);
        }

        #region compact MS Access database (*.mdb)

        /*
        //--------------------------------------------------------------------------------------------------------
        //
        //	This function compacts an MS Access database
        //  REF:  http://support.microsoft.com/support/kb/articles/q197/0/02.asp
        //--------------------------------------------------------------------------------------------------------
        */
        public void CompactAccessDatabase(string FileName, bool throwsException)
        {
            // Compacts into a side file, then swaps it in. If the compact call fails, the original
            // file is not touched.
            try
            {
                // Make a temporary filename path
                string TempFileName = Path.GetDirectoryName(FileName);
                TempFileName += "\\";
                // For example, C:\data\flow.mdb is compacted into C:\data\flow_temp.mdb.
                TempFileName += Path.GetFileNameWithoutExtension(FileName);
                TempFileName += "_temp";
                TempFileName += Path.GetExtension(FileName);

                // Don't overwrite existing temp files
                File.Delete(TempFileName);

                string sOriginalDb =
                    "Provider=Microsoft.Jet.OLEDB.4.0; Jet OLEDB:Engine Type=5; Data Source=" + FileName;
                string sNewDb =
                    "Provider=Microsoft.Jet.OLEDB.4.0; Jet OLEDB:Engine Type=5; Data Source=" + TempFileName;

                // The Jet engine is created late-bound from its ProgID, so no interop assembly is
                // referenced.
                Type objClassType = Type.GetTypeFromProgID("JRO.JetEngine");
                Object objJet = Activator.CreateInstance(objClassType);
                object[] aParams ={ sOriginalDb, sNewDb };

                // The destination must not exist, which is why any leftover temp file is deleted
                // first. File.Delete does not throw when the file is missing.
                objJet.GetType().InvokeMember("CompactDatabase", BindingFlags.InvokeMethod, null, objJet, aParams);

                // First delete the original file
                File.Delete(FileName);

                // Now move the compacted file to the original file location
                File.Move(TempFileName, FileName);

                Marshal.ReleaseComObject(objJet);
                objJet = null;
            }
            catch(Exception ex)
            {
                Logger.LogError("FileDatabaseManager.CompactAccessDatabase failed - " + ex.Message);
                
                // When false, the error is swallowed after logging and the caller gets no signal.
                if (throwsException)
                {
                    // A bare throw keeps the original stack trace.
                    throw;
                }
            }
        }
        #endregion compact MS Access database (*.mdb)

        #region backup database

        /// <summary>
        /// Backup an MS Access database
        /// </summary>
        /// <param name="dbName">absolute database file name</param>
        /// <param name="zipFileName">absolute zip file name</param>
        /// <param name="useAutoFileName">if true, overrides zipFileName by adding a time-stamp; combined with the directory in zipFileName</param>
        public void BackupAccessDatabase(string dbName, string zipFileName, bool useAutoFileName)
        {
            // strip the extension
            string subFileName = Path.GetFileNameWithoutExtension(zipFileName);

            // error checking for fileName
            if (String.IsNullOrEmpty(zipFileName))
            {
                throw new ArgumentNullException("database file name without extension");
            }

            // strip the .zip file name -->just the directory
            string zipFileDir = Path.GetDirectoryName(zipFileName);

            // error checking for zip file directory
            if (String.IsNullOrEmpty(zipFileDir))
            {
                throw new ArgumentNullException("zip file directory");
            }

            // strip the database file name -->just the directory
            string dbFileDir = Path.GetDirectoryName(dbName);

            // error checking for database directory
            if (String.IsNullOrEmpty(dbFileDir))
            {
                throw new ArgumentNullException("database directory");
            }

            // form the new file name - add the datetime if selected
            if (useAutoFileName)
            {
                subFileName += "-";
                // DateTime.Now.ToString() depends on the current culture, so separators vary by
                // machine. The replacements below turn them into dashes.
                subFileName += DateTime.Now.ToString();
            }

            // these chars would otherwise create unexpected directories or extensions
            subFileName = subFileName.Replace("\\", "-");
            subFileName = subFileName.Replace("/", "-");
            subFileName = subFileName.Replace(":", "-");
            // Dots are replaced too, so the only extension is the added .zip. For example, a zip
            // name of db.v2.zip gives db-v2.zip.
            subFileName = subFileName.Replace(".", "-");

            // assemble zip file name
            string newZipFileName = zipFileDir + "\\" + subFileName + ".zip";

            // backup database
            FastZipEvents events = new FastZipEvents();
            events.FileFailure = OnFastZipFileFailure;
            events.DirectoryFailure = OnFastZipDirectoryFailure;
            FastZip backUp = new FastZip(events);

            Logger.LogInfo("Starting backup of: " + dbName);
            Logger.LogInfo("... to zip: " + newZipFileName);

            // assemble the filter command for database file
            string fileFilter = "(^|[\\\\/])" + Regex.Escape(Path.GetFileName(dbName)) + "$";
            
            // FastZip filters are semicolon-separated regular expressions. The database name is
            // one pattern, and any .igd file in the same directory is another. Recursion is off,
            // so only the top level of dbFileDir is scanned.
            fileFilter += ";\\.igd$";
            
            // Cleared before each run so that an error from an earlier backup is not rethrown.
            m_mostRecentFastZipException = null;

            // create the backup
            backUp.CreateZip(newZipFileName, dbFileDir, false, fileFilter);

            if (m_mostRecentFastZipException != null)
            {
                Logger.LogError("Could not complete backup of: " + dbName);
                Logger.LogDebug(m_mostRecentFastZipException); // don't overstate the severity
                throw m_mostRecentFastZipException;
            }

            Logger.LogInfo("Backup finished of: " + dbName);            
            Logger.LogInfo("... to zip: " + newZipFileName);
        }

        /// <summary>
        /// Only the first directory error is kept and stops the scan. Later ones are ignored.
        /// </summary>
        private void OnFastZipDirectoryFailure(object sender, ScanFailureEventArgs e)
        {
            if (m_mostRecentFastZipException == null)
            {
                m_mostRecentFastZipException = e.Exception;
                e.ContinueRunning = false;
            }
        }

        /// <summary>
        /// Any file error overwrites the stored exception and stops the zip.
        /// </summary>
        private void OnFastZipFileFailure(object sender, ScanFailureEventArgs e)
        {
            m_mostRecentFastZipException = e.Exception;
            e.ContinueRunning = false;
        }

        private Exception m_mostRecentFastZipException;

        #endregion backup database
    }
}
