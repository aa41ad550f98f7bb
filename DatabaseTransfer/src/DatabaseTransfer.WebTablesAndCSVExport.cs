/*
 * Copies web-interface tables (alarms, graphs, graph templates, groups, log entries, users) from
 * the source database into the destination within the transaction m_TransDest, and exports site
 * data to CSV and FDV form. Each transfer method reads every source row, looks for a destination
 * row with the same key (alarm ID, name, or timestamp), inserts the row when there is no match,
 * and in most tables updates it when the deserialized properties differ. TransferWebGraphsTable
 * fills m_SrcDestGraphIDPairs, which TransferWebUsersTable reads to remap each user's default
 * graph, so graphs have to be transferred before users. ArchiveSiteToCSV builds one header column
 * per data set, loads each data set's samples into a queue, and merges the queues by acquisition
 * time into CSV rows. The FDV helpers pick the flow, level and velocity data sets of a unit,
 * format dates, and load their samples.
 */
using System;
using System.Collections.Generic;

using LorsaNor;

namespace DatabaseTransfer
{
    public partial class DatabaseTransfer : IDisposable
    {
        /// <summary>
        /// Matches alarms by alarmID rather than by row ID. A failed source read returns without
        /// logging. Any exception after that point, including one from InsertAlarm, is logged by
        /// the outer catch and stops the remaining alarms.
        /// </summary>
        protected void TransferWebAlarmsTable()
        {
            try
            {
                CWebAlarmsData[] srcData = null;

                CWebAlarms srcWebAlarms = new CWebAlarms(m_DBSrc.Connection);
                try
                {
                    srcData = srcWebAlarms.GetAlarms(null);
                }
                catch
                {
                    return;
                }

                CWebAlarms destWebAlarms = new CWebAlarms(m_DBDest.Connection);
                foreach (CWebAlarmsData alarmData in srcData)
                {
                    bool exists = false;
                    CWebAlarmsData existingData = new CWebAlarmsData();

                    try
                    {
                        // An exception from the lookup is swallowed and leaves exists false, so
                        // that alarm is then inserted as new.
                        exists = destWebAlarms.SelectAlarm(m_TransDest, alarmData.alarmID, out existingData);
                    }
                    catch { }

                    // Holds the matched destination ID. For a new alarm it starts at 0 and is then
                    // set through InsertAlarm's out parameter.
                    long alarmDestId = exists ? existingData.ID : 0;
                    
                    // Short-circuit evaluation means InsertAlarm runs only when no match was
                    // found. The alarm type is passed as a flag that is true only for
                    // AlarmType.Standard.
                    bool created = !exists && destWebAlarms.InsertAlarm(m_TransDest, alarmData.siteID, alarmData.dateTime,
                        alarmData.alarmID, alarmData.type == CWebAlarms.AlarmType.Standard, alarmData.message,
                        alarmData.acknowledged, alarmData.details, out alarmDestId);

                    if (m_doLog)
                        Utility.Logger.LogInfo("TransferWebAlarmsTable: map src " + alarmData.ID.ToString() + " to dest " + alarmDestId.ToString() + (created ? " [created]" : ""));
                }
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Matches graphs by name within the same user. There is no outer catch here, so exceptions
        /// from deserialization, the ID map, InsertGraph or UpdateGraph reach the caller.
        /// </summary>
        protected void TransferWebGraphsTable()
        {
            webuiserialization.CSharpAdapter adapter = new webuiserialization.CSharpAdapter();

            CWebGraphData[] srcGraphs = null;

            CWebGraphs srcWebGraphs = new CWebGraphs(m_DBSrc.Connection);
            try
            {
                srcGraphs = srcWebGraphs.GetGraphs(null);
            }
            catch
            {
                return;
            }

            CWebGraphs destWebGraphs = new CWebGraphs(m_DBDest.Connection);
            foreach (CWebGraphData graphData in srcGraphs)
            {
                // A skipped graph gets no entry in m_SrcDestGraphIDPairs, so a user whose default
                // graph points at it falls back to no default graph in TransferWebUsersTable.
                if (graphData.details == null)
                {
                    Utility.Logger.LogError("Skipping graph " + graphData.ID + " with NULL details in source database");
                    continue;
                }

                CWebGraphData[] existingGraphs = null;

                try
                {
                    // The destination is queried per source graph and per user. A failure here
                    // ends the whole loop rather than just this graph, and the mappings already
                    // added stay in place.
                    existingGraphs = destWebGraphs.GetGraphs(m_TransDest, graphData.userID);
                }
                catch
                {
                    break;
                }

                bool exists = false;
                bool needsUpdate = false;
                long graphDestId = 0;
                // The source properties are deserialized once per graph and compared against the
                // first destination graph with the same name.
                webuiserialization.GraphProperties srcProperties = adapter.deserializeGraphProperties(graphData.details);

                foreach (CWebGraphData existingGraphData in existingGraphs)
                {
                    if (existingGraphData.details == null)
                    {
                        Utility.Logger.LogError("Skipping graph " + existingGraphData.ID + " with NULL details in destination database");
                        continue;
                    }

                    // Only the first destination graph with this name is used. Any later graphs
                    // with the same name are ignored.
                    if (graphData.name == existingGraphData.name)
                    {
                        webuiserialization.GraphProperties destProperties = adapter.deserializeGraphProperties(existingGraphData.details);

                        if (!srcProperties.equals(destProperties))
                            needsUpdate = true;

                        exists = true;
                        graphDestId = existingGraphData.ID;
                        break;
                    }
                }

                // graphDestId comes either from the matched graph or from InsertGraph's out value.
                // Because of the && short-circuit, nothing is inserted when a match exists.
                bool created = !exists && destWebGraphs.InsertGraph(m_TransDest, graphData.name, graphData.userID, graphData.details, out graphDestId);
                    
                // Records the source-to-destination graph ID pair. TransferWebUsersTable later
                // looks up each user's default graph ID in this map.
                m_SrcDestGraphIDPairs.Add(graphData.ID, graphDestId);

                // UpdateGraph is called only when a same-named graph exists and its properties
                // differ. It receives the source record as read.
                if (needsUpdate)
                    destWebGraphs.UpdateGraph(m_TransDest, graphData);

                if (m_doLog)
                    Utility.Logger.LogInfo("TransferWebGraphsTable: map src " + graphData.ID.ToString() + " to dest " + graphDestId.ToString() + (created ? " [created]" : ""));
            }
        }

        /// <summary>
        /// Follows the same flow as TransferWebGraphsTable, but for graph templates, recording IDs
        /// in m_SrcDestGraphTemplateIDPairs. There is no check for null details before
        /// deserialization, and exceptions other than read failures reach the caller.
        /// </summary>
        protected void TransferWebGraphTemplatesTable()
        {
            webuiserialization.CSharpAdapter adapter = new webuiserialization.CSharpAdapter();

            CWebGraphData[] srcGraphs = null;

            CWebGraphTemplates srcWebGraphTemplates = new CWebGraphTemplates(m_DBSrc.Connection);
            try
            {
                srcGraphs = srcWebGraphTemplates.GetGraphTemplates(null);
            }
            catch
            {
                return;
            }

            CWebGraphTemplates destWebGraphTemplates = new CWebGraphTemplates(m_DBDest.Connection);
            foreach (CWebGraphData graphData in srcGraphs)
            {
                CWebGraphData[] existingGraphs = null;

                try
                {
                    // A failed lookup of this user's destination templates ends the loop for all
                    // remaining templates.
                    existingGraphs = destWebGraphTemplates.GetGraphTemplates(m_TransDest, graphData.userID);
                }
                catch
                {
                    break;
                }

                bool exists = false;
                bool needsUpdate = false;
                long graphDestId = 0;
                webuiserialization.GraphTemplateProperties srcProperties = adapter.deserializeGraphTemplateProperties(graphData.details);

                foreach (CWebGraphData existingGraphData in existingGraphs)
                {
                    // The first template with the same name counts as the match. Its properties
                    // decide whether an update is needed.
                    if (graphData.name == existingGraphData.name)
                    {
                        webuiserialization.GraphTemplateProperties destProperties = adapter.deserializeGraphTemplateProperties(existingGraphData.details);

                        if (!srcProperties.equals(destProperties))
                            needsUpdate = true;

                        exists = true;
                        graphDestId = existingGraphData.ID;
                        break;
                    }
                }

                // A template is inserted only when no same-named one was found. Its new ID comes
                // back through the out parameter.
                bool created = !exists && destWebGraphTemplates.InsertGraphTemplate(m_TransDest, graphData.name, graphData.userID, graphData.details, out graphDestId);

                m_SrcDestGraphTemplateIDPairs.Add(graphData.ID, graphDestId);

                if (needsUpdate)
                    destWebGraphTemplates.UpdateGraphTemplate(m_TransDest, graphData);

                if (m_doLog)
                    Utility.Logger.LogInfo("TransferWebGraphTemplatesTable: map src " + graphData.ID.ToString() + " to dest " + graphDestId.ToString() + (created ? " [created]" : ""));
            }
        }

        /// <summary>
        /// Groups are matched by name across the whole destination; any exception is logged and ends
        /// the rest of the transfer.
        /// </summary>
        protected void TransferWebGroupsTable()
        {
            webuiserialization.CSharpAdapter adapter = new webuiserialization.CSharpAdapter();

            CWebGroupData[] srcGroups = null;

            CWebGroups srcWebGroups = new CWebGroups(m_DBSrc.Connection);
            try
            {
                srcGroups = srcWebGroups.GetGroups(null);
            }
            catch
            {
                return;
            }

            try
            {
                CWebGroups destWebGroups = new CWebGroups(m_DBDest.Connection);
                // The destination groups are read once, before the loop. A group inserted during
                // this loop is therefore not in destGroups and is not matched by later source
                // groups.
                CWebGroupData[] destGroups = destWebGroups.GetGroups(m_TransDest);

                foreach (CWebGroupData groupData in srcGroups)
                {
                    bool exists = false;
                    bool needsUpdate = false;
                    long groupDestId = 0;
                    // The source group's properties are deserialized before the search so they can
                    // be compared with a name match's properties.
                    webuiserialization.GroupProperties srcProperties = adapter.deserializeGroupProperties(groupData.details);

                    foreach (CWebGroupData destData in destGroups)
                    {
                        if (groupData.name == destData.name)
                        {
                            webuiserialization.GroupProperties destProperties = adapter.deserializeGroupProperties(destData.details);

                            if (!srcProperties.equals(destProperties))
                                needsUpdate = true;

                            exists = true;
                            groupDestId = destData.ID;
                            break;
                        }
                    }

                    // groupDestId keeps the matched ID, or receives the new ID from InsertGroup
                    // when there was no match.
                    bool created = !exists && destWebGroups.InsertGroup(m_TransDest, groupData.name, groupData.details, out groupDestId);

                    // Only groups that matched by name but differ in properties are updated.
                    // Inserted groups skip this step because needsUpdate stays false.
                    if (needsUpdate)
                        destWebGroups.UpdateGroup(m_TransDest, groupData);

                    if (m_doLog)
                        Utility.Logger.LogInfo("TransferWebGroupsTable: map src " + groupData.ID.ToString() + " to dest " + groupDestId.ToString() + (created ? " [created]" : ""));
                }
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Matches log entries only by exact dateTime against a destination list read once before
        /// the loop. Matches are never updated, only counted as existing. Source read failures
        /// return quietly, and later exceptions are logged.
        /// </summary>
        protected void TransferWebLogTable()
        {
            CWebLogData[] srcLogData = null;

            CWebLog srcWebLog = new CWebLog(m_DBSrc.Connection);
            try
            {
                srcLogData = srcWebLog.GetLogs(null);
            }
            catch
            {
                return;
            }

            try
            {
                CWebLog destWebLog = new CWebLog(m_DBDest.Connection);
                CWebLogData[] destLogData = destWebLog.GetLogs(m_TransDest);

                foreach (CWebLogData srcData in srcLogData)
                {
                    bool exists = false;
                    long logDestId = 0;

                    byte[] details = srcData.details;

                    foreach (CWebLogData destData in destLogData)
                    {
                        // Two entries with the same timestamp count as the same entry, whatever
                        // their type or details.
                        if (srcData.dateTime == destData.dateTime)
                        {
                            logDestId = destData.ID;
                            exists = true;
                            break;
                        }
                    }

                    // Unmatched entries are inserted with the source's time, type and details.
                    bool created = !exists && destWebLog.InsertLog(m_TransDest, srcData.dateTime, srcData.type, details, out logDestId);

                    if (m_doLog)
                        Utility.Logger.LogInfo("TransferWebLogTable: map src " + srcData.ID.ToString() + " to dest " + logDestId.ToString() + (created ? " [created]" : ""));
                }
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Matches users by name and rebuilds their property block with the default graph remapped
        /// through m_SrcDestGraphIDPairs. Existing users are updated only when the rebuilt
        /// properties differ. New users are inserted with the source password, salt and role.
        /// </summary>
        protected void TransferWebUsersTable()
        {
            webuiserialization.CSharpAdapter adapter = new webuiserialization.CSharpAdapter();

            CWebUserData[] srcUserData = null;

            CWebUsers srcWebUsers = new CWebUsers(m_DBSrc.Connection);
            try
            {
                srcUserData = srcWebUsers.GetUsers(null);
            }
            catch
            {
                return;
            }

            try
            {
                CWebUsers destWebUsers = new CWebUsers(m_DBDest.Connection);
                CWebUserData[] destUserData = destWebUsers.GetUsers(m_TransDest);
                // dproperties is declared outside the loop, but it is only read when exists is
                // true. In that case it was set on the same pass.
                webuiserialization.UserProperties dproperties = null;

                foreach (CWebUserData srcData in srcUserData)
                {
                    webuiserialization.UserProperties sproperties = adapter.deserializeUserProperties(srcData.details);

                    bool exists = false;
                    long userDestId = 0;
                    foreach (CWebUserData destData in destUserData)
                    {
                        if (srcData.name == destData.name)
                        {
                            userDestId = destData.ID;
                            exists = true;
                            // The matched user's current properties are kept so they can be
                            // compared with the rebuilt ones further down.
                            dproperties = adapter.deserializeUserProperties(destData.details);
                            break;
                        }
                    }

                    // The fallback default graph is "none" with ID 0. It is used when the
                    // remapping below throws.
                    webuiserialization.GraphID defGraph = new webuiserialization.GraphID(webuiserialization.GraphIDType.None(), 0);

                    try {
                        // The source default graph's ID is swapped for its destination ID, and its
                        // graph ID type is kept. If that ID has no entry in the map, the exception
                        // is logged and the fallback stays in place.
                        defGraph = new webuiserialization.GraphID(sproperties.defaultGraph().graphIDType(), m_SrcDestGraphIDPairs[sproperties.defaultGraph().id()]);
                    }
                    catch(Exception ex)
                    {
                        Utility.Logger.LogError(ex);
                    }

                    bool created = false;

                    // All other properties are copied unchanged from the source. Only the default
                    // graph differs from the source user's properties.
                    webuiserialization.UserProperties newproperties = new webuiserialization.UserProperties(sproperties.defaultView(),
                        defGraph, sproperties.group(), sproperties.siteGraphs(), sproperties.dashboardTypes());

                    // These serialized bytes are what gets written, both for an update and for an
                    // insert.
                    byte[] det = adapter.serializeUserProperties(newproperties);

                    if (exists)
                    {
                        // The update is skipped when the rebuilt properties equal what the
                        // destination already holds. The cast is needed because equals takes a
                        // java.lang.Object.
                        if (dproperties == null || !newproperties.equals((java.lang.Object)dproperties))
                        {
                            CWebUserData data = new CWebUserData();
                            data = srcData;

                            // The source details are replaced with the remapped properties before
                            // UpdateUser, so the destination receives the translated default graph
                            // ID.
                            data.details = det;
                            destWebUsers.UpdateUser(m_TransDest, data);
                        }
                    }
                    else
                        created = destWebUsers.InsertUser(m_TransDest, srcData.name, srcData.password, srcData.salt, srcData.role, det, out userDestId);

                    if (m_doLog)
                        Utility.Logger.LogInfo("TransferWebUsersTable: map src " + srcData.ID.ToString() + " to dest " + userDestId.ToString() + (created ? " [created]" : ""));
                }
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
            }
        }

        /// <summary>
        /// Writes every data set of every unit on csvDB.SiteID to the open CSV archive: one header
        /// column per data set, then one row per distinct acquisition time. It returns false when
        /// there are no units, no data sets, the archive is not open, or the operation was
        /// cancelled. Other exceptions are logged and rethrown with the message prefixed.
        /// </summary>
        public bool ArchiveSiteToCSV(IDatabase db, DateTime DateTimeBegin, DateTime DateTimeEnd, DateRangeType DateRange, CSVArchive csvDB)
        {
            try
            {
                // Looks up a display unit for each quantity. When one is found, values are
                // converted and the header shows that unit's abbreviation.
                DefaultDataUnit dataUnits = new DefaultDataUnit(db.Connection, null);

                // get UnitDef
                QueryProperties qpUnit = new QueryProperties();
                qpUnit.Clear();
                qpUnit.Add(QueryProperty.SITEID, csvDB.SiteID);
                UnitDef[] unitDefs = new Unit(db.Connection).Read(null, qpUnit);
                if (unitDefs.Length == 0)
                    return false;

                if (DateRange == DateRangeType.AllData)
                {
                    // For AllData, the range is opened to its extremes. The true range is worked
                    // out further down from the data itself.
                    DateTimeBegin = DateTime.MinValue;
                    DateTimeEnd = DateTime.MaxValue;
                }

                PostUIUpdate(new UIDataRangeUpdateEventArgs(csvDB.SiteName, DateTimeBegin, DateTimeEnd, DateRange));

                int nCount = 0;
                long nTotalCount = 0;
                

                TelnovexCSVHeader header = new TelnovexCSVHeader();

                // The separators are copied so that the header text and the data rows split
                // columns the same way.
                header.PrimarySeparator = PrimarySeparator;
                header.SecondarySeparator = SecondarySeparator;
                
                List<UnitDataSets> listUDS = new List<UnitDataSets>();

                CPrimaryDevices primaryDevices = null;
                try
                {
                    primaryDevices = new CPrimaryDevices(db.Connection);
                }
                catch (Exception ex)
                {
                    Utility.Logger.LogError(ex);
                    throw new System.Exception("CPrimaryDevices constructor failed - " + ex.Message);
                }

                CModules modules = new CModules(db.Connection);
                CPrimaryDeviceDataEx primaryDeviceData = new CPrimaryDeviceDataEx();

                foreach (UnitDef ud in unitDefs)
                {
                    if (m_Cancel)
                        break;

                    // The arguments do not depend on ud, so every unit of the site gets the same
                    // Omega/field decision.
                    bool isOmegaSite = modules.IsOmegaOrFieldSite(null, 1, csvDB.SiteID);

                    UnitDataSets uds = new UnitDataSets();
                    uds.UnitID = ud.id;

                    string unitName = GetUnitName(null, db.Connection, ud);
                    string serialNumber = GetSerialNumber(null, db.Connection, ud);


                    DataSetInfo[] listDS = GetDataSetInfo(null, db.Connection, ud);
                    foreach (DataSetInfo ds in listDS)
                    {
                        string units = ds.Units;

                        bool convert = false;
                        CDataUnitDataEx dataunit;
                        // When no display unit exists, convert stays false and the data set's own
                        // Units text goes into the header.
                        if (dataUnits.GetDataUnit(ds.ElnonoQuantityID, out dataunit))
                        {
                            convert = true;
                            units = dataunit.m_strAbbrUnitsName;
                        }

                        // This break leaves only the data set loop. The unit loop checks m_Cancel
                        // again at its next pass.
                        if (m_Cancel)
                            break;

                        bool hasPrimaryDevice = false;
                        // Omega or field sites find the primary device by the data set's system
                        // process. Other sites go from the site to its device ID and then to that
                        // device's primary device.
                        if (isOmegaSite)
                        {
                            if (primaryDevices.GetPrimaryDeviceOnSysProcID(null, ds.SysProcID, ref primaryDeviceData, true))
                                hasPrimaryDevice = true;
                        }
                        else
                        {
                            DeviceID deviceID = new DeviceID(0);
                            UnitID unitID = new UnitID(0);
                            if (modules.GetDeviceIDAndUnitIDOnSiteID(null, ud.siteID, ref deviceID, ref unitID) &&
                                primaryDevices.GetPrimaryDeviceOnDeviceID(null, deviceID, ref primaryDeviceData))
                                hasPrimaryDevice = true;
                        }

                        LanvaRa.MFlowConDetails flowConInfo = null;
                        if (hasPrimaryDevice)
                        {
                            try
                            {
                                // A failure to build the flow-condition details aborts the whole
                                // export. This exception is rethrown, and the outer catch wraps it
                                // again.
                                flowConInfo = new LanvaRa.MFlowConDetails(db.Connection, primaryDeviceData);
                            }
                            catch (Exception ex)
                            {
                                Utility.Logger.LogError(ex);
                                throw new System.Exception("LanvaRa.MFlowConDetails constructor failed - " + ex.Message);
                            }
                        }

                        string flowCon = "";
                        if (hasPrimaryDevice && flowConInfo != null)
                        {
                            try
                            {
                                flowCon = flowConInfo.GetFlowCon(primaryDeviceData.m_ePrimaryDevice, primaryDeviceData.m_nPrimaryDeviceType, primaryDeviceData.m_nPrimaryDeviceSize);
                            }
                            catch (Exception ex)
                            {
                                Utility.Logger.LogError(ex);
                                throw new System.Exception("GetFlowCon failed - " + ex.Message);
                            }

                            // Any primary separator inside the text is swapped for the secondary
                            // one, so the value cannot split into extra CSV columns.
                            if (-1 != flowCon.IndexOf(PrimarySeparator))
                                flowCon = flowCon.Replace(PrimarySeparator, SecondarySeparator);
                        }

                        string flowConDetails = "";
                        if (hasPrimaryDevice)
                        {
                            // The Omega flag and the data type are set on flowConInfo before
                            // GetFlowConDetails, which builds its text for that data type.
                            flowConInfo.SetIsOmegaSite(isOmegaSite);
                            flowConInfo.SetDataTypeID(ds.DataTypeID);
                            flowConInfo.SetDataType(null, db);
                            try
                            {
                                flowConDetails = flowConInfo.GetFlowConDetails(null, db.Connection);
                            }
                            catch (Exception ex)
                            {
                                Utility.Logger.LogError(ex);
                                throw new System.Exception("GetFlowConDetails failed - " + ex.Message);
                            }

                            if (-1 != flowConDetails.IndexOf(PrimarySeparator))
                                flowConDetails = flowConDetails.Replace(PrimarySeparator, SecondarySeparator);
                        }

                        // Captures what the data block needs later: the data set ID, the
                        // conversion flag with its unit, and the data type used for decimal
                        // digits.
                        DataSetIDInfo dsidinfo = new DataSetIDInfo();
                        dsidinfo.dataSetID = ds.DataSetID;
                        dsidinfo.convert = convert;
                        dsidinfo.newDataUnit = dataunit;
                        dsidinfo.dataTypeID = ds.DataTypeID;

                        uds.DataSetIDInfoList.Add(dsidinfo);

                        // Header columns are added in the same unit-then-data-set order used to
                        // build listDataBlocks. That is what keeps each value under its own
                        // header.
                        TelnovexCSVHeader.HeaderColumn hc = new TelnovexCSVHeader.HeaderColumn();
                        hc.SiteName = csvDB.SiteName;
                        hc.ElnonoQuantity = GetElnonoQuantity(null, db.Connection, ds.ElnonoQuantityID);
                        hc.Label = ds.Label;
                        hc.Units = units;
                        hc.Resolution = ds.Resolution;
                        hc.SignificantDigits = ds.SignificantDigits;
                        hc.DeviceName = unitName;
                        hc.SerialNumber = serialNumber;
                        hc.FlowCon = flowCon;
                        hc.FlowConDetails = flowConDetails;
                        hc.DataTypeID = Convert.ToString(ds.DataTypeID);

                        header.m_HeaderColumns.Add(hc);
                    }
                    // Units with no data sets add nothing to listUDS, and so add no data blocks.
                    if (uds.DataSetIDInfoList.Count > 0)
                        listUDS.Add(uds);
                }

                if (0 == listUDS.Count)
                    return false;

                if (m_Cancel)
                    return false;

              
                String filePath = csvDB.Path;
                // The archive's open state is checked only after the header has been built. If it
                // is closed, the method returns false and nothing is written.
                if (!csvDB.IsOpen)
                    return false;

                UpdateUI_DestinationSiteName(filePath);

                // The header is written once, before any data row.
                csvDB.WriteHeader(header.print());

                DateTime dtStart = DateTimeBegin;
                DateTime dtEnd = DateTimeEnd;

                DateTime testDtStart = dtStart;
                DateTime testDtEnd = dtEnd;

                // The range starts inverted so that the first successful GetMinMaxTimes sets both
                // ends. If no data set succeeds, Begin stays at MaxValue and End at MinValue.
                DateTimeBegin = DateTime.MaxValue;
                DateTimeEnd = DateTime.MinValue;

                // find the true min max date/time using the primary processes
                foreach (UnitDataSets uds in listUDS)
                {
                    foreach (DataSetIDInfo dsidinfo in uds.DataSetIDInfoList) 
                    {
                        if (m_Cancel)
                            break;
                       
                        // Each data set starts again from the requested range, because
                        // GetMinMaxTimes overwrites these values through ref.
                        testDtStart = dtStart;
                        testDtEnd = dtEnd;

                        // The export range becomes the union of all data sets' ranges. For
                        // example, spans 01:00–05:00 and 03:00–09:00 give 01:00–09:00.
                        if (GetMinMaxTimes(null, db.Connection, uds.UnitID, dsidinfo.dataSetID, ref testDtStart, ref testDtEnd, DateRange))
                        {
                            if (testDtStart < DateTimeBegin)
                                DateTimeBegin = testDtStart;

                            if (testDtEnd > DateTimeEnd)
                                DateTimeEnd = testDtEnd;
                        }
                    }
                }

                foreach (UnitDataSets uds in listUDS)
                {
                    foreach (DataSetIDInfo dsidinfo in uds.DataSetIDInfoList) 
                    {
                        if (m_Cancel)
                            break;

                        // The per-data-set sample counts in the merged range add up to
                        // nTotalCount. That total sets the progress maximum and the stop point of
                        // the merge loop.
                        long count = GetDataSampleCount(null, db.Connection, uds.UnitID, dsidinfo.dataSetID, DateTimeBegin, DateTimeEnd, DateRange);

                        nTotalCount += count;
                    }
                }
                // nTotalCount is cast to int for the progress event.
                PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(nCount, (int)nTotalCount, DateTimeBegin), 20);

                int dsIDCount = 0;

                foreach (UnitDataSets uds in listUDS)
                {
                    foreach (DataSetIDInfo dsidinfo in uds.DataSetIDInfoList) 
                    {
                        dsIDCount++;
                    }
                }

                List<DataBlock> listDataBlocks = new List<DataBlock>();
                foreach (UnitDataSets uds in listUDS)
                {
                    foreach (DataSetIDInfo dsidinfo in uds.DataSetIDInfoList) 
                    {
                        if (m_Cancel)
                            break;

                        // One block per data set, in header-column order. Its queue holds that
                        // data set's samples, read in time order as the merge below peeks and
                        // dequeues them.
                        DataBlock dataBlock = new DataBlock();
                        dataBlock.UnitID = uds.UnitID;
                        dataBlock.DataSetID = dsidinfo.dataSetID;

                        // needed to get the correct number of decimal digits
                        dataBlock.dataTypeID = dsidinfo.dataTypeID;

                        dataBlock.convert = dsidinfo.convert;
                        dataBlock.newDataUnit = dsidinfo.newDataUnit;

                        listDataBlocks.Add(dataBlock);
                    }
                }
                for (int i = 0; i < listDataBlocks.Count; i++)
                {
                    if (m_Cancel)
                        break;

                    if (0 == listDataBlocks[i].TimeReadingPairQueue.Count)
                    {
                        // The queue is filled through ref, and only when it is still empty.
                        GetDataSamples(null, db.Connection, listDataBlocks[i].UnitID, listDataBlocks[i].DataSetID,
                            ref listDataBlocks[i].TimeReadingPairQueue, DateTimeBegin, DateTimeEnd, DateRange, listDataBlocks[i].dataTypeID, "", "");
                    }
                }

                // In the merge loop, done means a sample was written on this pass. The loop stops
                // after a pass that writes nothing, on cancel, or once nCount reaches nTotalCount.
                bool done = true;
                while (done)
                {
                    done = false;
                    if (m_Cancel)
                        break;

                    // find next sample in time
                    DateTime dtNext = DateTime.MaxValue;
                    // The next row time is the earliest head sample across all non-empty queues.
                    // If every queue is empty, dtNext stays MaxValue and no row is written.
                    foreach (DataBlock block in listDataBlocks)
                    {
                        if (m_Cancel)
                            break;

                        if (block.TimeReadingPairQueue.Count > 0)
                        {
                            if (block.TimeReadingPairQueue.Peek().AcquisitionTime < dtNext)
                            {
                                dtNext = block.TimeReadingPairQueue.Peek().AcquisitionTime;
                            }
                        }
                    }

                    // The row starts with the timestamp, formatted by the parameterless
                    // DateTime.ToString and so by the current culture.
                    string csvRow = dtNext.ToString();

                    for (int i = 0; i < listDataBlocks.Count; i++)
                    {
                        if (m_Cancel)
                            break;

                        // A separator is added for every block, even when that block has no
                        // sample, so cells keep their column. For example, with three blocks and a
                        // comma separator, where only the second has a sample of 5 at time t, the
                        // row is "t,,5,".
                        csvRow += PrimarySeparator;

                        if (listDataBlocks[i].TimeReadingPairQueue.Count > 0)
                        {
                            // Only blocks whose head sample has exactly dtNext are dequeued. The
                            // others keep their head sample for a later row.
                            if (listDataBlocks[i].TimeReadingPairQueue.Peek().AcquisitionTime == dtNext)
                            {
                                done = true;
                                double val = listDataBlocks[i].TimeReadingPairQueue.Dequeue().Reading;
                                if (listDataBlocks[i].convert)
                                {
                                    // Converts a reading into the display unit as
                                    // reading/multiplier − offset. For example, with multiplier
                                    // 1000, offset 0 and a reading of 2500, the value written is
                                    // 2.5.
                                    val = (1 / listDataBlocks[i].newDataUnit.m_dStdUnitMultiplier * val) - listDataBlocks[i].newDataUnit.m_dStdUnitOffset;
                                }
                                // The value is formatted with Convert.ToString, which also uses
                                // the current culture.
                                csvRow += Convert.ToString(val);

                                nCount++;
                            }
                        }
                    }

                    if (done)
                    {
                        csvDB.WriteRow(csvRow);
                    }
                    // Stops once every counted sample has been written. If the queues hold more
                    // samples than were counted, the extra ones are not written.
                    if (nCount >= nTotalCount)
                        done = false;

                    // A progress update is offered on every pass. PostDataPointUpdateOnInterval
                    // receives 20 as its interval argument.
                    PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(nCount, (int)nTotalCount, DateTimeBegin), 20);

                }
                // One more update is sent after the loop, reporting the final count.
                PostDataPointUpdateOnInterval(new UIDataPointUpdateEventArgs(nCount, (int)nTotalCount, DateTimeBegin), 20);

                if (m_Cancel)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
                // Only the message is kept when wrapping, so callers get "ArchiveSiteToCSV - "
                // followed by the original message.
                throw new System.Exception("ArchiveSiteToCSV - " + ex.Message);
            }
        }

        /// <summary>
        /// Needs exactly one site with siteID. It then runs ExportUnitFDV for each unit and appends
        /// the file names reported by each successful unit to FileNameList. The boolean result is
        /// false on every path, so callers have to read FileNameList instead.
        /// </summary>
        public bool ExportSiteFDV(IDatabase db, SiteID siteID, DateTime DateTimeBegin, DateTime DateTimeEnd, DateRangeType DateRange, string FilePath, ref List<string> FileNameList)
        {
            try
            {
                // get SiteDef
                QueryProperties qpSite = new QueryProperties();
                qpSite.Add(LorsaNor.QueryProperty.ID, siteID);
                SiteDef[] siteList = new Site(db.Connection).Read(null, qpSite);
                // Zero sites, or more than one site with the same ID, ends the export before any
                // UI update or file is produced.
                if (siteList.Length != 1)
                    return false;

                PostUIUpdate(new UIDataRangeUpdateEventArgs(Utils.SiteNameFromSiteId(db, siteID), DateTimeBegin, DateTimeEnd, DateRange));

                // get UnitDef
                QueryProperties qpUnits = new QueryProperties();
                qpUnits.Add(LorsaNor.QueryProperty.SITEID, siteID);
                UnitDef[] unitDefs = new Unit(db.Connection).Read(null, qpUnits);
                if (unitDefs.Length == 0)
                    return false;

                foreach (UnitDef ud in unitDefs)
                {
                    if (m_Cancel)
                        break;

                    List<string> fileList = new List<string>();
                    // The site description is passed to each unit's export, and each unit gets its
                    // own file list.
                    if (ExportUnitFDV(db, ud, siteList[0].description, DateTimeBegin, DateTimeEnd, DateRange, FilePath, ref fileList))
                    {
                        foreach (string file in fileList)
                        {
                            FileNameList.Add(file);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError(ex);
                throw new System.Exception("ExportSiteFDV - " + ex.Message);
            }

            // Reached after all units have been processed. A successful export also returns false
            // here.
            return false;
        }

        /// <summary>
        /// Picks the first flow-rate, level and velocity data sets of the unit by quantity ID, and
        /// derives the pipe height text from the flow data set's primary device. It returns true
        /// only when all three data sets were found. A 0 ID means not found.
        /// </summary>
        protected bool GetDataSetsFDV(IDatabase db, UnitDef unitDef, out DataSetID flowRateDataSetID, out DataSetID levelDataSetID, out DataSetID velocityDataSetID, out string pipeHeight)
        {
            DataSetID dataSetID = new DataSetID(0);
            flowRateDataSetID = dataSetID;
            levelDataSetID = dataSetID;
            velocityDataSetID = dataSetID;
            pipeHeight = "";

            // open all units within site
            foreach (DataSetInfo ds in GetDataSetInfo(null, db.Connection, unitDef))
            {
                if (m_Cancel)
                    break;

                // total flow
                if (new ElnonoQuantityID(1).Equals(ds.ElnonoQuantityID) && flowRateDataSetID == 0)
                {
                    flowRateDataSetID = ds.DataSetID;

                    // get the pipe height -- need to convert from what ever it is to MM then calc diameter intervals
                    LorsaNor.CPrimaryDeviceDataEx primaryDeviceData = new LorsaNor.CPrimaryDeviceDataEx();
                    LorsaNor.CPrimaryDevices primaryDevices = new LorsaNor.CPrimaryDevices(db.Connection);
                    // When no primary device is found, the flow data set stays chosen but
                    // pipeHeight stays empty.
                    if (primaryDevices.GetPrimaryDeviceOnSysProcID(null, ds.SysProcID, ref primaryDeviceData, true) == false)
                        continue;

                    double dDiameter = primaryDeviceData.m_dDiameter;

                    String levelTypeString = GetLevelUnitString(primaryDeviceData.m_eUserEqLevelUnits);
                    LorsaNor.DataTypeID levelTypeDataTypeID = new LorsaNor.DataTypeID(LorsaNor.ENUM_DATA_TYPE.LEVEL);
                    // A diameter in any level unit other than millimetres is converted to
                    // millimetres before rounding.
                    if (levelTypeString != "mm")
                    {
                        DataTypeLib.MDataType dataType = new DataTypeLib.MDataType(db.Connection);
                        dataType.bSetConversionType(null, levelTypeDataTypeID, levelTypeString, "mm", "");
                        dDiameter = dataType.dConvert(dDiameter, 0);
                    }

                    // The value is ceiling(d − 0.0005), so values up to 0.0005 above a whole
                    // number round down. For example, 300.2 gives 301 and 300.0 gives 300.
                    var nDiameter = Math.Ceiling((dDiameter * 1000.0 - 0.5) / 1000.0);
                    // A "0" is appended and the text is padded on the left to five characters. For
                    // example, 301 becomes "3010" and then " 3010". A value of 1500 becomes
                    // "15000" and is not padded.
                    pipeHeight =  nDiameter + "0";
                    while (pipeHeight.Length < 5)
                        pipeHeight = " " + pipeHeight;
                }

                // level
                if (new ElnonoQuantityID(2).Equals(ds.ElnonoQuantityID) && levelDataSetID == 0)
                {
                    levelDataSetID = ds.DataSetID;
                }

                // velocity
                if (new ElnonoQuantityID(10).Equals(ds.ElnonoQuantityID) && velocityDataSetID == 0)
                {
                    velocityDataSetID = ds.DataSetID;
                }
            }

            return flowRateDataSetID != 0 && levelDataSetID != 0 && velocityDataSetID != 0;
        }

        /// <summary>
        /// Produces a 10-character yymmddhhmm string. The year gives the last two digits of its
        /// four-digit text, and the month, day, hour and minute are each zero-padded to two digits.
        /// </summary>
        protected String FormatDateFDV(DateTime d)
        {
            // dateStr = yymmddhhmm
            return d.Year.ToString().Substring(2, 2) + d.Month.ToString().PadLeft(2, '0') + d.Day.ToString().PadLeft(2, '0') + d.Hour.ToString().PadLeft(2, '0') + d.Minute.ToString().PadLeft(2, '0');
        }
        /// <summary>
        /// Loads the three FDV sample queues over the given range. Each call passes the data set's
        /// units label and a fixed unit string: "l/s" for flow rate, "mm" for level, and "m/s" for
        /// velocity. Each queue is created before it is filled, so every out parameter is assigned.
        /// </summary>
        protected void GetDataFDV(IDatabase db, UnitID unitID, DataSetID flowRateDataSetID, DataSetID levelDataSetID, DataSetID velocityDataSetID, DateTime DateTimeBegin, DateTime DateTimeEnd, DateRangeType DateRange,
            out Queue<TimeReadingPair> flowRateSamples, out Queue<TimeReadingPair> levelSamples, out Queue<TimeReadingPair> velocitySamples)
        {
            // The labels are read first, because GetDataSamples receives each one together with
            // the target unit string.
            String flowLabel = GetUnitsLabel(null, db.Connection, flowRateDataSetID);
            String levelLabel = GetUnitsLabel(null, db.Connection, levelDataSetID);
            String velocityLabel = GetUnitsLabel(null, db.Connection, velocityDataSetID);

            flowRateSamples = new Queue<TimeReadingPair>();
            GetDataSamples(null, db.Connection, unitID, flowRateDataSetID, ref flowRateSamples, 
                DateTimeBegin, DateTimeEnd, DateRange, new DataTypeID(ENUM_DATA_TYPE.FLOW_RATE), flowLabel, "l/s");

            levelSamples = new Queue<TimeReadingPair>();
            GetDataSamples(null, db.Connection, unitID, levelDataSetID, ref levelSamples, 
                DateTimeBegin, DateTimeEnd, DateRange, new DataTypeID(ENUM_DATA_TYPE.LEVEL), levelLabel, "mm");

            velocitySamples = new Queue<TimeReadingPair>();
            GetDataSamples(null, db.Connection, unitID, velocityDataSetID, ref velocitySamples, 
                DateTimeBegin, DateTimeEnd, DateRange, new DataTypeID(ENUM_DATA_TYPE.VELOCITY), velocityLabel, "m/s");
        }
    }
}
