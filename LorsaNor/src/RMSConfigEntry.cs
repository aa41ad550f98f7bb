/*
 * Stores the entries of an RMS configuration, each pointing at a site, unit, data set and data
 * type by ID. Read first loads the matching rows, filtered by ID or RMSConfigID. After the reader
 * closes, it looks up display names for each entry through the connection's cache. A failed lookup
 * is logged and leaves that name unset, so one bad reference doesn't stop the rest of the result.
 */
using System.Collections.Generic;
using System.Data;
using Utility;
using System;

namespace LorsaNor
{
    public class RMSConfigEntry : CRUDBase
    {
        public RMSConfigEntry(IDatabaseConnection conn) : base(conn, "RMSConfigEntry") { }

        public long Create(IDatabaseTransaction trans, long rmsConfigID, SiteID siteID, UnitID unitID, DataSetID dataSetID, DataTypeID dataTypeID)
        {
            // The ID wrappers are concatenated as text, so their ToString output must be the plain
            // number the columns hold.
            return conn.CreateIdentityCommand("INSERT INTO RMSConfigEntry (%ID%, RMSConfigID, SiteID, UnitID, DataSetID, DataTypeID) VALUES (%%, " + rmsConfigID + ", " + siteID + ", " + unitID + ", " + dataSetID + ", " + dataTypeID + ")").Execute(trans);
        }

        protected override QueryAttr[] Attrs
        {
            get
            {
                return new QueryAttr[]{
                        new QueryAttr(QueryProperty.ID, "ID", " = %"),
                        new QueryAttr(QueryProperty.RMSCONFIGID, "RMSConfigID", " = %")
                    };
            }
        }

        public RMSConfigEntryDef[] Read(IDatabaseTransaction trans, QueryProperties qp)
        {
            Dictionary<string, string> fieldToParam = new Dictionary<string, string>();
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT * FROM RMSConfigEntry " + GetWhere(qp, ref fieldToParam) + " ORDER BY ID");
            AddParameters(cmd, fieldToParam);
            List<RMSConfigEntryDef> configEntryDefs = new List<RMSConfigEntryDef>();
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    RMSConfigEntryDef config = new RMSConfigEntryDef();
                    config.id = Convert.ToInt64(reader["ID"]);
                    config.rmsConfigID = Convert.ToInt64(reader["RMSConfigID"]);
                    config.siteID = new SiteID(Convert.ToInt64(reader["SiteID"]));
                    config.unitID = new UnitID(Convert.ToInt64(reader["UnitID"]));
                    config.dataSetID = new DataSetID(Convert.ToInt64(reader["DataSetID"]));
                    config.dataTypeID = new DataTypeID(Convert.ToInt64(reader["DataTypeID"]));
                    configEntryDefs.Add(config);
                }
            }

            // Names are filled in a second pass, once the reader has been disposed.
            List<RMSConfigEntryDef> toReturn = new List<RMSConfigEntryDef>();
            foreach (RMSConfigEntryDef o in configEntryDefs)
            {
                RMSConfigEntryDef d = o;

                // An ID of zero or less has no lookup and leaves the name unset.
                try { if (o.siteID.IDValue > 0) d.siteName = conn.Cache.GetSiteBySiteID(trans, o.siteID).description; }
                catch (Exception e) { Logger.LogError(e); }

                try
                {
                    // The unit's type picks where its name comes from: model number for a device,
                    // module name for a module, site field for an MGD unit and module name for a
                    // CM device; any other type leaves unitName unset.
                    if (o.unitID > 0)
                    {
                        switch (conn.Cache.GetUnitByUnitID(trans, o.unitID).unitPointer.UnitType)
                        {
                            case UNIT_TYPE.DEVICE:
                                d.unitName = conn.Cache.GetDeviceByUnitID(trans, o.unitID).m_strModelNumber;
                                break;
                            case UNIT_TYPE.MODULE:
                                d.unitName = conn.Cache.GetModuleByUnitID(trans, o.unitID).m_strModuleName;
                                break;
                            case UNIT_TYPE.MGD:
                                d.unitName = conn.Cache.GetMGDDeviceByUnitID(trans, o.unitID).m_szSiteID;
                                break;
                            case UNIT_TYPE.CMDEVICE:
                                d.unitName = conn.Cache.GetCMDeviceByUnitID(trans, o.unitID)._moduleName;
                                break;
                        }
                    }
                }
                catch (Exception e) { Logger.LogError(e); }

                // Each lookup has its own try, so a failure in, say, the data set lookup still
                // lets the data type name be filled.
                try { if (o.dataSetID.IDValue > 0) d.dataSetName = conn.Cache.GetDataSetByDataSetID(trans, o.dataSetID).m_strDataSetName; }
                catch (Exception e) { Logger.LogError(e); }

                try { if (o.dataTypeID.IDValue > 0) d.dataTypeName = conn.Cache.GetDataTypeByDataTypeID(trans, o.dataTypeID).dataLabel; }
                catch (Exception e) { Logger.LogError(e); }

                toReturn.Add(d);
            }
            return toReturn.ToArray();
        }

        public void Update(IDatabaseTransaction trans, RMSConfigEntryDef d)
        {
            // Update rewrites every reference column of the row, including RMSConfigID, so an
            // entry can be moved to another configuration.
            ISQLCommand cmd = conn.CreateSQLCommand("UPDATE RMSConfigEntry SET RMSConfigID = " + d.rmsConfigID + ", SiteID = " + d.siteID + ", UnitID = " + d.unitID + ", DataSetID = " + d.dataSetID + ", DataTypeID = " + d.dataTypeID + " WHERE ID = " + d.id);
            cmd.ExecuteNonQuery(trans);
        }
    }
}
