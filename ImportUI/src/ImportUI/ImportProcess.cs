/*
 * Lets a user choose data files and imports them into the database through a progress dialog. A
 * selection method fills files_, keyed by lower-case extension or by "pddata" for numbered data
 * files. The matching Begin method stores the transaction, connection and user name, then starts a
 * background thread and pumps UI messages until that thread ends. The worker imports csv, ddp,
 * station with its data files, and igd files, in that order. Station file headers are parsed here
 * to suggest a data folder, using a length-prefixed string reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using ImportLib;
using LorsaNor;
using System.Text.RegularExpressions;
using Utility;
using System.Threading;

namespace ImportUI
{
    /// <summary>
    /// Each instance is meant for one selection and import run, because the selection methods use
    /// Dictionary.Add on files_, which throws if the key already exists.
    /// </summary>
    public class ImportProcess
    {
        /// <summary>
        /// Set by each Begin method before the worker thread starts, then read by that thread and
        /// by GetMGDInfo.
        /// </summary>
        private IDatabaseTransaction trans_;
        private IDatabaseConnection conn_;
        private string userName_;
        private ImportProgressDlg progressDlg_;
        /// <summary>
        /// Passed to MGDImport. It stays 0 unless the user is prompted by PD14OffsetForm.
        /// </summary>
        private double PD14Offset_;
        /// <summary>
        /// Used only by the data-only path: it supplies the unit for the lookups and for each
        /// imported data file.
        /// </summary>
        private UnitID mgdDeviceUnitID_;

        public ImportProcess()
        {
        }

        /// <summary>
        /// Keys are "csv", "ddp", "stn", "pddata" and "igd". A key can be absent, either because it
        /// was never added or because a cancelled follow-up dialog removed it.
        /// </summary>
        private Dictionary<string, List<string>> files_ = new Dictionary<string, List<string>>();
        /// <summary>
        /// Returns the live dictionary rather than a copy, so a caller's changes affect the next
        /// import.
        /// </summary>
        public Dictionary<string, List<string>> Files
        {
            get 
            {
                return files_;
            }
        }

        /// <summary>
        /// Joins the entries with commas and no trailing separator, for example ["a","b"] gives
        /// "a,b". An empty list gives "".
        /// </summary>
        private string FileList(List<string> l)
        {
            string s = "";
            for (int i = 0; i < l.Count; i++)
            {
                s += l[i];
                if (i < (l.Count - 1))
                {
                    s += ",";
                }
            }
            return s;
        }

        /// <summary>
        /// Groups the csv, ddp, stn and pddata lists in that order; igd files are left out. For
        /// example, one csv file a.csv and one ddp file b.ddp give
        /// "Files=a.csv,b.ddp;ImportLastSessionOnly=1". When no group has files, the result is "".
        /// </summary>
        public string WakeAction
        {
            get
            {
                List<string> l = new List<string>();
                // Each key is checked before it is indexed, because selection may have removed stn
                // or pddata.
                if (files_.ContainsKey("csv") && files_["csv"].Count > 0)
                {
                    l.Add(FileList(files_["csv"]));
                }
                if (files_.ContainsKey("ddp") && files_["ddp"].Count > 0)
                {
                    l.Add(FileList(files_["ddp"]));
                }
                if (files_.ContainsKey("stn") && files_["stn"].Count > 0)
                {
                    l.Add(FileList(files_["stn"]));
                }
                if (files_.ContainsKey("pddata") && files_["pddata"].Count > 0)
                {
                    l.Add(FileList(files_["pddata"]));
                }
                if(l.Count == 0)
                {
                    return "";
                }
                return "Files=" + FileList(l) + ";ImportLastSessionOnly=1";
            }
        }

        /// <summary>
        /// Sets the process working directory to the root of the first fixed drive, but only when
        /// ddp files were selected and the set check below passes.
        /// </summary>
        private void ReleaseDirectory(Dictionary<string, List<string>> files)
        {
            int i, n;
            DriveInfo[] drives;
            string root;
            Utility.Set<string> filePaths, removablePaths;
            
            // Without ddp entries there is nothing to release, and the working directory is left
            // as it is.
            if(!files.ContainsKey("ddp"))
            {
                return;
            }
            if(files["ddp"].Count == 0)
            {
                return;
            }

            drives = DriveInfo.GetDrives();
            root = "";
            // Stops at the first drive reported as Fixed. If no drive is fixed, root stays empty
            // and the method returns.
            for (i = 0; i < drives.Length; i++)
            {
                if (drives[i].DriveType == DriveType.Fixed)
                {
                    root = drives[i].RootDirectory.FullName;
                    break;
                }
            }
            if(String.IsNullOrEmpty(root))
            {
                return;
            }

            filePaths = new Utility.Set<string>();
            n = files["ddp"].Count;
            for (i = 0; i < n; i++)
            {
                // Only drive roots are collected, for example "E:\" for "E:\dump\a.ddp". The set
                // keeps a root once even when several files share it.
                filePaths.Add(Path.GetPathRoot(files["ddp"][i]));
            }

            removablePaths = new Utility.Set<string>();
            n = drives.Length;
            for (i = 0; i < n; i++)
            {
                if (drives[i].DriveType == DriveType.Removable)
                {
                    removablePaths.Add(drives[i].RootDirectory.FullName);
                }
            }

            // The size of the union of the file roots and the removable roots decides whether the
            // directory is changed.
            if (filePaths.Union(removablePaths).Count > 0) 
            {
                Directory.SetCurrentDirectory(root);
            }
        }

        /// <summary>
        /// Shows a multi-select dialog and sorts the chosen files by extension. It then runs up to
        /// two follow-up dialogs so that a station file and its data files end up paired. Returns
        /// true when at least one stn, csv, ddp or igd file remains.
        /// </summary>
        public bool SelectFiles()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select files for import";
            dlg.DefaultExt = "csv";
            string mgdStationFilter = @"Pulsed Doppler Station File (*.stn)|*.stn";
            string mgdDataFilter = @"Pulsed Doppler Data File (*.<nnn>)|*.0??;*.1??;*.2??;*.3??;*.4??;*.5??;*.6??;*.7??;*.8??;*.9??";
            dlg.Filter = "Comma Separated Values (*.csv)|*.csv|Data Dump Format (*.ddp)|*.ddp|" +
                        mgdStationFilter + "|" +
                        mgdDataFilter + "|" +
                        "Graph Files (*.igd)|*.igd|All Files (*.*)|*.*";
            dlg.Multiselect = true;
            // A cancel here returns before any key is added, so files_ stays empty.
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            // All five lists are created before sorting, so only these extensions are kept. Any
            // other file picked through "All Files" is silently dropped.
            files_.Add("csv", new List<string>());
            files_.Add("ddp", new List<string>());
            files_.Add("stn", new List<string>());
            files_.Add("pddata", new List<string>());
            files_.Add("igd", new List<string>());

            foreach (string file in dlg.FileNames)
            {
                string ext = Path.GetExtension(file).ToLower().TrimStart(new char[] { '.' });
                // Any extension containing three digits in a row is treated as a numbered data
                // file, for example ".007" becomes "pddata", while ".csv" stays "csv".
                if (new Regex(@"\d\d\d").Match(ext).Success)
                {
                    ext = "pddata";
                }
                if (files_.ContainsKey(ext))
                {
                    files_[ext].Add(file);
                }
            }
            // ensure we only got one stn file
            if (files_["stn"].Count > 1)
            {
                // the user selected more than one station file so, ask for 1 of them
                dlg.Title = "Only one station file is allowed - select a station file";
                // The same dialog object is reused. Switching to single selection with only the
                // station filter forces exactly one stn file.
                dlg.Multiselect = false;
                dlg.Filter = mgdStationFilter;
                // only allow one station file
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Replaces the list, so only the newly chosen station file is kept, even if it
                    // was not among the first selection.
                    files_.Remove("stn");
                    files_.Add("stn", new List<string>());
                    files_["stn"].Add(dlg.FileName);
                }
                else
                {
                    // the user canceled so, remove the station files and possible pddata
                    // files, since no single station file was chosen
                    files_.Remove("stn");
                    // Both keys are removed together, so the later checks see neither stn nor
                    // pddata, and no follow-up dialog opens.
                    files_.Remove("pddata");
                }
            }
            // possible deflection to select pddata directory
            if (files_.ContainsKey("stn") && files_["stn"].Count == 1)
            {
                // if no pddata files were selected to this point
                if (!files_.ContainsKey("pddata") || files_["pddata"].Count == 0)
                {
                    // Reached only when there is exactly one station file and no data files. The
                    // station header is read to suggest a starting folder for the data-file
                    // dialog.
                    dlg.Title = "Please select one or more pulsed doppler data files";
                    dlg.Multiselect = true;
                    dlg.Filter = mgdDataFilter;
                    string stationFile = files_["stn"][0];
                    FileStream fs = File.OpenRead(stationFile);
                    BinaryReader br = new BinaryReader(fs);
                    // When the version field exceeds 0x10, a second int follows. It is read only
                    // to move past it.
                    int Version = br.ReadInt32();
                    if (Version > 0x10)
                    {
                        int DataVersion;
                        DataVersion = br.ReadInt32();
                    }
                    string skipped;
                    // The first two length-prefixed strings are skipped; the third is the
                    // identifier used as the data subfolder name.
                    skipped = ReadMFCString(br);
                    skipped = ReadMFCString(br);
                    string DataID;
                    DataID = ReadMFCString(br);

                    // The streams are closed before any further dialog opens, so the station file
                    // is no longer held open.
                    br.Close();
                    fs.Close();

                    // Goes up one folder and appends Data\<DataID>. For example,
                    // C:\Proj\Stations\a.stn gives the directory C:\Proj\Stations and the last
                    // part "Stations", so parentPart is "C:\Proj\" and the proposed folder is
                    // C:\Proj\Data\<DataID>.
                    string pddataProposedParent = Path.GetDirectoryName(stationFile);
                    string[] dirs = pddataProposedParent.Split(new char[] { Path.DirectorySeparatorChar });
                    string parentPart = pddataProposedParent;
                    if (dirs.Length > 0)
                    {
                        parentPart = pddataProposedParent.Substring(0, pddataProposedParent.Length - dirs[dirs.Length - 1].Length);
                    }

                    string pddataDir = parentPart + @"Data" + Path.DirectorySeparatorChar + DataID;
                    if (Directory.Exists(pddataDir))
                    {
                        // The dialog starts in the proposed folder only if it exists. FileName is
                        // cleared so the previous station selection is not offered as the default.
                        dlg.InitialDirectory = pddataDir;
                        dlg.FileName = @"";
                    }

                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        foreach (string file in dlg.FileNames)
                        {
                            files_["pddata"].Add(file);
                        }
                    }
                    else
                    {
                        // the user did not pick pddata so, get rid of mgd stn file
                        files_.Remove("stn");
                    }
                }
            }
            // deflection to select stn file
            if (!files_.ContainsKey("stn") || files_["stn"].Count == 0)
            {
                // Data files without a station cannot be imported, so a station file is requested.
                if (files_.ContainsKey("pddata") && files_["pddata"].Count >= 1)
                {
                    dlg.Title = "Please select a pulsed doppler station file";
                    dlg.Multiselect = false;
                    dlg.Filter = mgdStationFilter;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // Reached only while the stn list exists but is empty. Both earlier
                        // removals of stn also leave pddata absent or empty, which skips this
                        // block.
                        files_["stn"].Add(dlg.FileName);
                    }
                    else
                    {
                        // trash the data files
                        files_.Remove("pddata");
                    }
                }
            }
            // Data files alone never make the result true: at this point they are present only
            // when a station file is present too.
            if (files_.ContainsKey("stn") && files_["stn"].Count > 0)
            {
                return true;
            }
            if (files_.ContainsKey("csv") && files_["csv"].Count > 0)
            {
                return true;
            }
            if (files_.ContainsKey("ddp") && files_["ddp"].Count > 0)
            {
                return true;
            }
            if (files_.ContainsKey("igd") && files_["igd"].Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads a length-prefixed string. A length of 0xFFFFFFFF marks a 16-bit-character string
        /// whose real length follows. For example, FF FF FE 03 followed by 6 bytes gives Multiplier
        /// 0, Nbytes 3 and Nactual 6, that is, 3 characters.
        /// </summary>
        private string ReadMFCString(BinaryReader br)
        {
            string s = "";
            uint Nbytes;
            int Multiplier = 1;
            Nbytes = ReadMFCStringLength(br);
            if (Nbytes == 0xFFFFFFFF)
            {
                // Turns Multiplier from 1 into 0, which marks the wide form.
                Multiplier = 1 - Multiplier;
                Nbytes = ReadMFCStringLength(br);
                if (Nbytes == 0xFFFFFFFF)
                {
                    // A second marker in a row yields an empty string, and nothing more is read.
                    return s;
                }
            }
            // if Multiplier is 0, this should be 2 * Nbytes
            uint Nactual = (uint)(Nbytes + (Nbytes * (1 - Multiplier)));
            if (Nbytes != 0)
            {
                byte[] readStringBytes = br.ReadBytes((int)Nactual);
                StringBuilder sbr = new StringBuilder();
                if (Multiplier != 0)
                {
                    // byte stream represents a single-byte MFC CString
                    for (int j = 0; j < Nbytes; j++)
                    {
                        // Each byte becomes the char with the same code value.
                        sbr.Append((char)readStringBytes[j]);
                    }
                }
                else
                {
                    for (int j = 0; j < Nbytes; j++)
                    {
                        // Each pair of bytes is combined low byte first, for example 41 00 gives
                        // 'A'.
                        sbr.Append((char)(readStringBytes[j * 2] + readStringBytes[(j * 2) + 1] * 256));
                    }
                }
                s = sbr.ToString();
            }
            return s;
        }

        /// <summary>
        /// Decodes the length prefix. A byte below 0xFF is the length itself. After 0xFF, a 16-bit
        /// value follows: 0xFFFE maps to the wide-string marker 0xFFFFFFFF, 0xFFFF means a 32-bit
        /// length follows, and any other value is the length.
        /// </summary>
        private uint ReadMFCStringLength(BinaryReader br)
        {
            byte o;
            ushort nOverFe;
            o = br.ReadByte();
            if (o < 0xFF)
            {
                return o;
            }
            nOverFe = br.ReadUInt16();
            if (nOverFe == 0xFFFE)
            {
                return 0xFFFFFFFF;
            }
            if (nOverFe == 0xFFFF)
            {
                return br.ReadUInt32();
            }
            return nOverFe;
        }

        /// <summary>
        /// Blocks the caller until the import thread ends. A cancelled or empty selection returns
        /// before any dialog or thread is created.
        /// </summary>
        public void Begin(IDatabaseTransaction trans, IDatabaseConnection conn, string userName)
        {
            trans_ = trans;
            conn_ = conn;
            userName_ = userName;
            if (!SelectFiles())
            {
                return;
            }
            // The key is checked first, because selection may have removed pddata. The offset
            // prompt appears only when the count is positive.
            if(files_.ContainsKey("pddata") && Utility.MGD.CountDeploymentsWithPD14(files_["pddata"]) > 0)
            {
                PD14OffsetForm dlg = new PD14OffsetForm();
                dlg.ShowDialog();
                PD14Offset_ = dlg.Offset;
            }
            progressDlg_ = new ImportProgressDlg();
            int n = 0;
            // The total covers every list, including stn and pddata, so the dialog counts station
            // and data files as separate files.
            foreach (string key in files_.Keys)
            {
                n += files_[key].Count;
            }
            progressDlg_.TotalFileCount = n;
            progressDlg_.Show();
            Thread thread;
            thread = new Thread(ImportThreadTask);
            thread.IsBackground = true;
            thread.Start();
            // The calling thread keeps processing window messages with DoEvents so the modeless
            // progress dialog stays responsive. The Join that follows returns at once, because the
            // thread has already ended.
            while (thread.IsAlive)
            {
                Application.DoEvents();
            }
            thread.Join();
            // Runs only after the worker has finished with the files.
            ReleaseDirectory(files_);
        }

        /// <summary>
        /// Same flow as Begin, but files come from a folder and there is no PD14 offset prompt, so
        /// PD14Offset_ keeps its current value.
        /// </summary>
        public void Begin_4300(IDatabaseTransaction trans, IDatabaseConnection conn, string userName)
        {
            trans_ = trans;
            conn_ = conn;
            userName_ = userName;
            if (!SelectFiles_4300())
            {
                return;
            }
            progressDlg_ = new ImportProgressDlg();
            int n = 0;
            foreach (string key in files_.Keys)
            {
                n += files_[key].Count;
            }
            progressDlg_.TotalFileCount = n;
            progressDlg_.Show();
            Thread thread;
            thread = new Thread(ImportThreadTask);
            thread.IsBackground = true;
            thread.Start();
            while (thread.IsAlive)
            {
                Application.DoEvents();
            }
            thread.Join();
            ReleaseDirectory(files_);
        }

        public bool SelectFiles_4300()
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.Description = BrasaVia.FLStrings.SelectDDPFolder;
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            files_.Add("ddp", new List<string>());
            // Collects every file matching *.ddp in the chosen folder and all of its subfolders.
            IEnumerable<string> ddpFiles =
                Directory.EnumerateFiles(dlg.SelectedPath, "*.ddp", SearchOption.AllDirectories)
                .Select(file => @file);
            foreach (string file in ddpFiles)
            {
                files_["ddp"].Add(file);
            }
            // Returns false when the folder holds no matching file, so Begin_4300 starts no
            // thread.
            if(files_.ContainsKey("ddp") && files_["ddp"].Count > 0)
            {
                return true;
            }
            return false;
        }

        // Thread task
        private void ImportThreadTask()
        {
            try
            {
                MGDImport mgdimport = new MGDImport(trans_, conn_, false, PD14Offset_, false);
                mgdimport.Attach(progressDlg_);
                progressDlg_.Cancel_ += new ImportUI.ImportProgressDlg.DelegateCancel(mgdimport.Cancel);
                CSVImport2 csvimport = new CSVImport2(trans_, conn_, false, false);
                csvimport.Attach(progressDlg_);
                progressDlg_.Cancel_ += new ImportUI.ImportProgressDlg.DelegateCancel(csvimport.Cancel);
                DDPImport ddpimport = new DDPImport(null, trans_, conn_, false, false);
                ddpimport.Attach(progressDlg_);
                progressDlg_.Cancel_ += new ImportUI.ImportProgressDlg.DelegateCancel(ddpimport.Cancel);
                ImportLib.IGDImport igdimport = new ImportLib.IGDImport(trans_, conn_, false, false);
                igdimport.Attach(progressDlg_);
                progressDlg_.Cancel_ += new ImportUI.ImportProgressDlg.DelegateCancel(igdimport.Cancel);

                // Called after every importer is attached and subscribed, and before the first
                // file is imported.
                progressDlg_.Ready();
                if (files_.ContainsKey("csv"))
                {
                    foreach (string file in files_["csv"])
                    {
                        csvimport.Import(file);
                        progressDlg_.Flush();
                    }
                }
                if (files_.ContainsKey("ddp"))
                {
                    foreach (string file in files_["ddp"])
                    {
                        ddpimport.Import(file);
                        progressDlg_.Flush();
                    }
                }
                if (files_.ContainsKey("stn") && files_["stn"].Count > 0)
                {
                    // The station file is imported first, because its returned unit ID is passed
                    // to every data file import.
                    string mgdStationFile = files_["stn"][0];
                    UnitID unitID;
                    unitID = mgdimport.ImportStationFile(mgdStationFile);
                    progressDlg_.Flush();
                    List<string> mgdDataFiles = new List<string>();
                    // The pddata key always exists when a station file is present, because
                    // selection removes pddata only together with stn or when no station file
                    // remains.
                    foreach (string file in files_["pddata"])
                    {
                        mgdDataFiles.Add(file);
                    }
                    // The copy is sorted by full path with the default string comparer, so files
                    // in one folder are imported in name order, for example x.001 before x.002.
                    mgdDataFiles.Sort();
                    foreach (string file in mgdDataFiles)
                    {
                        mgdimport.ImportDataFile(file, unitID, false);
                        progressDlg_.Flush();
                    }
                }
                if (files_.ContainsKey("igd"))
                {
                    foreach (string file in files_["igd"])
                    {
                        igdimport.Import(file, userName_);
                        progressDlg_.Flush();
                    }
                }

                // A new delegate built from the same object and method is equal to the subscribed
                // one, so this removes each earlier subscription. When an exception occurs, this
                // step is skipped.
                progressDlg_.Cancel_ -= new ImportUI.ImportProgressDlg.DelegateCancel(mgdimport.Cancel);
                progressDlg_.Cancel_ -= new ImportUI.ImportProgressDlg.DelegateCancel(csvimport.Cancel);
                progressDlg_.Cancel_ -= new ImportUI.ImportProgressDlg.DelegateCancel(ddpimport.Cancel);
                progressDlg_.Cancel_ -= new ImportUI.ImportProgressDlg.DelegateCancel(igdimport.Cancel);
            }
            catch (Exception e)
            {
                // Any exception stops all remaining files. It is logged and shown, and Finish
                // still runs afterwards.
                Logger.LogError(e);
                progressDlg_.ShowError(e.Message);
            }
            // Runs on both the normal and the exception path.
            progressDlg_.Finish();
        }


        /// <summary>
        /// Methods for processing import of MGD data only.
        /// </summary>
        public bool SelectFiles_MGDDataOnly()
        {
            // Accepts only numbered data files. Anything else picked through "All Files" is
            // ignored, because "pddata" is the only key.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select files for import";
            dlg.DefaultExt = "*";
            string mgdDataFilter = @"Pulsed Doppler Data File (*.<nnn>)|*.0??;*.1??;*.2??;*.3??;*.4??;*.5??;*.6??;*.7??;*.8??;*.9??";
            dlg.Filter = mgdDataFilter +
                         @"|All Files (*.*)|*.*";
            dlg.Multiselect = true;
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return false;
            }
            files_.Add("pddata", new List<string>());

            foreach (string file in dlg.FileNames)
            {
                string ext = Path.GetExtension(file).ToLower().TrimStart(new char[] { '.' });
                if (new Regex(@"\d\d\d").Match(ext).Success)
                {
                    ext = "pddata";
                }
                if (files_.ContainsKey(ext))
                {
                    files_[ext].Add(file);
                }
            }

            if (files_.ContainsKey("pddata") && files_["pddata"].Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Imports data files into an existing device unit instead of pairing them with a station
        /// file. Unlike Begin, it does not call ReleaseDirectory.
        /// </summary>
        public void Begin_MGDDataOnly(IDatabaseTransaction trans, IDatabaseConnection conn, string userName, UnitID mgdDeviceUnitID)
        {
            trans_ = trans;
            conn_ = conn;
            userName_ = userName;
            // Must be set before the worker starts, because both GetMGDInfo and the data import
            // read this field.
            mgdDeviceUnitID_ = mgdDeviceUnitID;
            if (!SelectFiles_MGDDataOnly())
            {
                return;
            }
            // The prompt is shown only when the count is positive. Otherwise PD14Offset_ keeps its
            // current value.
            if (Utility.MGD.CountDeploymentsWithPD14(files_["pddata"]) > 0)
            {
                PD14OffsetForm dlg = new PD14OffsetForm();
                dlg.ShowDialog();
                PD14Offset_ = dlg.Offset;
            }
            progressDlg_ = new ImportProgressDlg();
            int n = 0;
            foreach (string key in files_.Keys)
            {
                n += files_[key].Count;
            }
            progressDlg_.TotalFileCount = n;
            progressDlg_.Show();
            Thread thread;
            thread = new Thread(ImportThreadTask_MGDDataOnly);
            thread.IsBackground = true;
            thread.Start();
            while (thread.IsAlive)
            {
                Application.DoEvents();
            }
            thread.Join();
        }

        /// <summary>
        /// Fills both ref arguments in three lookups: the first device for the unit gives a device
        /// ID, then the node for that device gives deviceNodeID, and the unit record gives siteID.
        /// The device and unit queries use the field mgdDeviceUnitID_. Returns false as soon as any
        /// lookup finds nothing, and the outputs may then be partly filled.
        /// </summary>
        private bool GetMGDInfo(IDatabaseTransaction trans, UnitID mgdDeviceUnitID, ref NodeID deviceNodeID, ref SiteID siteID)
        {
            MGDDevice mgdDevice = new MGDDevice(conn_);
            QueryProperties qp = null;
            qp = new QueryProperties(QueryProperty.UNITID, mgdDeviceUnitID_);

            List<MGDDeviceDef> devices = mgdDevice.Read(trans, qp);
            if (devices.Count == 0)
            {
                return false;
            }
            // When several devices match, only the first one is used.
            MGDDeviceID deviceID = devices[0].m_nID;

            COmegaNode objOmeganode = new COmegaNode(conn_);
            if (!objOmeganode.GetNodeIDOnTypeAndPointer(trans_, ENUM_NODE_TYPE_EX.NODE_TYPE_MGD, deviceID, ref deviceNodeID))
            {
                return false;
            }

            Unit unit = new Unit(conn_);
            UnitDef[] unitDefs = unit.Read(trans, new QueryProperties(QueryProperty.ID, mgdDeviceUnitID_));
            if (unitDefs.Length == 0)
            {
                return false;
            }
            siteID = unitDefs[0].siteID;
            return true;
        }

        // Thread task
        private void ImportThreadTask_MGDDataOnly()
        {
            try
            {
                MGDImport mgdimport = new MGDImport(trans_, conn_, false, PD14Offset_, false);
                mgdimport.Attach(progressDlg_);
                progressDlg_.Cancel_ += new ImportUI.ImportProgressDlg.DelegateCancel(mgdimport.Cancel);

                progressDlg_.Ready();
                if (files_.ContainsKey("pddata") && files_["pddata"].Count > 0)
                {
                    progressDlg_.Flush();
                    NodeID deviceNodeID = new NodeID(0);
                    SiteID siteID = new SiteID(0);
                    // If the lookup fails, no file is imported and no error is shown; the dialog
                    // still gets Finish.
                    if (GetMGDInfo(trans_, mgdDeviceUnitID_, ref deviceNodeID, ref siteID))
                    {
                        mgdimport.CreateDataSets(trans_, siteID, mgdDeviceUnitID_, deviceNodeID);

                        List<string> mgdDataFiles = new List<string>();
                        foreach (string file in files_["pddata"])
                        {
                            mgdDataFiles.Add(file);
                        }
                        // Same name-order sort as in the full import.
                        mgdDataFiles.Sort();
                        foreach (string file in mgdDataFiles)
                        {
                            mgdimport.ImportDataFile(file, mgdDeviceUnitID_, false);
                            progressDlg_.Flush();
                        }
                    }
                }

                progressDlg_.Cancel_ -= new ImportUI.ImportProgressDlg.DelegateCancel(mgdimport.Cancel);
            }
            catch (Exception e)
            {
                // This path shows the exception message but does not log it.
                progressDlg_.ShowError(e.Message);
            }
            progressDlg_.Finish();
        }

    }
}
