/*
 * Writes a unit's flow, depth and velocity readings, and its rainfall readings, into fixed-width
 * ASCII export files, and holds the formatting and lookup helpers those writers use. On the
 * flow/depth/velocity path, ExportUnitFDV fetches three time-ordered queues through GetDataFDV.
 * CollateDataFDV merges them into one queue of samples, using -1.0 where a reading is absent, and
 * SortByAcquisitionIntervalFDV splits that queue into runs of equal spacing keyed by interval;
 * each run becomes one block of 79-character lines. On the rainfall path, ExportSiteRainfall loops
 * over a site's units, and ExportUnitRainfall resamples each rain data set onto a grid spaced by
 * its largest raw gap and writes per-hour averages. Both paths poll the shared m_Cancel flag,
 * delete a file written during a cancelled run, and add each finished file's path to the caller's
 * list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using LorsaNor;
using System.IO;
using FLResources;
using Utility;

namespace DatabaseTransfer
{
    public partial class DatabaseTransfer : IDisposable
    {
        /// <summary>
        /// Merges three queues into one queue of samples by repeatedly taking the earliest front
        /// timestamp. Example: flow at 10:00 and 10:05, level at 10:00, velocity at 10:05 gives a
        /// 10:00 sample (flow, level, -1.0) and a 10:05 sample (flow, -1.0, velocity). The output
        /// is in time order only when each input queue is in ascending order. The input queues are
        /// emptied as they are read.
        /// </summary>
        protected void CollateDataFDV(Queue<TimeReadingPair> flowRateSamples, Queue<TimeReadingPair> levelSamples, Queue<TimeReadingPair> velocitySamples, out Queue<FDVSample> fdvSamples)
        {
            // Counts individual readings, not merged samples, so the progress total matches the
            // one increment made per dequeued reading.
            int nTotalToSend = flowRateSamples.Count + levelSamples.Count + velocitySamples.Count;
            int nTotalSent = 0;

            fdvSamples = new Queue<FDVSample>();

            while ((flowRateSamples.Count + levelSamples.Count + velocitySamples.Count) > 0)
            {
                // On cancel, the readings not yet merged stay in their queues and fdvSamples holds
                // only the samples built so far; the caller checks m_Cancel straight after.
                if (m_Cancel) break;

                FDVSample fdvSample = new FDVSample();
                // -1.0 marks a reading with no value at this time; the field formatters turn any
                // negative value into the -1 field.
                fdvSample.flowReading = -1.0;
                fdvSample.levelReading = -1.0;
                fdvSample.velocityReading = -1.0;

                // Use defaults until we set acquisition time.
                fdvSample.AcquisitionTime = DateTime.MaxValue;


                // Find the earliest time in all samples, regardless if samples all have the same timestamp.
                if ((flowRateSamples.Count > 0) && (fdvSample.AcquisitionTime > flowRateSamples.Peek().AcquisitionTime))
                    fdvSample.AcquisitionTime = flowRateSamples.Peek().AcquisitionTime;

                if ((levelSamples.Count > 0) && (fdvSample.AcquisitionTime > levelSamples.Peek().AcquisitionTime))
                    fdvSample.AcquisitionTime = levelSamples.Peek().AcquisitionTime;
                
                if ((velocitySamples.Count > 0) && (fdvSample.AcquisitionTime > velocitySamples.Peek().AcquisitionTime))
                    fdvSample.AcquisitionTime = velocitySamples.Peek().AcquisitionTime;


                // Now that we have the earliest timestamp that applies to this new data, set the appropriate 
                // reading into this sample.
                if ((flowRateSamples.Count > 0) && (fdvSample.AcquisitionTime == flowRateSamples.Peek().AcquisitionTime))
                {
                    // The earliest time came from at least one queue front, so at least one of
                    // these three branches dequeues on every pass and the loop always ends.
                    fdvSample.flowReading = flowRateSamples.Peek().Reading;
                    flowRateSamples.Dequeue();
                    // nTotalSent counts readings consumed so far; it reaches nTotalToSend when all
                    // three queues are empty.
                    PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(++nTotalSent, nTotalToSend, fdvSample.AcquisitionTime), 20);
                }

                if ((levelSamples.Count > 0) && (fdvSample.AcquisitionTime == levelSamples.Peek().AcquisitionTime))
                {
                    fdvSample.levelReading = levelSamples.Peek().Reading;
                    levelSamples.Dequeue();
                    PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(++nTotalSent, nTotalToSend, fdvSample.AcquisitionTime), 20);
                }
                
                if ((velocitySamples.Count > 0) && (fdvSample.AcquisitionTime == velocitySamples.Peek().AcquisitionTime))
                {
                    fdvSample.velocityReading = velocitySamples.Peek().Reading;
                    velocitySamples.Dequeue();
                    PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(++nTotalSent, nTotalToSend, fdvSample.AcquisitionTime), 20);
                }

                // Each sample is enqueued after its readings are set, so the output holds one
                // entry per distinct timestamp.
                fdvSamples.Enqueue(fdvSample);
            }
        }

        /// <summary>
        /// Splits the time-ordered samples into runs of constant spacing. Apart from the last
        /// sample, each sample lands in the run keyed by its gap to the following sample. Example,
        /// in minutes: samples at 0, 5, 10, 15, 25 and 35 give key 0 holding one empty set, key 5
        /// holding [0, 5, 10], and key 10 holding [15, 25, 35]. The input queue is emptied.
        /// </summary>
        protected void SortByAcquisitionIntervalFDV(Queue<FDVSample> fdvSamples, out Dictionary<TimeSpan, Queue<Queue<FDVSample>>> fdvSampleSets)
        {
            int nTotalToSend = fdvSamples.Count;
            int nTotalSent = 0;

            fdvSampleSets = new Dictionary<TimeSpan, Queue<Queue<FDVSample>>>();  // Acquisition - Queue of Set - Set
            Queue<FDVSample> currentSet = new Queue<FDVSample>();
            // Starting at a zero interval means the first gap change files the still-empty set
            // under key zero; ExportUnitFDV skips both empty sets and sub-minute keys.
            TimeSpan currentAcquisitionInterval = new TimeSpan(0);

            // Needs at least one sample, because Dequeue on an empty queue throws; ExportUnitFDV
            // reaches this only after nonzero input and a cancel check.
            FDVSample lastSample = fdvSamples.Dequeue();
            // Every sample is read, the last one being added after the loop. A set is keyed by
            // the gap from the previous sample, so a change in gap closes
            // the current set and opens a new one.
            while (fdvSamples.Count > 0)
            {
                if (m_Cancel) break;
                
                FDVSample currentSample = fdvSamples.Dequeue();

                // Calculate the interval between the last sample and the current one.
                TimeSpan acquisitionInterval = currentSample.AcquisitionTime - lastSample.AcquisitionTime;

                // Equal gaps extend the current run. Any change closes the run, even a return to
                // an earlier interval, so one key can collect several separate runs in time order.
                if (acquisitionInterval != currentAcquisitionInterval)
                {
                    // Map a previous set for this time interval.
                    if (!fdvSampleSets.ContainsKey(currentAcquisitionInterval))
                    {
                        fdvSampleSets[currentAcquisitionInterval] = new Queue<Queue<FDVSample>>();
                    }

                    // Save the current set we have been building up for this time sample group.
                    fdvSampleSets[currentAcquisitionInterval].Enqueue(currentSet);

                    // Reset to handle the new interval data set.
                    currentAcquisitionInterval = acquisitionInterval;
                    currentSet = new Queue<FDVSample>();
                }

                // The previous sample, not the current one, joins the run, which is why a sample
                // is grouped by the gap that follows it.
                currentSet.Enqueue(lastSample);

                lastSample = currentSample;

                // Progress is reported against the sample count, which was taken before the first
                // dequeue; the loop itself handles one sample fewer than that.
                PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(++nTotalSent, nTotalToSend, currentSample.AcquisitionTime), 20);
            }

            // Add the last set of two.
            currentSet.Enqueue(lastSample);
            // The last interval's key is added here when no earlier set opened it.
            if (!fdvSampleSets.ContainsKey(currentAcquisitionInterval))
            {
                fdvSampleSets[currentAcquisitionInterval] = new Queue<Queue<FDVSample>>();
            }
            // With a single input sample the loop never runs, so that sample forms a set under key
            // zero, and the export writes no data block for it.
            fdvSampleSets[currentAcquisitionInterval].Enqueue(currentSet);
        }

        /// <summary>
        /// Writes one .fdv file for a unit. It returns false when the data sets cannot be
        /// determined or on an exception. It returns true, with no file written, on cancel or when
        /// there is no data. Otherwise the file holds a header, one block per constant-interval run
        /// and a closing *END line, and its path is added to FileNames.
        /// </summary>
        protected bool ExportUnitFDV(LorsaNor.IDatabase db, UnitDef unitDef,
            string siteName,
            DateTime DateTimeBegin,
            DateTime DateTimeEnd,
            DateRangeType DateRange,
            string FilePath,
            ref List<string> FileNames)
        {
            try
            {
                string unitName = new UnitOp(db.Connection).GetUnitName(null, unitDef.id);
                // Plain concatenation, so FilePath must already end with a directory separator.
                // Example: FilePath + "SiteA" + "." + "Unit1" + ".fdv".
                string sDestinationFilename = FilePath + siteName + "." + unitName + ".fdv";

                // Determine the data sets
                DataSetID flowDataSetId;
                DataSetID depthDataSetId;
                DataSetID velocityDataSetId;
                string acquisitionIntervalConstants;

                // Also yields the constants text that is written into every block header below.
                if (!GetDataSetsFDV(db, unitDef, out flowDataSetId, out depthDataSetId, out velocityDataSetId, out acquisitionIntervalConstants))
                    return false;

                // Cancel checks return true before the file is created, so nothing has to be
                // cleaned up.
                if (m_Cancel) return true;

                Queue<TimeReadingPair> flowRateSamples;
                Queue<TimeReadingPair> levelSamples;
                Queue<TimeReadingPair> velocitySamples;

                GetDataFDV(db, unitDef.id, flowDataSetId, depthDataSetId, velocityDataSetId,DateTimeBegin, DateTimeEnd, DateRange,
                    out flowRateSamples, out levelSamples, out velocitySamples);

                if (m_Cancel) return true;

                // A unit with no readings produces no file and is not treated as a failure.
                if ((flowRateSamples.Count + levelSamples.Count + velocitySamples.Count) == 0) return true;


                string manholeNumber = "UNKNOWN";
                try
                {
                    // A site that is not found throws, or yields a null record whose field access
                    // throws; either way the exception is logged and the number stays "UNKNOWN".
                    manholeNumber = db.Connection.Cache.GetSiteByDescription(null, siteName).manholeNumber;
                    if (string.IsNullOrEmpty(manholeNumber))
                    {
                        manholeNumber = "UNKNOWN";
                    }
                }
                catch (System.Exception ex)
                {
                    Logger.LogError("Cannot find site " + siteName + ": " + ex);
                }

                // Written unchanged as the second constant of every block.
                string density = "0.000";


                // Will contain all the data samples.  A data sample pair is the date and a flow, depth, and velocity readings.
                Queue<FDVSample> fdvSamples;

                // Will merge all the data readings into the appropriate places in the data samples.
                CollateDataFDV(flowRateSamples, levelSamples, velocitySamples, out fdvSamples);

                if (m_Cancel) return true;


                // Sort the FDV samples by acquisition times.  Be mindful that we could have a contiguous set of samples, or
                // we could have two sets with complaltely different acquisition timing times.  These need to be added effectively
                // as new files.  

                // Key = Acquisition Time (TimeSpan)    value = Queue of (Queue of sets)
                Dictionary<TimeSpan, Queue<Queue<FDVSample>>> fdvSampleSets;

                // The grouping lets the file be written as blocks, each with a single start, end
                // and interval in its constants.
                SortByAcquisitionIntervalFDV(fdvSamples, out fdvSampleSets);

                if (m_Cancel) return true;

                bool blnFirstRecord = true;

                // The false argument overwrites any existing file with the same name.
                using (StreamWriter sw = new StreamWriter(sDestinationFilename, false))
                {
                    // Every line in the file is padded to 79 characters, matching the fixed record
                    // layout declared in these header lines.
                    sw.WriteLine("**DATA_FORMAT:               1,ASCII".PadRight(79));
                    sw.WriteLine("**IDENTIFIER:                1,FLK".PadRight(79));
                    sw.WriteLine("**FIELD:                     3,FLOW,DEPTH,VELOCITY".PadRight(79));
                    sw.WriteLine("**UNITS:                     3,L/S,MM,M/S".PadRight(79));
                    sw.WriteLine("**FORMAT:                    4,I6,I5,F6,[4]".PadRight(79));
                    sw.WriteLine("**RECORD_LENGTH:             I2,73".PadRight(79));
                    sw.WriteLine("**CONSTANTS:                 6,HEIGHT,MIN_VEL,MANHOLE_NO,START,END,INTERVAL".PadRight(79));
                    sw.WriteLine("**C_UNITS:                   6,MM,M/S,,GMT,GMT,MIN".PadRight(79));
                    sw.WriteLine("**C_FORMAT:                  10,I5,1X,F5,1X,A20/D10,1X,D10,1X,I2".PadRight(79));


                    // Blocks are grouped by interval key. Two 5-minute runs separated by a
                    // 10-minute run are therefore both written before the 10-minute block, and the
                    // file is not strictly chronological across keys.
                    foreach (TimeSpan time in fdvSampleSets.Keys)
                    {
                        if (m_Cancel) break;

                        // Drops the zero-interval key (duplicate timestamps, the empty first set,
                        // or a lone sample) and any interval under one minute, since the block
                        // header records whole minutes.
                        if (time.TotalMinutes < 1.0)
                            continue;

                        // Whole minutes, truncated: a 90-second interval is written as 1.
                        int nMinutes = Convert.ToInt32(Math.Floor(time.TotalMinutes));

                        foreach (Queue<FDVSample> set in fdvSampleSets[time])   // All the sets that match this Acquisition time period.
                        {
                            // Skips the empty set that SortByAcquisitionIntervalFDV files under
                            // the first key.
                            if (set.Count == 0) continue;
                            
                            if (m_Cancel) break;

                            // Need the start and end times.
                            DateTime startTime = DateTime.MaxValue;
                            DateTime endTime = DateTime.MinValue;
                            
                            // The sets are already in time order, but scanning every sample gives
                            // the bounds without depending on that.
                            foreach (FDVSample sample in set)
                            {
                                if (sample.AcquisitionTime < startTime)
                                {
                                    startTime = sample.AcquisitionTime;
                                }

                                if (sample.AcquisitionTime > endTime)
                                {
                                    endTime = sample.AcquisitionTime;
                                }
                            }

                            // "*$" separates consecutive blocks; the flag keeps it from appearing
                            // before the first block.
                            if (!blnFirstRecord)
                            {
                                sw.WriteLine("*$".PadRight(79));
                            }
                            blnFirstRecord = false;

                            sw.WriteLine("*CSTART".PadRight(79));
                            // The block constants line: the data-set constants, the density and
                            // the manhole number, separated by single spaces.
                            sw.WriteLine((acquisitionIntervalConstants + " " +
                                         density + " " + manholeNumber).PadRight(79));
                            // The interval is appended directly after the end date and padded to
                            // two characters, so 5 becomes " 5" while 15 follows the date with no
                            // space.
                            sw.WriteLine((FormatDateFDV(startTime) + " " + FormatDateFDV(endTime) + nMinutes.ToString().PadLeft(2, ' ')).PadRight(79));
                            sw.WriteLine("*CEND".PadRight(79));

                            string sampleString = "";
                            int lineCounter = 0;

                            int samplesCount = set.Count;
                            int samplesSent = 0;
                            // Each sample contributes a 17-character group (" " + 5 + " " + 4 + "
                            // " + 5), so four groups fill 68 characters before padding to 79.
                            foreach (FDVSample val in set)
                            {
                                PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(samplesSent, samplesCount, startTime), 20);
                                sampleString += GetFlowDepthVelocityString(null, db.Connection, val.flowReading, val.levelReading, val.velocityReading);
                                if (++lineCounter == 4)
                                {
                                    lineCounter = 0;
                                    sw.WriteLine(sampleString.PadRight(79));
                                    sampleString = "";
                                }
                            }
                            // Writes a final partial line when the set size is not a multiple of
                            // four.
                            if (!string.IsNullOrEmpty(sampleString))
                            {
                                sw.WriteLine(sampleString.PadRight(79));
                            }
                        }

                    }

                    // *END is written once after all blocks, so a file whose sets were all skipped
                    // still has a header and an *END line.
                    sw.WriteLine("*END".PadRight(79));
                    sw.Flush();
                    sw.Close();
                }

                // A cancel during writing removes the partly written file rather than reporting
                // it.
                if (m_Cancel)
                {
                    if (File.Exists(sDestinationFilename))
                    {
                        File.Delete(sDestinationFilename);
                    }
                }
                else
                {
                    FileNames.Add(sDestinationFilename);
                }
                return true;  //finished!
            }
            catch (Exception ex)
            {
                // Any exception in the body is logged and reported as false rather than rethrown.
                Logger.LogError(ex);

                return false;
            }
        }

        /// <summary>
        /// Two cache lookups: the data set gives its data type ID, and the data type gives the
        /// units label.
        /// </summary>
        protected string GetUnitsLabel(IDatabaseTransaction trans, IDatabaseConnection conn, DataSetID dataSetID)
        {
            CDataSetEx dataSet = conn.Cache.GetDataSetByDataSetID(trans, dataSetID);
            return conn.Cache.GetDataTypeByDataTypeID(trans, dataSet.m_sDataTypeID).unitsLabel;
        }

        /// <summary>
        /// Returns an empty string for any site; the parameter is not read.
        /// </summary>
        protected string GetFlowDepthVelocityConstants(SiteID SiteID)
        {
            return "";
        }

        /// <summary>
        /// Maps each level-unit value to a resource string by key; any value not listed gets the
        /// default key.
        /// </summary>
        private string GetLevelUnitString(ENUM_LEVEL_UNITS_EX eLevelUnits)
        {
            FLResourceManager frm = new FLResourceManager();
            switch (eLevelUnits)
            {
                case ENUM_LEVEL_UNITS_EX.LEVEL_UNITS_FEET: return frm.GetString("1_1_0_5260");
                case ENUM_LEVEL_UNITS_EX.LEVEL_UNITS_INCHES: return frm.GetString("1_1_0_5261");
                case ENUM_LEVEL_UNITS_EX.LEVEL_UNITS_MILLIMETERS: return frm.GetString("1_1_0_5262");
                case ENUM_LEVEL_UNITS_EX.LEVEL_UNITS_METERS: return frm.GetString("1_1_0_5263");
                default: return frm.GetString("1_1_0_10242");
            }
        }

        /// <summary>
        /// Builds one fixed-width sample group for the .fdv file: a space-prefixed 5-character
        /// flow, 4-character depth and 5-character velocity. The transaction and connection are
        /// passed through to the helpers.
        /// </summary>
        protected string GetFlowDepthVelocityString(IDatabaseTransaction trans, IDatabaseConnection conn, double FlowReading, double DepthReading, double VelocityReading)
        {
            return
                " " + GetFlowString(trans, conn, FlowReading) +
                " " + GetDepthString(trans, conn, DepthReading) +
                " " + GetVelocityString(trans, conn, VelocityReading);
        }

        /// <summary>
        /// Produces the 5-character flow field. Any negative input, including the -1.0 absent
        /// marker from CollateDataFDV, gives "   -1".
        /// </summary>
        protected string GetFlowString(IDatabaseTransaction trans, IDatabaseConnection conn, double FlowReading)
        {
            if (FlowReading >= 0)
            {
                // The reading is already in L/S (GetDataFDV converts it).
                // Subtracting 0.5 before Convert.ToInt32, which rounds half to even, gives roughly
                // floor semantics. Example: 12345.0 L/s becomes 12344
                // or 12345 depending on the fraction. Values outside 0 to 99999 are written as "
                // -1".
                int i = Convert.ToInt32(FlowReading - 0.5);
                // The upper bound keeps the result within the five digits of the "00000" format.
                if ((i >= 0) && (i <= 99999))
                {
                    return i.ToString("00000");
                }
            }

            return "   -1";
        }

        /// <summary>
        /// Same rounding scheme as the flow field, with four digits. Example: 251.0 becomes 250.5,
        /// which rounds half to even to 250; 252.0 becomes 251.5 and rounds to 252. Values that
        /// round above 9999, and negative inputs, become "  -1".
        /// </summary>
        protected string GetDepthString(IDatabaseTransaction trans, IDatabaseConnection conn, double DepthReading)
        {
            if (DepthReading >= 0)
            {
                int i = Convert.ToInt32(DepthReading - 0.5);
                if ((i >= 0) && (i <= 9999))
                {
                    return i.ToString("0000");
                }
            }

            return "  -1";
        }

        /// <summary>
        /// Velocity keeps two decimals with no rounding offset. Example: 1.234 becomes "01.23".
        /// Values outside 0 to 99.99, including the -1.0 marker, become "   -1".
        /// </summary>
        protected string GetVelocityString(IDatabaseTransaction trans, IDatabaseConnection conn, double VelocityReading)
        {
            if ((VelocityReading >= 0) && (VelocityReading <= 99.99))
            {
                return VelocityReading.ToString("00.00");
            }

            return "   -1";
        }



        /// <summary>
        /// Exports rainfall for every unit of one site. The site must resolve to exactly one
        /// record, and the site must have at least one unit. Per-unit file names are appended to
        /// FileNameList. Exceptions are logged and rethrown with the method name prefixed to the
        /// message.
        /// </summary>
        public bool ExportSiteRainfall(IDatabase db, SiteID siteID,
            DateTime DateTimeBegin,
            DateTime DateTimeEnd,
            DateRangeType DateRange,
            string FilePath,
            ref List<string> FileNameList)
        {
            try
            {
                QueryProperties qProp = new QueryProperties();
                qProp.Add(QueryProperty.ID, siteID);
                SiteDef[] sdArr = new Site(db.Connection).Read(null, qProp);
                // Zero or several matching site records both end the export before any UI update.
                if (sdArr.Length != 1)
                {
                    return false;
                }
                // Announces the site and range to the UI before any per-unit work starts.
                PostUIUpdate(new UIDataRangeUpdateEventArgs(Utils.SiteNameFromSiteId(db, siteID), DateTimeBegin, DateTimeEnd, DateRange));

                qProp.Clear();
                qProp.Add(QueryProperty.SITEID, siteID);
                UnitDef[] unitArray = new Unit(db.Connection).Read(null, qProp);
                if (unitArray.Length == 0)
                    return false;

                foreach (UnitDef unitDef in unitArray)
                {
                    if (m_Cancel) break;

                    List<string> fileNames = new List<string>();

                    // A unit's file names reach FileNameList only when its export returns true, so
                    // files from a unit that returned false are not listed.
                    if (ExportUnitRainfall(db, unitDef, sdArr[0].description,
                            DateTimeBegin,
                            DateTimeEnd,
                            DateRange,
                            FilePath,
                            ref fileNames))
                    {
                        foreach (string fileName in fileNames)
                        {
                            FileNameList.Add(fileName);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Logger.LogError(ex);
                throw new System.Exception("ExportSiteRainfall - " + ex.Message);
            }

            return false;
        }


        /// <summary>
        /// Will export out all the data for the entire date range that contains Rainfall data into an ASCII file at the specified file path.
        /// </summary>
        /// <param name="unitDef">Unit that the sample is associated with.  Need the unit name to add to the file name.</param>
        /// <param name="FilePath">the folder where the files are to be saved</param>
        /// <param name="FileNames">list of file names so far that we've added that are candidates to be zipped.</param>
        protected bool ExportUnitRainfall(IDatabase db, UnitDef unitDef,
            string siteName,
            DateTime DateTimeBegin,
            DateTime DateTimeEnd,
            DateRangeType DateRange,
            string FilePath,
            ref List<string> FileNames)
        {
            try
            {
                // Holds only the unit's data sets whose quantity ID matches rainQuantityID; each
                // one yields at most one .r file.
                List<DataSetID> RGDataSetIDList = new List<DataSetID>();
                DataTypeID rainDataTypeID = new DataTypeID(3);
                ElnonoQuantityID rainQuantityID = new ElnonoQuantityID(3);

                // Get the list of available data sets
                foreach (DataSetInfo dataSetInfo in GetDataSetInfo(null, db.Connection, unitDef))
                {
                    if (m_Cancel) break;
                    if (rainQuantityID == dataSetInfo.ElnonoQuantityID)
                    {
                        RGDataSetIDList.Add(dataSetInfo.DataSetID);
                    }
                }
                // A unit with no rain data sets produces no files and reports false.
                if (RGDataSetIDList.Count == 0)
                    return false;


                string unitName = new UnitOp(db.Connection).GetUnitName(null, unitDef.id);
                // Numbers the file suffix. It advances only for data sets that have samples, so
                // with three rain data sets where the first is empty, the files are .1 and .2.
                int dataSetCounter = 1;
                DateTime originalDateTimeBegin = DateTimeBegin;
                DateTime originalDateTimeEnd = DateTimeEnd;
                foreach (DataSetID dataSetID in RGDataSetIDList)
                {
                    DateTime requestedBeginTime = originalDateTimeBegin;
                    DateTime requestedEndTime = originalDateTimeEnd;

                    // The begin and end parameters are overwritten here; each data set starts
                    // from the requested range. When GetMinMaxTimes fails they remain Max and
                    // Min, so the sample count query gets an inverted range.
                    DateTimeBegin = DateTime.MaxValue;
                    DateTimeEnd = DateTime.MinValue;

                    // Narrows the requested range to the data set's actual first and last sample
                    // times; these are also the times later written in the block header.
                    if (GetMinMaxTimes(null, db.Connection, unitDef.id, dataSetID, ref requestedBeginTime, ref requestedEndTime, DateRange))
                    {
                        if (requestedBeginTime < DateTimeBegin) DateTimeBegin = requestedBeginTime;
                        if (requestedEndTime > DateTimeEnd) DateTimeEnd = requestedEndTime;
                    }

                    long dataSampleCount = GetDataSampleCount(null, db.Connection, unitDef.id, dataSetID, DateTimeBegin, DateTimeEnd, DateRange);
                    // An empty data set is skipped before any file is touched, so it leaves no
                    // file.
                    if (dataSampleCount == 0) continue;

                    // Form the destination file name

                    string FileNameRain = FilePath + siteName + "." + unitName;
                    // The suffix is added only when the unit has several rain data sets. Example:
                    // SiteA.Unit1.r alone, otherwise SiteA.Unit1.1.r, SiteA.Unit1.2.r.
                    if (RGDataSetIDList.Count > 1)
                        FileNameRain += "." + (dataSetCounter++).ToString();
                    FileNameRain += ".r";

                    try
                    {
                        // Replaces any earlier file with an empty one, so the AppendText call
                        // below starts from an empty file.
                        if (File.Exists(FileNameRain))
                        {
                            File.Delete(FileNameRain);
                        }

                        if (!File.Exists(FileNameRain))
                        {
                            File.Create(FileNameRain).Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(ex);
                        return false;
                    }

                    UpdateUI_DestinationSiteName(FileNameRain);

                    // The stored units label and "mm" are passed to GetDataSamples together with
                    // the rain data type ID.
                    string unitsLabel = GetUnitsLabel(null, db.Connection, dataSetID);
                    string desiredUnits = "mm";


                    // Get all the raw data. Ascending order.
                    Queue<TimeReadingPair> rawSamples = new Queue<TimeReadingPair>();
                    GetDataSamples(null, db.Connection, unitDef.id, dataSetID, ref rawSamples,
                        DateTimeBegin, DateTimeEnd, DateRange, rainDataTypeID, unitsLabel, desiredUnits);
                    int nTotalSent = 0;


                    // Indexing the first and last elements needs at least one sample; the nonzero
                    // count check above gates this.
                    TimeReadingPair[] rains = rawSamples.ToArray();

                    // Determine the spread of the samples
                    // Determine the largest interval time

                    long nGlobalSpread = rains[rains.GetLength(0) - 1].AcquisitionTime.Ticks - rains[0].AcquisitionTime.Ticks;
                    // nGlobalSpread, declared just above, is the span from the first to the last
                    // raw sample in ticks; this variable becomes the largest gap between
                    // consecutive samples.
                    long nSectionSpread = 0;

                    long nPreviousTime = rains[0].AcquisitionTime.Ticks;

                    // One pass over neighbouring pairs keeps the largest gap, which becomes the
                    // output grid spacing.
                    for (int counter = 1; counter < rains.GetLength(0); ++counter)
                    {
                        if ((rains[counter].AcquisitionTime.Ticks - nPreviousTime) > nSectionSpread)
                        {
                            nSectionSpread = (rains[counter].AcquisitionTime.Ticks - nPreviousTime);
                        }

                        nPreviousTime = rains[counter].AcquisitionTime.Ticks;
                    }

                    // A lone sample, or samples all at one time, give no interval to spread the
                    // rain over: the data set is skipped and its empty file removed.
                    if (nSectionSpread == 0)
                    {
                        File.Delete(FileNameRain);
                        continue;
                    }

                    // we now have the largest interval time, now count all of items
                    int nNumSamples = Convert.ToInt32(nGlobalSpread / nSectionSpread);

                    // nNumSamples above is the span divided by the largest gap, truncated, and is
                    // at least 1. Example, in minutes: raw samples at 0, 5, 10 and 20 give a span
                    // of 20 and a gap of 10, so 2, and a grid of three slots at 0, 10 and 20.
                    TimeSpan tsIncrementalTime = new TimeSpan(nSectionSpread);


                    TimeReadingPair[] rainfallSamples;

                    // Ok, there is going to be at least 1 more sample, done by adding the begin to the end value.
                    rainfallSamples = new TimeReadingPair[nNumSamples + 1];

                    // Only need to add the first sample.
                    rainfallSamples[0] = rains[0];
                    // Slot zero is the first raw sample, so it is removed from the queue that the
                    // slot loop reads.
                    rawSamples.Dequeue();

                    // Create each new sample, but set the last item to one second after the last data sample.
                    DateTime dtLast = rainfallSamples[0].AcquisitionTime;

                    // Interior slots are spaced exactly one gap apart from the first sample; their
                    // readings are filled in by the next loop.
                    for (int k = 1; k < (rainfallSamples.GetLength(0) - 1); k++)
                    {
                        rainfallSamples[k].AcquisitionTime = dtLast.AddTicks(nSectionSpread);
                        dtLast = rainfallSamples[k].AcquisitionTime;
                    }
                    // The last slot is the last raw sample itself, which can lie less than one gap
                    // after the previous slot. Example: raw samples at 0, 5, 10, 15 and 17 give
                    // slots at 0, 5, 10 and 17.
                    rainfallSamples[rainfallSamples.GetLength(0) - 1] = rains[rains.GetLength(0) - 1];


                    // Use any of the samples in the raw memory database to read into the rainfall sample table, any sample that
                    // is greater than 1 sample away is the same value as the previous sample.
                    List<TimeReadingPair> constantRainfallSamples = new List<TimeReadingPair>();

                    // Interior slot times are strictly earlier than the last raw sample, since
                    // (nNumSamples - 1) × gap < span. The last raw sample therefore stays queued
                    // throughout, and Peek never finds the queue empty here.
                    for (int k = 1; k < (rainfallSamples.GetLength(0) - 1); k++)
                    {
                        // Each output value averages the previous slot's reading, any raw readings
                        // passed over, and this slot's reading.
                        double nSum = rainfallSamples[k - 1].Reading;
                        int nCount = 1;

                        // Acquisition date matches the next one, assign the value and move on.
                        if (rawSamples.Peek().AcquisitionTime == rainfallSamples[k].AcquisitionTime)
                        {
                            rainfallSamples[k].Reading = rawSamples.Dequeue().Reading;
                        }
                        else
                        {
                            // Need to find or interpolate a value.
                            TimeReadingPair PreviousReadingPair = new TimeReadingPair();

                            // Get all the samples that make up this segment and add them up.
                            if (rawSamples.Peek().AcquisitionTime < rainfallSamples[k].AcquisitionTime)
                            {
                                // Every raw sample before the slot time is summed and counted; the
                                // last one removed becomes the lower end of the interpolation.
                                while (rawSamples.Peek().AcquisitionTime < rainfallSamples[k].AcquisitionTime)
                                {
                                    PreviousReadingPair = rawSamples.Dequeue();
                                    nSum += PreviousReadingPair.Reading;
                                    ++nCount;
                                }
                            }
                            else
                            {
                                // Raw date is up to date with rainfall date - no more samples for this session.  Use the previous one.
                                PreviousReadingPair = rainfallSamples[k - 1];
                            }

                            // Interpolate to get the new value
                            TimeReadingPair NextReadingPair = rawSamples.Peek();
                            // Linear position of the slot between the two samples. Example:
                            // previous at 0 minutes, next at 10 minutes, slot at 4 minutes gives
                            // 0.4, so readings of 1.0 and 2.0 give 1.4.
                            double nFactor = (Convert.ToDouble(rainfallSamples[k].AcquisitionTime.Ticks - PreviousReadingPair.AcquisitionTime.Ticks) / (NextReadingPair.AcquisitionTime.Ticks - PreviousReadingPair.AcquisitionTime.Ticks));
                            rainfallSamples[k].Reading = PreviousReadingPair.Reading + (NextReadingPair.Reading - PreviousReadingPair.Reading) * nFactor;
                        }

                        // Sum up what we have so far, and convert the value into mm/hr
                        nSum += rainfallSamples[k].Reading;
                        nCount++;

                        TimeReadingPair readingPair = new TimeReadingPair();
                        readingPair.AcquisitionTime = rainfallSamples[k].AcquisitionTime;
                        // Mean reading divided by the slot spacing in hours. Example: with a
                        // 15-minute spacing (0.25 h), readings of 1.0 and 2.0 give 3.0 / (2 ×
                        // 0.25) = 6.0.
                        readingPair.Reading = nSum / (nCount * tsIncrementalTime.TotalHours);
                        constantRainfallSamples.Add(readingPair);
                    }

                    // Just get the last value and add it to the constant samples
                    double nLastSum = rainfallSamples[rainfallSamples.GetLength(0) - 2].Reading;
                    // The final value starts from the last two slots' readings, then takes in
                    // every raw sample still queued except the final one.
                    nLastSum += rainfallSamples[rainfallSamples.GetLength(0) - 1].Reading;

                    // The last raw sample is still queued; it is the last slot, already counted.
                    int nLastCount = 2;
                    // Example: raw samples at 0, 3, 7 and 17 minutes give only two slots; here 3
                    // and 7 are added, so nLastCount is 4 and the divisor is 4 × the 10-minute
                    // spacing in hours.
                    while (rawSamples.Count > 1)
                    {
                        nLastSum += rawSamples.Dequeue().Reading;
                        ++nLastCount;
                    }

                    // Convert from seconds to hours
                    TimeReadingPair lastReadingPair = new TimeReadingPair();
                    lastReadingPair.AcquisitionTime = rainfallSamples[rainfallSamples.GetLength(0) - 1].AcquisitionTime;
                    // Uses the same per-hour scaling as the interior slots, based on the full grid
                    // spacing even when the last slot is closer.
                    lastReadingPair.Reading = nLastSum / (nLastCount * tsIncrementalTime.TotalHours);
                    constantRainfallSamples.Add(lastReadingPair);

                    StreamWriter sw = null;
                    // Appends to the empty file created above for this data set.
                    sw = File.AppendText(FileNameRain);

                    foreach (string val in ExportRainfallHeader)
                    {
                        // The record-length header line is written with the number of output
                        // values appended; all other header lines are written as they are.
                        if (val == "**RECORD_LENGTH:             I2, ")
                        {
                            sw.WriteLine(val + constantRainfallSamples.Count.ToString());
                        }
                        else
                        {
                            sw.WriteLine(val);
                        }
                    }

                    sw.WriteLine("*CSTART");


                    // Each timestamp is written as two-digit year, then month, day, hour and
                    // minute, each zero-padded, giving 10 characters; a space separates begin and
                    // end.
                    string line = DateTimeBegin.Year.ToString().Substring(2, 2) + DateTimeBegin.Month.ToString().PadLeft(2, '0') + DateTimeBegin.Day.ToString().PadLeft(2, '0') + DateTimeBegin.Hour.ToString().PadLeft(2, '0') + DateTimeBegin.Minute.ToString().PadLeft(2, '0') + " " +
                        DateTimeEnd.Year.ToString().Substring(2, 2) + DateTimeEnd.Month.ToString().PadLeft(2, '0') + DateTimeEnd.Day.ToString().PadLeft(2, '0') + DateTimeEnd.Hour.ToString().PadLeft(2, '0') + DateTimeEnd.Minute.ToString().PadLeft(2, '0');
                    sw.WriteLine(line);

                    sw.WriteLine("*CEND");

                    string strData = "";
                    int nLineCounter = 0;
                    for (int i = 0; i < constantRainfallSamples.Count; i++)  //Add in fields (5 per row)
                    {
                        // Negative values are written as "  -1" and values above 999.9 as "999.9";
                        // the rest use one decimal place, so 6.25 becomes "006.2" or "006.3"
                        // depending on rounding.
                        if (constantRainfallSamples[i].Reading < 0.0)
                        {
                            strData += "  -1";
                        }
                        else if (constantRainfallSamples[i].Reading > 999.9)
                        {
                            strData += "999.9";
                        }
                        else
                        {
                            strData += constantRainfallSamples[i].Reading.ToString("000.0");
                        }

                        ++nTotalSent;

                        // After every fifth value the row is written; otherwise a space separates
                        // values.
                        if (++nLineCounter == 5)
                        {
                            nLineCounter = 0;
                            sw.WriteLine(strData);
                            strData = "";
                        }
                        else
                        {
                            strData += " ";
                        }

                        PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(nTotalSent, dataSampleCount, constantRainfallSamples[i].AcquisitionTime), 20);
                    }

                    // Writes the remaining values of a row left incomplete after the loop.
                    sw.WriteLine(strData);

                    sw.WriteLine("*END");

                    // closing streams, buffers are flushed
                    if (sw != null)
                    {
                        sw.Flush();
                        sw.Close();
                    }

                    // Cancelled: remove the partially written file.
                    if (m_Cancel)
                    {
                        // A cancel noticed after writing deletes this data set's file and keeps it
                        // out of FileNames.
                        if (File.Exists(FileNameRain))
                        {
                            File.Delete(FileNameRain);
                        }
                    }
                    else
                    {
                        FileNames.Add(FileNameRain);
                    }

                }

                // Reached after every data set has been handled, whether it was written, skipped
                // or cancelled.
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                // Rethrown with the method name prefixed to the message; ExportSiteRainfall logs
                // it and wraps it again.
                throw new System.Exception("ExportUnitRainfall - " + ex.Message);
            }
        }

        /// <summary>
        /// Returns an empty string for any site; the parameter is not read.
        /// </summary>
        protected string GetRainfallConstants(SiteID SiteID)
        {
            return "";
        }

        protected string GetSiteLocation(IDatabaseTransaction trans, IDatabaseConnection conn, SiteID SiteID)
        {
            // Latitude and longitude strings from the cached site record, separated by one space.
            return GetLatitudeString(trans, conn, SiteID) + " " + GetLongitudeString(trans, conn, SiteID);
        }

        protected string GetLatitudeString(IDatabaseTransaction trans, IDatabaseConnection conn, SiteID SiteID)
        {
            return GetLocationString(GetLatitude(trans, conn, SiteID));
        }

        protected string GetLongitudeString(IDatabaseTransaction trans, IDatabaseConnection conn, SiteID SiteID)
        {
            return GetLocationString(GetLongitude(trans, conn, SiteID));
        }

        protected double GetLatitude(IDatabaseTransaction trans, IDatabaseConnection conn, SiteID siteID)
        {
            return Convert.ToDouble(conn.Cache.GetSiteBySiteID(trans, siteID).latitude);
        }

        protected double GetLongitude(IDatabaseTransaction trans, IDatabaseConnection conn, SiteID siteID)
        {
            return Convert.ToDouble(conn.Cache.GetSiteBySiteID(trans, siteID).longitude);
        }

        protected string GetLocationString(double Location)
        {
            // Splits the coordinate into a whole part and four decimal digits. Example: 45.75
            // becomes 45.25, which rounds to 45, and (45.75 - 45) × 10000 = 7500, giving
            // "0457500". For -45.75 the whole part is -46 and the fraction 2500, giving
            // "-0462500".
            short wholeComponent = Convert.ToInt16(Location - 0.5);
            short fractionalComponent = Convert.ToInt16((Location - Convert.ToDouble(wholeComponent)) * 10000);
            string wholePart = wholeComponent.ToString("000");
            string fractionalPart = fractionalComponent.ToString("0000");
            return wholePart + fractionalPart;
        }

        protected long DetermineRainfallInterval()
        {
            // Returns 0 without reading any state.
            return 0;
        }

        protected long DetermineNumberOfRainfallIntervals()
        {
            // Returns 0 without reading any state.
            return 0;
        }

        protected List<double> CalculateRainfallIntensities()
        {
            // Returns a new empty list on each call.
            return new List<double>();
        }

        /// <summary>
        /// Finds a display name by unit type. DEVICE uses the description of the site with the
        /// unit's site ID; the other types use a record looked up by unit ID. A lookup needs
        /// exactly one match, and zero or several matches, like an unlisted unit type, give an
        /// empty string.
        /// </summary>
        protected string GetUnitName(IDatabaseTransaction trans, IDatabaseConnection conn, UnitDef ud)
        {
            string ret = "";
            QueryProperties qProp = new QueryProperties();
            switch (ud.unitPointer.UnitType)
            {
                case UNIT_TYPE.DEVICE:
                    qProp.Add(QueryProperty.ID, ud.siteID);
                    SiteDef[] sdArr = new Site(conn).Read(trans, qProp);
                    if (sdArr.Length == 1)
                    {
                        ret = sdArr[0].description;
                    }
                    break;

                case UNIT_TYPE.MGD:
                    qProp.Add(QueryProperty.UNITID, ud.id);
                    List<MGDDeviceDef> mgdArr = new MGDDevice(conn).Read(trans, qProp);
                    if (mgdArr.Count == 1)
                    {
                        ret = mgdArr[0].m_szSiteID;
                    }
                    break;

                case UNIT_TYPE.MODULE:
                    qProp.Add(QueryProperty.UNITID, ud.id);
                    ModuleDef[] moduleArr = new Module(conn).Read(trans, qProp);
                    if (moduleArr.Length == 1)
                    {
                        ret = moduleArr[0].m_strModuleName;
                    }
                    break;

                case UNIT_TYPE.CMDEVICE:
                    qProp.Add(QueryProperty.UNITID, ud.id);
                    CMDeviceDef[] cmArr = new CMDevice(conn).Read(trans, qProp);
                    if (cmArr.Length == 1)
                    {
                        ret = cmArr[0]._moduleName;
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Same dispatch as GetUnitName but reads the serial-number field for each type; for MODULE
        /// it reads m_strNeuronID. Unlisted unit types, or lookups without exactly one match, give
        /// an empty string.
        /// </summary>
        protected string GetSerialNumber(IDatabaseTransaction trans, IDatabaseConnection conn, UnitDef ud)
        {
            string ret = "";
            QueryProperties qProp = new QueryProperties();
            switch (ud.unitPointer.UnitType)
            {
                case UNIT_TYPE.DEVICE:
                    qProp.Add(QueryProperty.UNITID, ud.id);
                    DeviceDef[] ddArr = new Device(conn).Read(trans, qProp);
                    if (ddArr.Length == 1)
                    {
                        ret = ddArr[0].m_strSerialNumber;
                    }
                    break;

                case UNIT_TYPE.MGD:
                    qProp.Add(QueryProperty.UNITID, ud.id);
                    List<MGDDeviceDef> mgdArr = new MGDDevice(conn).Read(trans, qProp);
                    if (mgdArr.Count == 1)
                    {
                        ret = mgdArr[0].m_szSerialNumber;
                    }
                    break;

                case UNIT_TYPE.MODULE:
                    qProp.Add(QueryProperty.UNITID, ud.id);
                    ModuleDef[] moduleArr = new Module(conn).Read(trans, qProp);
                    if (moduleArr.Length == 1)
                    {
                        ret = moduleArr[0].m_strNeuronID;
                    }
                    break;

                case UNIT_TYPE.CMDEVICE:
                    qProp.Add(QueryProperty.UNITID, ud.id);
                    CMDeviceDef[] cmArr = new CMDevice(conn).Read(trans, qProp);
                    if (cmArr.Length == 1)
                    {
                        ret = cmArr[0]._serialNumber;
                    }
                    break;
            }

            return ret;
        }

    }
}
