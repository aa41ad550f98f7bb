/*
 * Imports one CSV file into the database. Import clears the per-column lists and reads every line.
 * Rows with a known label go into their list. The first row with any other label validates the
 * header and runs SetUpDataSets, which gives each column its site, device, data type, conversion
 * and data set. That row and each later one are then read by ReadDataSampleLine. All these
 * parallel lists share index i, which is column i + 1 of the file. Queued samples are written
 * after the loop, and the transaction is made valid only when the import was not cancelled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DataTypeLib;
using LorsaNor;

namespace ImportLib
{
    /// <summary>
    /// Reads a CSV file as DatabaseTransfer writes it: header rows (a label, then one cell per
    /// column) followed by data rows (a time, then one reading per column, empty where none),
    /// separated by the culture's list separator.
    /// </summary>
    public partial class CSVImport2
    {
        private static IEnumerable<string> GetAllStrings(string matchText)
        {
            return new string[] { matchText };
        }

        public void Import(string fileName)
        {
            // The reset lets one instance import several files in turn. With haveDataSampleLine_
            // false again, the first data row of this file runs the setup afresh.
            fileName_ = fileName;
            importTime_ = DateTime.Now;
            haveDataSampleLine_ = false;
            // Every per-column list is only ever appended to, so each must start empty. Otherwise
            // index i would point at the previous file's columns.
            foreach (System.Collections.IList l in new System.Collections.IList[] { dataPointCount_, siteNames_, elnonoQuantities_,
                labels_, units_, resolutions_, significantDigits_, deviceNames_, deviceSerialNumbers_, elnonoDataTypeIDs_,
                flowCon_, flowConDetails_, siteIDs_, siteNodeIDs_, unitIDs_, dataSetIDs_, conversions_, dataTypeIDs_, dataTypeLabels_ })
                l.Clear();

            // Listeners hear of the file before the existence check, so they see its name even
            // when the import then throws IE_FILE_NOT_FOUND.
            raise_OnCurrentFile(trans_, fileName);
            if (!File.Exists(fileName))
                throw new ImportException(ImportError.IE_FILE_NOT_FOUND, new object[] { fileName });
            string[] lines = File.ReadAllLines(fileName);
            // The separator is the current culture's list separator, for example "," or ";". A
            // file written under a culture with another separator splits into a single field per
            // line.
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            if (String.IsNullOrEmpty(separator))
                throw new ImportException(ImportError.IE_CSV_BAD_SEPARATOR_FORMAT);

            // All work uses guard.Trans. Only the success path reaches makeValid; a cancelled
            // import returns before it.
            using (TransGuard guard = new TransGuard(conn_, trans_))
            {
                IDatabaseTransaction trans = guard.Trans;
                // Progress is counted in lines. The position reported is the line index n, blank
                // lines included.
                raise_OnTotalSize(trans, lines.Length);
                // The cancel flag is checked before each line, so a cancel stops the import at the
                // next line.
                for (int n = 0; n < lines.Length && !cancelled_; ++n)
                {
                    raise_OnCurrentPosition(trans, n);
                    if (lines[n].Trim().Length == 0)
                        continue;
                    // StringSplitOptions.None keeps empty cells, so each cell keeps its column.
                    // For example, "t;;5" becomes ["t", "", "5"], and the first column has no
                    // reading.
                    string[] fields = lines[n].Split(new string[] { separator }, StringSplitOptions.None);
                    string label = fields[0].Trim();
                    // A label that appears twice appends a second run of values to the same list,
                    // which shifts that list against labels_.
                    if (Compare(label, "Site Name")) ReadStrings(fields, siteNames_);
                    else if (Compare(label, "Elnono Quantity")) ReadStrings(fields, elnonoQuantities_);
                    else if (Compare(label, "Label")) ReadStrings(fields, labels_);
                    else if (Compare(label, "Units")) ReadStrings(fields, units_);
                    else if (Compare(label, "Resolution")) ReadDoubles(fields, resolutions_);
                    else if (Compare(label, "Significant Digits")) ReadDoubles(fields, significantDigits_);
                    else if (Compare(label, "Device Name")) ReadStrings(fields, deviceNames_);
                    else if (Compare(label, "Device Serial Number")) ReadStrings(fields, deviceSerialNumbers_);
                    else if (Compare(label, "FlowCon")) ReadStrings(fields, flowCon_);
                    else if (Compare(label, "FlowConDetails")) ReadStrings(fields, flowConDetails_);
                    else if (Compare(label, "Elnono Data Type ID")) ReadDataTypeIDs(fields, elnonoDataTypeIDs_);
                    else
                    {
                        // Setup uses only the header rows read before the first data row, so all
                        // header rows must come first.
                        if (!haveDataSampleLine_)
                        {
                            ValidateHeader();
                            SetUpDataSets(trans);
                            haveDataSampleLine_ = true;
                        }
                        ReadDataSampleLine(trans, fields);
                    }
                }

                // dataPointCount_[i] holds the number of non-empty readings queued for column i.
                for (int i = 0; i < dataSetIDs_.Count; ++i)
                    raise_OnDataSet(trans, labels_[i], (int)dataPointCount_[i]);
                // Queued samples are flushed before the cancel check. On cancel the method returns
                // without makeValid and without OnCurrentFileComplete.
                WriteQueuedDataSamples();
                if (cancelled_)
                    return;
                guard.makeValid();
            }
            raise_OnCurrentFileComplete(trans_, fileName);
        }

        /// <summary>
        /// One data set per column: its site, its device and the data type of its quantity and
        /// units, with the conversion from the file's units to the data type's own.
        /// </summary>
        private unsafe void SetUpDataSets(IDatabaseTransaction trans)
        {
            // The loop runs over labels_. Every other header list read here is indexed by the same
            // i, so each needs at least labels_.Count entries.
            for (int i = 0; i < labels_.Count; ++i)
            {
                NodeID siteNodeID;
                SiteID siteID = FindSite(trans, siteNames_[i], out siteNodeID);
                siteIDs_.Add(siteID);
                siteNodeIDs_.Add(siteNodeID);

                UnitID unitID;
                bool created;
                // GetDevice writes the unit ID and the created flag through pointers to these
                // locals, which is why the method is unsafe.
                GetDevice(trans, deviceNames_[i], deviceSerialNumbers_[i], siteID, siteNodeID, &unitID, &created);
                unitIDs_.Add(unitID);
                raise_OnDevice(trans, deviceNames_[i]);

                DataTypeID dataTypeID;
                MDataType conversion = new MDataType(conn_);
                // When the file has an "Elnono Data Type ID" row, its IDs are used as given.
                // Otherwise a data type is registered from the column's quantity and units labels.
                if (elnonoDataTypeIDs_.Count > 0)
                {
                    dataTypeID = elnonoDataTypeIDs_[i];
                }
                else
                {
                    DataTypeDef dt = new DataTypeDef();
                    dt.dataLabel = elnonoQuantities_[i];
                    dt.unitsLabel = units_[i];
                    string quantity = elnonoQuantities_[i];
                    bool isNew = false;
                    if (!conversion.bRegisterDataType(trans, ref dt, ref quantity, ref isNew))
                        throw new ImportException(ImportError.IE_CSV_CANNOT_REGISTER_DATA_TYPE, new object[] { elnonoQuantities_[i] });
                    dataTypeID = dt.id;
                }
                // This sets the conversion from the column's unit text to the data type.
                // ReadDataSampleLine applies it to every reading of the column.
                if (!conversion.bSetConversionType(trans, dataTypeID, units_[i], "", ""))
                    throw new ImportException(ImportError.IE_CSV_BAD_CONVERSION, new object[] { units_[i] });
                dataTypeIDs_.Add(dataTypeID);
                dataTypeLabels_.Add(labels_[i]);
                conversions_.Add(conversion);

                DataSetID dataSetID = new DataSetID(0);
                // Significant digits were parsed as a double and are cast to short. The cast
                // truncates, so 3.0 becomes 3.
                if (!new CModules(conn_).MakeDataSetOnUnitID(trans, siteID, labels_[i], dataTypeID, unitID,
                        resolutions_[i], (short)significantDigits_[i], ref dataSetID, false))
                    throw new ImportException(ImportError.IE_CANNOT_CREATE_DATA_SET, new object[] { labels_[i] });
                dataSetIDs_.Add(dataSetID);
                dataPointCount_.Add(0);
            }
        }

        private void ReadDataSampleLine(IDatabaseTransaction trans, string[] fields)
        {
            DateTime time;
            // The time in the first cell is parsed with the current culture. A bad time aborts the
            // whole file.
            if (!DateTime.TryParse(fields[0], out time))
                throw new ImportException(ImportError.IE_INVALID_TIME, new object[] { fields[0] });
            // The loop stops at whichever runs out first, data sets or cells. With 3 data sets,
            // "t;1.5" fills only column 0. Cells beyond the last data set are ignored.
            for (int i = 0; i < dataSetIDs_.Count && i + 1 < fields.Length; ++i)
            {
                string text = fields[i + 1].Trim();
                // An empty cell means the column has no reading at this time. It is skipped and
                // not counted.
                if (text.Length == 0)
                    continue;
                double reading;
                if (!Double.TryParse(text, out reading))
                    throw new ImportException(ImportError.IE_CSV_IMPORT_BADREC);

                DataSample sample = new DataSample();
                sample.acquisitionTime = time;
                sample.collectionTime = importTime_;
                sample.reading = conversions_[i].dConvert(reading, 1);
                sample.dataType = dataTypeIDs_[i];
                sample.parentID = new DataID(-1);
                sample.unitID = unitIDs_[i];
                sample.dataSetID = dataSetIDs_[i];
                sample.extendedInfoID = new ExtendedInfoID(-1);
                sample.source = DataSourceType.ORIGINAL;
                // The sample goes to listeners by ref before it is queued, so any change a handler
                // makes is the one that is queued.
                raise_OnDataSampleRead(trans, ref sample);
                QueueDataSample(trans, ref sample, delegate { }, null);
                ++dataPointCount_[i];
            }
        }
    }
}
