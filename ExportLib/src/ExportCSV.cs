/*
 * Writes data sets to comma-separated files. Each file has a block of header rows with one column
 * per data set, a blank line, then one row per time with a reading per data set. The public Export
 * loads the data sets and then either writes them all to the given path or groups them by site and
 * writes one file per site into the path's directory. The private Export pairs WriteHeader and
 * WriteData over a single writer. The header and data columns come from the same list in the same
 * order, so they line up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using LorsaNor;
using DataTypeLib;

namespace ExportLib
{
    public class ExportCSV
    {
        public ExportCSV()
        {
        }

        /// <summary>
        /// Each row starts with its label and adds one comma-separated field per data set, written
        /// as the property's text. Site Name and the rows from Elnono Quantity on are always
        /// written, and the other blocks only when their flag is set.
        /// </summary>
        private void WriteHeader(TextWriter tw, List<DataSetInfo> dataSets, bool emitDeviceName, bool emitSiteInfo, bool emitDeviceInfo)
        {
            tw.Write("Site Name");
            foreach (var ds in dataSets)
            {
                tw.Write("," + ds.SiteName);
            }
            tw.WriteLine();

            if (emitDeviceName)
            {
                tw.Write("Device Name");
                foreach (var ds in dataSets)
                {
                    tw.Write("," + ds.DeviceName);
                }
                tw.WriteLine();
            }

            if (emitSiteInfo)
            {
                tw.Write("Manhole Number");
                foreach (var ds in dataSets)
                {
                    tw.Write("," + ds.ManholeNumber);
                }
                tw.WriteLine();

                tw.Write("Comments");
                foreach (var ds in dataSets)
                {
                    tw.Write("," + ds.Comments);
                }
                tw.WriteLine();

                tw.Write("Address");
                foreach (var ds in dataSets)
                {
                    tw.Write("," + ds.Address);
                }
                tw.WriteLine();

                tw.Write("Latitude");
                foreach (var ds in dataSets)
                {
                    // The coordinates use the invariant culture, so a point is always the decimal
                    // mark and never adds an extra comma.
                    tw.Write("," + ds.Latitude.ToString(CultureInfo.InvariantCulture));
                }
                tw.WriteLine();

                tw.Write("Longitude");
                foreach (var ds in dataSets)
                {
                    tw.Write("," + ds.Longitude.ToString(CultureInfo.InvariantCulture));
                }
                tw.WriteLine();

                tw.Write("Altitude");
                foreach (var ds in dataSets)
                {
                    tw.Write("," + ds.Altitude.ToString(CultureInfo.InvariantCulture));
                }
                tw.WriteLine();

                tw.Write("Timezone");
                foreach (var ds in dataSets)
                {
                    tw.Write("," + ds.Timezone.ToString());
                }
                tw.WriteLine();
            }

            if (emitDeviceInfo)
            {
                tw.Write("Firmware Revision");
                foreach (var ds in dataSets)
                {
                    tw.Write("," + ds.FirmwareRevision);
                }
                tw.WriteLine();

                tw.Write("Hardware Revision");
                foreach (var ds in dataSets)
                {
                    tw.Write("," + ds.HardwareRevision);
                }
                tw.WriteLine();

                tw.Write("Bootcode Revision");
                foreach (var ds in dataSets)
                {
                    tw.Write("," + ds.BootcodeRevision);
                }
                tw.WriteLine();
            }

            tw.Write("Elnono Quantity");
            foreach (var ds in dataSets)
            {
                tw.Write("," + ds.ElnonoQuantity);
            }
            tw.WriteLine();

            tw.Write("Label");
            foreach (var ds in dataSets)
            {
                tw.Write("," + ds.Label);
            }
            tw.WriteLine();

            tw.Write("Units");
            foreach (var ds in dataSets)
            {
                tw.Write("," + ds.Units);
            }
            tw.WriteLine();

            tw.Write("Resolution");
            foreach (var ds in dataSets)
            {
                tw.Write("," + ds.Resolution.ToString(CultureInfo.InvariantCulture));
            }
            tw.WriteLine();

            tw.Write("Significant Digits");
            foreach (var ds in dataSets)
            {
                tw.Write("," + ds.SignificantDigits.ToString());
            }
            tw.WriteLine();

            // This empty row separates the header block from the data rows.
            tw.WriteLine();
        }

        private void WriteData(TextWriter tw, List<DataSetInfo> dataSets, TimeInterval timeInterval, GapHandling gapHandling, ErrorHandling errorHandling)
        {
            // This builds a new DataManager for each file, so with one file per site the time grid
            // spans only that site's data sets.
            var dm = new DataManager(dataSets, timeInterval, gapHandling, errorHandling);

            foreach (var row in dm.Values())
            {
                // The timestamp uses the writer's culture default format. The readings below use
                // the invariant culture.
                tw.Write(row.Item1);

                foreach (var dat in row.Item2)
                {
                    tw.Write("," + Convert.ToString(dat.Item1, CultureInfo.InvariantCulture));
                }

                tw.WriteLine();
            }
        }

        private void Export(string fileName, List<DataSetInfo> dataSets, TimeInterval timeInterval, GapHandling gapHandling, ErrorHandling errorHandling, bool emitDeviceName, bool emitSiteInfo, bool emitDeviceInfo)
        {
            // The StreamWriter creates the file, or replaces an existing one, and the using block
            // flushes and closes it after both parts are written.
            using (TextWriter tw = new StreamWriter(fileName))
            {
                WriteHeader(tw, dataSets, emitDeviceName, emitSiteInfo, emitDeviceInfo);
                WriteData(tw, dataSets, timeInterval, gapHandling, errorHandling);
            }
        }

        public void Export(IDatabaseConnection conn, IDatabaseTransaction trans, Converter converter, HashSet<DataSetID> dataSetIDs, DateTime startTime, DateTime endTime, TimeInterval timeInterval, GapHandling gapHandling, ErrorHandling errorHandling, string path, bool oneSitePerFile, bool emitDeviceName, bool emitSiteInfo, bool emitDeviceInfo)
        {
            // The columns follow the enumeration order of the ID set.
            var dataSets = new List<DataSetInfo>();

            foreach (var dataSetID in dataSetIDs)
            {
                dataSets.Add(new DataSetInfo(conn, trans, converter, dataSetID, startTime, endTime, DataSetInfo.TimeType.AcquisitionTime));
            }

            if (oneSitePerFile)
            {
                // The trailing backslash makes Path.GetDirectoryName return the folder itself.
                // Example: C:\out becomes C:\out\, whose directory name is C:\out and not C:\.
                if (path.Length > 0 && path[path.Length - 1] != '\\')
                    path = path + "\\";

                // Collecting into a HashSet keeps one entry per site, however many data sets share
                // it.
                var dataSetSiteIDs = new HashSet<SiteID>();
                foreach (var ds in dataSets)
                    dataSetSiteIDs.Add(ds.SiteID);

                var usedFileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (var siteID in dataSetSiteIDs)
                {
                    // This list is never empty, because each site ID came from one of these data
                    // sets.
                    var siteDataSets = new List<DataSetInfo>();
                    foreach (var ds in dataSets)
                        if (ds.SiteID == siteID)
                            siteDataSets.Add(ds);

                    // Uses the first data set's site name as the file name, adding a number when an
                    // earlier site in this export already used that name.
                    string fileName = Path.Combine(Path.GetDirectoryName(path), siteDataSets[0].SiteName + ".csv");
                    // Example: two sites both named Main write Main.csv and then Main (2).csv.
                    // Names that differ only in case are treated as the same name.
                    for (int n = 2; !usedFileNames.Add(fileName); n++)
                        fileName = Path.Combine(Path.GetDirectoryName(path), siteDataSets[0].SiteName + " (" + n + ").csv");
                    Export(fileName, siteDataSets, timeInterval, gapHandling, errorHandling, emitDeviceName, emitSiteInfo, emitDeviceInfo);
                }
            }
            else
            {
                // This writes one file at the given path, with a column for every data set on a
                // single shared time grid.
                Export(path, dataSets, timeInterval, gapHandling, errorHandling, emitDeviceName, emitSiteInfo, emitDeviceInfo);
            }
        }
    }
}
