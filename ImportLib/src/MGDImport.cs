/*
 * Sets up importing for five measurement types: flow rate, level, velocity, temperature and input
 * voltage. The constructor keeps the PD14 offset and calls FindDataTypeID for each of those types
 * on the caller's transaction. FindDevice resolves a device in two steps, first the site by name,
 * then the device within that site. The fields hold per-type counts and data set IDs, with two
 * data set IDs for level.
 */
using LorsaNor;
using ImportLib;
using Utility;
using GalteLin;

namespace ImportLib
{
    public partial class MGDImport : ImportBase
    {
        public MGDImport(IDatabaseTransaction trans, IDatabaseConnection conn, bool overwrite, double PD14Offset, bool getDataSampleID) :
            base(trans, conn, overwrite, getDataSampleID)
        {
            PD14Offset_ = PD14Offset;
            FindDataTypeID(trans, ENUM_DATA_TYPE.FLOW_RATE);
            FindDataTypeID(trans, ENUM_DATA_TYPE.LEVEL);
            FindDataTypeID(trans, ENUM_DATA_TYPE.VELOCITY);
            FindDataTypeID(trans, ENUM_DATA_TYPE.TEMPERATURE);
            FindDataTypeID(trans, ENUM_DATA_TYPE.INPUT_VOLTAGE);
        }
        /// <summary>
        /// Declared with `new`, so a caller holding an ImportBase reference gets the base
        /// FindDevice instead. When the site name does not resolve, it returns UnitID(-1) and skips
        /// the device lookup.
        /// </summary>
        public new UnitID FindDevice(IDatabaseTransaction trans, string siteName, string deviceName)
        {
            UnitID result;
            SiteID siteID = new SiteID();

            UnitOp unitOp = new UnitOp(conn_);
            CModules modules = new CModules(conn_);
            if (modules.GetSiteIDFromSiteName(trans, siteName, ref siteID))
            {
                result = unitOp.GetMGDDeviceUnitIDFromSiteAndName(trans, siteID, deviceName);
            }
            else
            {
                result = new UnitID(-1);
            }
            return result;
        }
        private uint flowRateCount_;
        private uint velocityCount_;
        private uint levelCount_;
        private uint temperatureCount_;
        private uint inputVoltageCount_;
        private DataSetID flowRateDataSetID_;
        private DataSetID velocityDataSetID_;
        private DataSetID levelDataSetID_;
        private DataSetID level2DataSetID_;
        private DataSetID inputVoltageDataSetID_;
        private DataSetID temperatureDataSetID_;
        private double PD14Offset_;
		
    }
}
