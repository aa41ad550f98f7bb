/*
 * Looks up a unit's site name, device name, unit type and model number through a database
 * connection's cache, and keeps the result per unit. The connection comes from the caller or, when
 * none is given, is made as a fully populated in-memory SQLite database. getUnitInfo fills its
 * dictionary on a unit's first successful lookup and answers later calls from it.
 */
using LorsaNor;
using System;
using System.Collections.Generic;

////////////////////////////////////////////////////////////
namespace GalteLin
{
    internal class Database
    {
        internal IDatabaseConnection Connection
        {
            get;
            private set;
        }

        /// <summary>
        /// Entries are only ever added here, so a unit's details stay as first read for the life of
        /// this object.
        /// </summary>
        Dictionary<UnitID, UnitInfo> _unitInfo = new Dictionary<UnitID, UnitInfo>();

        internal Database (IDatabaseConnection connection)
        {
            if (connection == null) {
                DatabaseManagement dbm = new DatabaseManagement();
                Connection = dbm.CreateInMemorySQLiteDatabase(Populate.FULL);
            }
            else {
                Connection = connection;
            }
        }

        internal bool getUnitInfo (IDatabaseTransaction trans, UnitID unitID, out UnitInfo unitInfo)
        {
            unitInfo = null;

            if (!_unitInfo.ContainsKey(unitID)) {
                SiteDef siteDef = null;
                string deviceName = "";
                UNIT_TYPE unitType = 0;
                string modelNumber = "";

                try {
                    UnitDef unitDef = Connection.Cache.GetUnitByUnitID(trans, unitID);
                    siteDef = Connection.Cache.GetSiteBySiteID(trans, unitDef.siteID);

                    unitType = unitDef.unitPointer.UnitType;

                    // Each unit type takes its names from a different record; any other type
                    // returns false and is not cached.
                    switch (unitType) {
                        case UNIT_TYPE.CMDEVICE: 
                            deviceName = Connection.Cache.GetCMDeviceByUnitID(trans, unitID)._moduleName;
                            modelNumber = "4300";
                            break;

                        case UNIT_TYPE.DEVICE: 
                            modelNumber = Connection.Cache.GetDeviceByUnitID(trans, unitID).m_strModelNumber;
                            deviceName = modelNumber;
                            break;

                        case UNIT_TYPE.MGD:
                            deviceName = Connection.Cache.GetMGDDeviceByUnitID(trans, unitID).m_szSiteID;
                            modelNumber = "";
                            break;

                        case UNIT_TYPE.MODULE:
                            ModuleDef mod = Connection.Cache.GetModuleByUnitID(trans, unitID);
                            deviceName = mod.m_strModuleName;
                            modelNumber = mod.m_strModelNumber;
                            break;

                        default:
                            return false;
                    }
                }
                catch (Exception) {
                    return false;
                }

                // The site's description is stored as the unit's site name.
                _unitInfo[unitID] = new UnitInfo(siteDef.description, deviceName, unitType, modelNumber);
            }
            unitInfo = _unitInfo[unitID];
            return true;
        }
    }
}
