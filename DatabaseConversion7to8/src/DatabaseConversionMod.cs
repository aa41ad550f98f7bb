/*
 * Copies event types, units, modules, devices and schedules from the source database into the
 * destination schema, and records old-to-new identifier maps in fields that later steps read.
 * Populate_Units inserts a placeholder Units row for each tblModuleDevice row and then hands the
 * site/unit pairs to Populate_ModulesAndDevices. That method matches each unit to tblModules or
 * tblDevices, loads the site's communication settings, and calls Populate_Modules or
 * Populate_Devices; these insert the real row and repoint the Units row at it. PopulateTables2
 * runs the remaining table steps in a fixed order and logs each failure without stopping the rest.
 * Destination writes use the TransGuard's transaction while source reads pass null; m_Cancel ends
 * loops early without an error, and m_IgnoreProblems decides whether bad data throws or is logged
 * and skipped.
 */
namespace DatabaseConversion7to8
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Reflection;
    using System.Windows.Forms;

    using LorsaNor;
    using Utility;

    public partial class DatabaseConversion
    {

        /// <summary>
        /// Works in three passes. It reads every tblEventTypes row into an EVENT-typed definition,
        /// using the event name as both data label and units label. It then tries to match each
        /// definition to an existing destination data type by label; a match maps the source event
        /// type id to the existing id, and anything unmatched is queued. Finally it creates each
        /// queued definition and maps the source id to the id that Create returns.
        /// </summary>
        private void Populate_EventTypes(TransGuard tg)
        {
            try
            {
                LogTraceMessage("Populate_EventTypes");
                UpdateStatusCtrl("Converting EventTypeIDs");

                // Cleared so that the map only holds pairs produced by this call.
                m_OldNewEventTypeIDPairs.Clear();

                List<DataTypeDef> dataTypeDefs = new List<DataTypeDef>();
                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT * FROM tblEventTypes").ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        // Breaking here only ends the read. The matching loop below still runs
                        // over the rows read so far, and the creation loop then stops at its own
                        // cancel check.
                        if (m_Cancel)
                        {
                            break;
                        }

                        DataTypeDef dataTypeDef = new DataTypeDef();
                        // The source id is kept in id so that it can later serve as the key of the
                        // old-to-new map.
                        dataTypeDef.id = new DataTypeID(Convert.ToInt64(reader["uiwEventTypeID"]));
                        dataTypeDef.elnonoQuantityID_ = new ElnonoQuantityID(28);
                        dataTypeDef.dataLabel = Convert.ToString(reader["sEventType"]);
                        dataTypeDef.unitsLabel = dataTypeDef.dataLabel;
                        dataTypeDef.type_ = DataTypeType.EVENT;

                        dataTypeDefs.Add(dataTypeDef);
                    }
                }

                CLookUps lookUps = new CLookUps(destination_database_);
                List<DataTypeDef> dataTypeDefsToAdd = new List<DataTypeDef>();

                DataTypeDef tempDataTypeDef = new DataTypeDef();

                for (int i = 0; i < dataTypeDefs.Count; i++)
                {
                    tempDataTypeDef = dataTypeDefs[i];

                    // The rename happens before the lookup, so a source "Bottle Samples" type is
                    // matched against, or created under, the destination label "Sample Event".
                    if (tempDataTypeDef.dataLabel == "Bottle Samples")
                    {
                        tempDataTypeDef.dataLabel = "Sample Event";
                    }

                    // On success the ref argument comes back carrying the destination id in
                    // tempDataTypeDef.id, and that id becomes the map value.
                    if (lookUps.FindDataTypeLikeLabel(tg.Trans, ref tempDataTypeDef))
                    {
                        m_OldNewEventTypeIDPairs.Add(dataTypeDefs[i].id, tempDataTypeDef.id);
                        LogTraceMessage("Populate_EventTypes - tblEventTypes.uiwDataTypeID: " + Convert.ToString(dataTypeDefs[i].id));
                        LogTraceMessage("Populate_EventTypes - DataTypes.ID: " + Convert.ToString(tempDataTypeDef.id));
                    }
                    else
                    {
                        // Unmatched definitions still carry their source id, which becomes the map
                        // key once they are created.
                        dataTypeDefsToAdd.Add(tempDataTypeDef);
                    }
                }

                DataType dataType = new DataType(destination_database_);
                for (int i = 0; i < dataTypeDefsToAdd.Count; i++)
                {
                    if (m_Cancel)
                    {
                        break;
                    }

                    tempDataTypeDef = dataTypeDefsToAdd[i];

                    // Create returns the new destination id, and the map key is taken from the
                    // queued entry's source id.
                    DataTypeID dataTypeID = dataType.Create(tg.Trans, ref tempDataTypeDef);
                    m_OldNewEventTypeIDPairs.Add(dataTypeDefsToAdd[i].id, dataTypeID);
                    LogTraceMessage("Populate_EventTypes - tblEventTypes.uiwEventTypeID: " + Convert.ToString(dataTypeDefsToAdd[i].id));
                    LogTraceMessage("Populate_EventTypes - DataTypes.ID: " + Convert.ToString(dataTypeID));
                }
            }
            catch (System.Exception err)
            {
                // Only the message text survives the rewrap, with this method's name put in front
                // of it.
                throw new System.Exception("Populate_EventTypes - " + err.Message);
            }
        }

        /// <summary>
        /// Reads each (site id, module device id) pair from tblModuleDevice and inserts one Units
        /// row per pair with UnitPointer and UnitType set to 0. It records source module device id
        /// to new Units id, then passes the pair list on so that modules and devices can fill in
        /// the real pointer and type.
        /// </summary>
        private void Populate_Units(TransGuard tg)
        {
            try
            {
                LogTraceMessage("Populate_Units");
                UpdateStatusCtrl("Converting ModuleDeviceIDs");

                // Cleared so that lookups in Populate_Modules and Populate_Devices only see units
                // created by this call.
                m_ModuleDeviceIDUnitIDPairs.Clear();

                List<KeyValuePair<SiteID, UnitID>> SiteIDModuleDeviceIDPairList = new List<KeyValuePair<SiteID, UnitID>>();

                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT * FROM tblModuleDevice").ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        if (m_Cancel)
                        {
                            break;
                        }

                        SiteID SiteIDTemp = new SiteID(Convert.ToInt64(reader["uilSiteID"]));
                        UnitID unitIDTemp = new UnitID(Convert.ToInt64(reader["uilModuleDeviceID"]));

                        KeyValuePair<SiteID, UnitID> SiteIDModuleDeviceIDPair = new KeyValuePair<SiteID, UnitID>(SiteIDTemp, unitIDTemp);

                        SiteIDModuleDeviceIDPairList.Add(SiteIDModuleDeviceIDPair);
                    }
                }

                for (int i = 0; i < SiteIDModuleDeviceIDPairList.Count; i++)
                {
                    // The destination unit cache is invalidated on every iteration, because each
                    // iteration adds a Units row.
                    destination_database_.Cache.Invalidate_Units();

                    if (m_Cancel)
                    {
                        break;
                    }

                    // The %ID% and %% markers are left for the identity command to fill, and
                    // Execute returns the new row's identity. Pointer and type start at 0 and are
                    // rewritten by Populate_Modules or Populate_Devices; they stay 0 if neither of
                    // those finds a row.
                    IIdentityCommand cmd = destination_database_.CreateIdentityCommand("INSERT INTO Units (%ID%, UnitPointer, UnitType, SiteID) VALUES (%%, " + 0.ToString() + ", " + 0.ToString() + ", " + SiteIDModuleDeviceIDPairList[i].Key.ToString() + ")");
                    UnitID unitID = new UnitID(Convert.ToInt32(cmd.Execute(tg.Trans)));
                    // Key is the source uilModuleDeviceID held as a UnitID; value is the new
                    // Units.ID. Both Populate_Modules and Populate_Devices translate through this
                    // map.
                    m_ModuleDeviceIDUnitIDPairs.Add(SiteIDModuleDeviceIDPairList[i].Value, unitID);
                    LogTraceMessage("Populate_Units - tblModuleDevice.uilModuleDeviceID: " + Convert.ToString(SiteIDModuleDeviceIDPairList[i].Value));
                    LogTraceMessage("Populate_Units - Units.ID: " + Convert.ToString(unitID));
                }

                // Runs inside this try, so its failures also come back with this method's prefix.
                Populate_ModulesAndDevices(tg, SiteIDModuleDeviceIDPairList);
            }
            catch (System.Exception err)
            {
                Logger.LogDebug(err);
                // Prefixes stack through the nested calls. A missing unit during module conversion
                // reaches the caller as "Populate_Units - Populate_ModulesAndDevices -
                // Populate_Modules - UnitID not found".
                throw new System.Exception("Populate_Units - " + err.Message);
            }
        }

        /// <summary>
        /// Builds unit definitions from tblModules and then tblDevices, and checks that no
        /// uilModuleDeviceID appears twice across the two tables. For each source id that got a
        /// Units row, it finds the first definition with that id, looks up its site in the pair
        /// list, reads that site's modem, phone and port settings from tblSites, and dispatches by
        /// unit type. The source id, not the new Units id, is what gets passed on.
        /// </summary>
        private void Populate_ModulesAndDevices(TransGuard tg, List<KeyValuePair<SiteID, UnitID>> SiteIDModuleDeviceIDPairList)
        {
            try
            {
                LogTraceMessage("Populate_ModulesAndDevices");
                UpdateStatusCtrl("Populating Modules and Devices Tables");

                // Both maps are filled one entry at a time by Populate_Modules and
                // Populate_Devices, so they are reset here before any dispatch happens.
                m_OldNewModuleIDPairs.Clear();
                m_OldNewDeviceIDPairs.Clear();

                List<UnitDef> unitDefs = new List<UnitDef>();

                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT * FROM tblModules").ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        if (m_Cancel)
                        {
                            break;
                        }

                        UnitID unitID = new UnitID(Convert.ToInt64(reader["uilModuleDeviceID"]));
                        ModuleID moduleID = new ModuleID(Convert.ToInt64(reader["uilModuleID"]));
                        // Site 0 is a placeholder; the real site is looked up further down from
                        // the pair list. Module and device definitions are told apart later only
                        // by unitPointer.UnitType.
                        UnitDef unitDef = new UnitDef(unitID, moduleID, new SiteID(0));
                        unitDefs.Add(unitDef);
                    }
                }

                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT * FROM tblDevices").ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        if (m_Cancel)
                        {
                            break;
                        }

                        UnitID unitID = new UnitID(Convert.ToInt64(reader["uilModuleDeviceID"]));
                        DeviceID deviceID = new DeviceID(Convert.ToInt64(reader["uilDeviceID"]));
                        UnitDef unitDef = new UnitDef(unitID, deviceID, new SiteID(0));
                        unitDefs.Add(unitDef);
                    }
                }

                // Modules are added to unitDefs before devices. When m_IgnoreProblems lets a
                // duplicate through, the later search stops at its first match, so a module wins
                // over a device that has the same id.
                List<UnitID> unitIDList = new List<UnitID>();
                foreach (UnitDef unitDef in unitDefs)
                {
                    if (m_Cancel)
                    {
                        break;
                    }

                    if (unitIDList.Contains(unitDef.id))
                    {
                        LogErrorMessage("Populate_ModulesAndDevices - Duplicate uilModuleDeviceIDs found");
                        if (!m_IgnoreProblems)
                        {
                            throw new Exception("Duplicate uilModuleDeviceIDs found");
                        }
                    }
                    else
                    {
                        unitIDList.Add(unitDef.id);
                    }
                }

                // Only ids that received a Units row are visited. A tblModules or tblDevices row
                // with no tblModuleDevice row is never converted and never reported.
                foreach (UnitID unitID in m_ModuleDeviceIDUnitIDPairs.Keys)
                {
                    if (m_Cancel)
                    {
                        break;
                    }

                    // The flag is inverted: true means "not yet handled". It goes false when the
                    // site is found, back to true while site data is read, and false again after
                    // dispatch. For example, for an id present in tblModules and in the pair list
                    // it ends false, so no error is raised after the loop.
                    bool found = true;

                    foreach (UnitDef unitDef in unitDefs)
                    {
                        if (m_Cancel)
                        {
                            break;
                        }

                        if (unitDef.id == unitID)
                        {
                            // Perform a lookup by unitID to retrieve the siteID.
                            SiteID siteID = new SiteID(0);
                            // This is a linear scan of the pair list. The first pair whose unit
                            // matches supplies the site id.
                            foreach (KeyValuePair<SiteID, UnitID> SiteIDModuleDeviceIDPair in SiteIDModuleDeviceIDPairList)
                            {
                                if (m_Cancel)
                                {
                                    break;
                                }

                                if (SiteIDModuleDeviceIDPair.Value == unitID)
                                {
                                    siteID = SiteIDModuleDeviceIDPair.Key;
                                    found = false;
                                    break;
                                }
                            }

                            // Cancel during the site scan leaves the definition loop here; the
                            // outer loop then stops at its own cancel check.
                            if (m_Cancel)
                            {
                                break;
                            }

                            if (found)
                            {
                                LogErrorMessage("Populate_ModulesAndDevices - SiteID not found");
                                if (!m_IgnoreProblems)
                                {
                                    throw new Exception("SiteID not found");
                                }
                            }
                            else
                            {
                                found = true;

                                COmegaSiteDataEx SiteData = new COmegaSiteDataEx();

                                // Retrieve the site data for the given site.
                                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT * FROM tblSites WHERE uilSiteID = " + siteID.ToString()).ExecuteReader(null))
                                {
                                    // With m_IgnoreProblems set, continue moves on to the next
                                    // definition with the flag still true. Unless a later
                                    // definition with the same id succeeds, the check after the
                                    // loop therefore also logs this id as not found.
                                    if (!reader.Read())
                                    {
                                        LogErrorMessage("Populate_ModulesAndDevices - Site " + siteID.ToString() + " not found");
                                        if (!m_IgnoreProblems)
                                        {
                                            throw new Exception("Site " + siteID.ToString() + " not found");
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                    }

                                    SiteData.m_strModemName = Convert.ToString(reader["sModemName"]);
                                    SiteData.m_strPhoneNumber = Convert.ToString(reader["sPhoneNumber"]);
                                    // The stored number is cast straight to the enum without a
                                    // range check.
                                    SiteData.m_eCommPortType = (ENUM_COMM_PORT_TYPE_EX)Convert.ToInt16(reader["eCommPortType"]);
                                    SiteData.m_nCommPort = Convert.ToInt32(reader["uilSiteCommPort"]);
                                    SiteData.m_nBaudRate = Convert.ToInt32(reader["uilBaudRate"]);
                                }

                                // MODULE goes to Populate_Modules and any other unit type goes to
                                // Populate_Devices; both receive the source module device id.
                                if (unitDef.unitPointer.UnitType == UNIT_TYPE.MODULE)
                                {
                                    Populate_Modules(tg, SiteData, unitID);
                                }
                                else
                                {
                                    Populate_Devices(tg, SiteData, unitID);
                                }

                                // Marks the id as handled, and the break keeps any duplicate
                                // definitions from being dispatched again.
                                found = false;
                                break;
                            }
                        }

                    }

                    // Still true here when no definition had this id, when the site was missing
                    // from the pair list, or when the tblSites row was skipped.
                    if (found)
                    {
                        LogErrorMessage("uilModuleDeviceID " + Convert.ToString(unitID) + " not found in tblModules or tblDevices");
                        if (!m_IgnoreProblems)
                        {
                            throw new Exception("uilModuleDeviceID not found in tblModules or tblDevices");
                        }
                    }
                }
            }
            catch (System.Exception err)
            {
                Logger.LogDebug(err);
                throw new System.Exception("Populate_ModulesAndDevices - " + err.Message);
            }
        }

        /// <summary>
        /// Loads the tblModules row for one source module device id and adds the site's
        /// communication settings. It translates the unit id through the Units map and inserts a
        /// Modules row to get the new id, recording old module id to new. The full definition is
        /// then written with Module.Update, and the Units row is pointed at the module with type
        /// MODULE.
        /// </summary>
        private void Populate_Modules(TransGuard tg, COmegaSiteDataEx SiteData, UnitID ModuleDeviceID)
        {
            try
            {
                LogTraceMessage("Populate_Modules - ModuleDeviceID: " + Convert.ToString(ModuleDeviceID));

                ModuleDef moduleDef = new ModuleDef();

                // The explicit column list fixes the ordinals used below: 11, 12 and 13 are
                // memoLIFile, memoIRFile and memoFWSFile. Reordering this list would read the
                // wrong columns.
                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT uilModuleID,uilModuleDeviceID,uiwDomain,uiwSubnet,uiwNode, sNeuronID,sModuleName,sModelName,sModelNumber,sSoftwareVersion, sHardwareVersion,memoLIFile,memoIRFile,memoFWSFile,bIsPresent FROM tblModules WHERE uilModuleDeviceID = " + ModuleDeviceID.ToString()).ExecuteReader(null))
                {
                    // When no row exists, the method returns without inserting anything or raising
                    // an error, and the Units row keeps pointer and type 0.
                    if (!reader.Read())
                    {
                        return;
                    }

                    moduleDef.m_nModuleID = new ModuleID(Convert.ToInt64(reader["uilModuleID"]));
                    moduleDef.m_strModuleName = Convert.ToString(reader["sModuleName"]);
                    moduleDef.m_strModelName = Convert.ToString(reader["sModelName"]);
                    moduleDef.m_strModelNumber = Convert.ToString(reader["sModelNumber"]);
                    moduleDef.m_strNeuronID = Convert.ToString(reader["sNeuronID"]);
                    moduleDef.m_strSoftwareVersion = Convert.ToString(reader["sSoftwareVersion"]);
                    moduleDef.m_strHardwareVersion = Convert.ToString(reader["sHardwareVersion"]);
                    moduleDef.m_UnitID = ModuleDeviceID;
                    // Values outside the Int16 range make Convert.ToInt16 throw, which fails this
                    // module.
                    moduleDef.m_sDomain = Convert.ToInt16(reader["uiwDomain"]);
                    moduleDef.m_sSubnet = Convert.ToInt16(reader["uiwSubnet"]);
                    moduleDef.m_sNode = Convert.ToInt16(reader["uiwNode"]);
                    moduleDef.m_bIsPresent = Convert.ToBoolean(reader["bIsPresent"]);

                    if (!reader.IsDBNull(11))
                    {
                        // GetBytes with a null buffer returns the field's total length, which
                        // sizes the array; the second call then copies the bytes. A NULL column
                        // leaves that file field unset.
                        byte[] buff = new byte[reader.GetBytes(11, 0, null, 0, Int32.MaxValue)];
                        reader.GetBytes(11, 0, buff, 0, buff.Length);
                        moduleDef.liFile = buff;
                    }

                    if (!reader.IsDBNull(12))
                    {
                        byte[] buff = new byte[reader.GetBytes(12, 0, null, 0, Int32.MaxValue)];
                        reader.GetBytes(12, 0, buff, 0, buff.Length);
                        moduleDef.irFile = buff;
                    }

                    if (!reader.IsDBNull(13))
                    {
                        byte[] buff = new byte[reader.GetBytes(13, 0, null, 0, Int32.MaxValue)];
                        reader.GetBytes(13, 0, buff, 0, buff.Length);
                        moduleDef.fwsFile = buff;
                    }

                    // The module takes the communication settings of the site its unit belongs to.
                    moduleDef.m_strModemName = SiteData.m_strModemName;
                    moduleDef.m_strPhoneNumber = SiteData.m_strPhoneNumber;
                    moduleDef.m_eCommPortType = SiteData.m_eCommPortType;
                    moduleDef.m_nCommPort = SiteData.m_nCommPort;
                    moduleDef.m_nBaudRate = SiteData.m_nBaudRate;
                }

                LogTraceMessage("Populate_Modules - ModuleName: " + moduleDef.m_strModuleName);
                UpdateModuleNameCtrl(moduleDef.m_strModuleName);

                // Lookup the unitID in the table of module-device id to unit id pairs.
                if (m_ModuleDeviceIDUnitIDPairs.ContainsKey(moduleDef.m_UnitID))
                {
                    // From here on m_UnitID holds the destination Units.ID instead of the source
                    // module device id.
                    moduleDef.m_UnitID = m_ModuleDeviceIDUnitIDPairs[moduleDef.m_UnitID];
                }
                else
                {
                    LogErrorMessage("Populate_Modules - UnitID not found");
                    if (!m_IgnoreProblems)
                    {
                        throw new Exception("UnitID not found");
                    }
                    else
                    {
                        // The return comes before the insert, so no Modules row is created and the
                        // Units row stays at pointer and type 0.
                        return;
                    }
                }

                // Insert the module row and retrieve its identity value.
                IIdentityCommand cmd = destination_database_.CreateIdentityCommand("INSERT INTO Modules (%ID%, UnitID) VALUES (%%, " + moduleDef.m_UnitID.ToString() + ")");
                // The source module id read above is the map key. m_nModuleID is then replaced so
                // that Update writes against the new row.
                ModuleID moduleIDTemp = new ModuleID(Convert.ToInt64(cmd.Execute(tg.Trans)));
                m_OldNewModuleIDPairs.Add(moduleDef.m_nModuleID, moduleIDTemp);
                moduleDef.m_nModuleID = moduleIDTemp;

                LorsaNor.Module module = new LorsaNor.Module(destination_database_);
                // The insert only set UnitID; Update is passed the complete definition carrying
                // the new id.
                module.Update(tg.Trans, moduleDef);

                LogTraceMessage("Populate_Modules - Modules.UnitID: " + Convert.ToString(moduleDef.m_UnitID));
                LogTraceMessage("Populate_Modules - Modules.ID: " + Convert.ToString(moduleIDTemp));

                // The unit cache is invalidated before the Units row is changed underneath it.
                destination_database_.Cache.Invalidate_Units();
                // Update the referencing units table row to use the proper type and module identifier.
                destination_database_.CreateSQLCommand("UPDATE Units SET UnitPointer = " + moduleIDTemp.ToString() + ", UnitType = " + ((int)(UNIT_TYPE.MODULE)).ToString() + " WHERE ID = " + moduleDef.m_UnitID.ToString()).ExecuteNonQuery(tg.Trans);
            }
            catch (System.Exception err)
            {
                Logger.LogDebug(err);
                throw new System.Exception("Populate_Modules - " + err.Message);
            }
        }

        /// <summary>
        /// Follows the same steps as Populate_Modules for one tblDevices row. Battery percentage
        /// and power voltage are set to 0, the device time is set to the conversion time, and the
        /// battery type is fixed. It inserts a Devices row with unit, serial and model, records old
        /// device id to new, writes the rest through Device.Update, and repoints the Units row with
        /// type DEVICE.
        /// </summary>
        private void Populate_Devices(TransGuard tg, COmegaSiteDataEx SiteData, UnitID ModuleDeviceID)
        {
            try
            {
                LogTraceMessage("Populate_Devices - ModuleDeviceID: " + Convert.ToString(ModuleDeviceID));

                DeviceDef deviceDef = new DeviceDef();

                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT * FROM tblDevices WHERE uilModuleDeviceID = " + ModuleDeviceID.ToString()).ExecuteReader(null))
                {
                    // When no row exists, the method returns without an error and the Units row
                    // stays at pointer and type 0.
                    if (!reader.Read())
                    {
                        return;
                    }

                    deviceDef.m_nDeviceID = new DeviceID(Convert.ToInt64(reader["uilDeviceID"]));
                    deviceDef.m_strModelNumber = Convert.ToString(reader["sModelNumber"]);
                    deviceDef.m_strSerialNumber = Convert.ToString(reader["sSerialNumber"]);
                    deviceDef.m_UnitID = ModuleDeviceID;
                    deviceDef.m_nTotalMemory = Convert.ToInt32(reader["uilTotalMemory"]);
                    deviceDef.m_nAvailableMemory = Convert.ToInt32(reader["uilAvailableMemory"]);
                    deviceDef.m_nDevicePassword = Convert.ToInt32(reader["uilPassword"]);
                    deviceDef.m_sMajorSoftwareRev = Convert.ToInt16(reader["uibMajorSoftwareRevision"]);
                    deviceDef.m_sMinorSoftwareRev = Convert.ToInt16(reader["uibMinorSoftwareRevision"]);
                    deviceDef.m_sMicroSoftwareRev = Convert.ToInt16(reader["uiwMicroSoftwareRevision"]);
                    // These values are not read from the source; they are filled with constants,
                    // and the device time is the local clock at the moment of conversion.
                    deviceDef.m_sBatteryPercentage = 0;
                    deviceDef.m_sNumberOfPartitions = Convert.ToInt16(reader["uibNumberOfPartitions"]);
                    deviceDef.m_sMaxNumPartitions = Convert.ToInt16(reader["uibMaxNumPartitions"]);
                    deviceDef.m_dPowerVoltage = 0;
                    deviceDef.m_oledtDeviceTime = DateTime.Now;
                    deviceDef.m_eProbeType = (ENUM_PROBE_TYPE_EX)Convert.ToInt16(reader["eProbeType"]);
                    deviceDef.m_eBatteryType = ENUM_BATTYPE_EX.BATTYPE_ALKALINE; // Assume 9V Alkaline
                    deviceDef.m_eDeviceStatus = (ENUM_DEVSTAT_EX)Convert.ToInt16(reader["eDeviceStatus"]);
                    deviceDef.m_strModemName = SiteData.m_strModemName;
                    deviceDef.m_strPhoneNumber = SiteData.m_strPhoneNumber;
                    deviceDef.m_eCommPortType = SiteData.m_eCommPortType;
                    deviceDef.m_nCommPort = SiteData.m_nCommPort;
                    deviceDef.m_nBaudRate = SiteData.m_nBaudRate;
                }

                LogTraceMessage("Populate_Devices - DeviceID: " + Convert.ToString(deviceDef.m_nDeviceID));
                UpdateModuleNameCtrl(Convert.ToString(deviceDef.m_nDeviceID));

                // Lookup the unitID in the table of module-device id to unit id pairs.
                if (m_ModuleDeviceIDUnitIDPairs.ContainsKey(deviceDef.m_UnitID))
                {
                    deviceDef.m_UnitID = m_ModuleDeviceIDUnitIDPairs[deviceDef.m_UnitID];
                }
                else
                {
                    LogErrorMessage("Populate_Devices - UnitID not found");
                    if (!m_IgnoreProblems)
                    {
                        throw new Exception("UnitID not found");
                    }
                    else
                    {
                        return;
                    }
                }

                // Insert the device row and retrieve its identity value.
                IIdentityCommand cmd = destination_database_.CreateIdentityCommand("INSERT INTO Devices (%ID%, UnitID, SerialNumber, ModelNumber) VALUES (%%, " + deviceDef.m_UnitID.ToString() + ", '" + (deviceDef.m_strSerialNumber ?? string.Empty).Replace("'", "''") + "', '" + (deviceDef.m_strModelNumber ?? string.Empty).Replace("'", "''") + "')");
                // The insert above turns a null serial or model into an empty string and doubles
                // single quotes, so AB'12 is sent as 'AB''12'. Execute returns the new Devices
                // identity.
                DeviceID deviceIDTemp = new DeviceID(Convert.ToInt64(cmd.Execute(tg.Trans)));
                // Populate_Devices is the only code here that fills this map, and PopulateTables2
                // reads it to decide whether device nodes are added.
                m_OldNewDeviceIDPairs.Add(deviceDef.m_nDeviceID, deviceIDTemp);
                deviceDef.m_nDeviceID = deviceIDTemp;

                Device device = new Device(destination_database_);
                device.Update(tg.Trans, deviceDef);

                LogTraceMessage("Populate_Devices - Devices.UnitID: " + Convert.ToString(deviceDef.m_UnitID));
                LogTraceMessage("Populate_Devices - Devices.ID: " + Convert.ToString(deviceIDTemp));

                // The unit cache is invalidated before the Units row is repointed at the device.
                destination_database_.Cache.Invalidate_Units();
                // Update the referencing units table row to use the proper type and device identifier.
                destination_database_.CreateSQLCommand("UPDATE Units SET UnitPointer = " + deviceIDTemp.ToString() + ", UnitType = " + ((int)(UNIT_TYPE.DEVICE)).ToString() + " WHERE ID = " + deviceDef.m_UnitID.ToString()).ExecuteNonQuery(tg.Trans);
            }
            catch (System.Exception err)
            {
                throw new System.Exception("Populate_Devices - " + err.Message);
            }
        }

        /// <summary>
        /// Runs the remaining conversion steps in a fixed order, each in its own try, so a failing
        /// step is logged and the next one still runs. Every step shares the same transaction, and
        /// a step that fails partway keeps whatever rows it wrote before the exception. The outer
        /// try only sees exceptions that escape the inner handlers.
        /// </summary>
        private void PopulateTables2(TransGuard tg)
        {
            try
            {
                LogTraceMessage("PopulateTables2");

                try
                {
                    Populate_tblSchedules(tg);
                }
                catch (System.Exception err)
                {
                    // Failures are written through the trace log and are not rethrown, so the
                    // conversion carries on.
                    LogTraceMessage("Populate_tblSchedules failed - " + err.Message);
                }

                try
                {
                    Populate_tblScheduledItems(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblScheduledItems failed - " + err.Message);
                }

                try
                {
                    Populate_tblLog(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblLog failed - " + err.Message);
                }

                try
                {
                    Populate_tblPacketInfo(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblPacketInfo failed - " + err.Message);
                }

                try
                {
                    Populate_tblDescriptions(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblDescriptions failed - " + err.Message);
                }

                try
                {
                    Populate_tblPartitions(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblPartitions failed - " + err.Message);
                }

                try
                {
                    Populate_tblPrimaryDevices(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblPrimaryDevices failed - " + err.Message);
                }

                try
                {
                    Populate_tblDataPointsSets(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblDataPointsSets failed - " + err.Message);
                }

                try
                {
                    Populate_tblDataPoints(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblDataPoints failed - " + err.Message);
                }

                try
                {
                    Populate_tblAlarmGeneration(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblAlarmGeneration failed - " + err.Message);
                }

                try
                {
                    Populate_tblAlarmNotification(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblAlarmNotification failed - " + err.Message);
                }

                try
                {
                    Populate_Graphs(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_Graphs failed - " + err.Message);
                }

                try
                {
                    Populate_Nodes(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_Nodes failed - " + err.Message);
                }

                try
                {
                    // Device nodes are only added when at least one device was converted by
                    // Populate_Devices.
                    if (m_OldNewDeviceIDPairs.Count > 0)
                    {
                        // Add device configuration nodes to explorer nodes table.
                        AddDevicesToNodesTable(tg);
                    }
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("AddDevicesToNodesTable failed - " + err.Message);
                }

                try
                {
                    // Correct the graph pointer of the graph nodes after they have been populated.
                    CorrectNodeTableGraphPointer(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("CorrectNodeTableGraphPointer failed - " + err.Message);
                }

                try
                {
                    AddSampleEventDataSetNodes(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("AddSampleEventDataSetNodes failed - " + err.Message);
                }

                try
                {
                    Populate_tblAuthorization(tg);
                }
                catch (System.Exception err)
                {
                    LogTraceMessage("Populate_tblAuthorization failed - " + err.Message);
                }
            }
            catch (System.Exception err)
            {
                // Reached only if something outside the per-step handlers throws, such as the
                // first trace call.
                throw new System.Exception("PopulateTables2 - " + err.Message);
            }
        }

        /// <summary>
        /// Returns early when the source has no tblSchedules table. Otherwise it reads every
        /// schedule id first, then loads each full schedule time from the source and creates a copy
        /// in the destination, mapping old schedule time id to new. A cancel during the read still
        /// converts the ids read so far, unless the copy loop's own check stops it.
        /// </summary>
        private void Populate_tblSchedules(TransGuard tg)
        {
            try
            {

                LogTraceMessage("Populate_tblSchedules");
                UpdateStatusCtrl("Populating tblSchedules");

                if (!IsSourceDbTableName("tblSchedules"))
                {
                    return;
                }

                // Cleared only after the table check, so a source without tblSchedules leaves the
                // map from any earlier run untouched.
                m_OldNewScheduledTimeIDPairs.Clear();


                // Read the schedule time ids from the source.
                List<ScheduleTimeID> ScheduleTimeIDList = new List<ScheduleTimeID>();
                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT * FROM tblSchedules").ExecuteReader(null))
                {
                    while (reader.Read())
                    {    
                        if (m_Cancel)
                        {
                            break;
                        }

                        ScheduleTimeIDList.Add(new ScheduleTimeID(Convert.ToInt64(reader["uilScheduleID"])));
                    }
                }

                // Create a schedule time for each entry in tblSchedules.
                int i = 1;
                // These two objects are reused across iterations; only the id is set before each
                // load, and the new id comes back through the ref argument.
                ScheduleTimeID scheduleTimeIDnew = new ScheduleTimeID(0);
                CScheduleTimeEx scheduleTimeOld = new CScheduleTimeEx();
                CSchedules sourceSchedule = new CSchedules(source_database_);
                CSchedules destinationSchedule = new CSchedules(destination_database_);
                foreach (ScheduleTimeID scheduleTimeIDold in ScheduleTimeIDList)
                {
                    if (m_Cancel)
                    {
                        break;
                    }

                    // Shows progress such as "Populating tblSchedules - 3/10"; the post-increment
                    // means the counter starts at 1.
                    UpdateStatusCtrl("Populating tblSchedules - " + Convert.ToString(i++) + "/" + Convert.ToString(ScheduleTimeIDList.Count));

                    scheduleTimeOld.m_nScheduleTimeID = scheduleTimeIDold;
                    // The source read passes a null transaction, while the destination create uses
                    // tg.Trans, matching the other reads and writes.
                    sourceSchedule.GetScheduleTime(null, ref scheduleTimeOld);

                    destinationSchedule.CreateScheduleTimeEx(tg.Trans, scheduleTimeOld, ref scheduleTimeIDnew);

                    // The key is the source uilScheduleID and the value is whatever id the create
                    // call returned.
                    m_OldNewScheduledTimeIDPairs.Add(scheduleTimeIDold, scheduleTimeIDnew);
                }
            }
            catch (System.Exception err)
            {
                throw new System.Exception("Populate_tblSchedules - " + err.Message);
            }
        }

        /// <summary>
        /// Mirrors Populate_tblSchedules for scheduled tasks. It skips a source without
        /// tblScheduledItems, reads every item id, copies each task from the source into the
        /// destination, and maps old task id to new.
        /// </summary>
        private void Populate_tblScheduledItems(TransGuard tg)
        {
            try
            {

                LogTraceMessage("Populate_tblScheduledItems");
                UpdateStatusCtrl("Populating tblScheduledItems");

                if (!IsSourceDbTableName("tblScheduledItems"))
                {
                    return;
                }

                // As in Populate_tblSchedules, the clear happens only after the table check.
                m_OldNewScheduledTaskIDPairs.Clear();


                // Read the scheduled item ids from the source.
                List<ScheduleTaskID> ScheduleTaskIDList = new List<ScheduleTaskID>();
                using (IDataReader reader = source_database_.CreateSQLCommand("SELECT * FROM tblScheduledItems").ExecuteReader(null))
                {
                    while (reader.Read())
                    {
                        if (m_Cancel)
                        {
                            break;
                        }

                        ScheduleTaskIDList.Add(new ScheduleTaskID(Convert.ToInt64(reader["uilScheduledItemID"])));
                    }
                }

                // create a schedules for each entry in tblScheduledItems
                int i = 1;
                // These two objects are reused across iterations; only the task id is set before
                // each load, and the new id comes back through the ref argument.
                ScheduleTaskID scheduleTaskIDnew = new ScheduleTaskID(0);
                CScheduleTaskEx scheduleTaskOld = new CScheduleTaskEx();
                CSchedules sourceSchedule = new CSchedules(source_database_);
                CSchedules destinationSchedule = new CSchedules(destination_database_);
                foreach (ScheduleTaskID scheduleTaskIDold in ScheduleTaskIDList)
                {
                    if (m_Cancel)
                    {
                        break;
                    }

                    // Progress reads "Populating tblScheduledItems - n/total", with n starting at
                    // 1.
                    UpdateStatusCtrl("Populating tblScheduledItems - " + Convert.ToString(i++) + "/" + Convert.ToString(ScheduleTaskIDList.Count));

                    scheduleTaskOld.m_nScheduleTaskID = scheduleTaskIDold;
                    // The source task is loaded with a null transaction and then created in the
                    // destination under tg.Trans.
                    sourceSchedule.GetScheduleTask(null, ref scheduleTaskOld);

                    destinationSchedule.CreateScheduleTaskEx(tg.Trans, scheduleTaskOld, ref scheduleTaskIDnew);

                    // The key is the source uilScheduledItemID and the value is the id the create
                    // call returned.
                    m_OldNewScheduledTaskIDPairs.Add(scheduleTaskIDold, scheduleTaskIDnew);
                }
            }
            catch (System.Exception err)
            {
                throw new System.Exception("Populate_tblScheduledItems - " + err.Message);
            }
        }
    }
}
