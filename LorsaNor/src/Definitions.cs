/*
 * Declares the shared data shapes of the LorsaNor namespace and holds no behaviour. The using
 * aliases give integer and floating types domain names, so an ID is only a named Int64 or Int32
 * and the compiler does not keep, say, a SiteID apart from a DeviceID. Plain structs hold
 * system-process addressing, users, sites, web table rows with a serialized details blob, data
 * mappings and counts. The enums supply device, unit, day and data-type codes whose numeric values
 * are fixed by their order or by explicit assignments.
 */
using System;
using OwnerID = System.Int32;
using DataPrecision = System.Int16;
using DataValue = System.Double;
using EventValue = System.UInt32;
using DataTypeMask = System.Int64;
using EventTypeMask = System.Int32;
using AlarmTypeMask = System.Int16;
using AlarmID = System.Int64;
using SystemID = System.Int64;
using SystemTypeID = System.Int64;
using SiteID = System.Int64;
using DeviceID = System.Int64;
using DatapackID = System.Int64;
using DataPackSetID = System.Int64;
using DataPackTypeID = System.Int64;
using DataSetID = System.Int64;
using DataTypeID = System.Int64;
using ElnonoQuantityID = System.Int32;
using GenericQuantityID = System.Int64;
using UnitsOfMeasureID = System.Int64;
using UnitsOfMeasureStringID = System.Int64;
using UnitsOfMeasureMappingID = System.Int64;
using GiuCalibrationID = System.Int64;
using SampleSessionID = System.Int64;
using LocationID = System.Int64;
using LocationTypeID = System.Int64;
using LogData = LorsaNor.CommonData;
using EventData = LorsaNor.CommonData;
using AlarmData = LorsaNor.CommonData;
using BrasaVia;

namespace LorsaNor
{
	public struct CSysProcAddressEx
	{
		public Int32 m_nAddressMode;
		public Int32 m_nDomain;
		public Int32 m_nSubnet;
		public Int32 m_nNode;
		public Int64 m_nSystemProcessID;
		public bool m_bForward;
		public Int32 m_nQueue;
		public Int32 m_nPriority;
	};

	public struct CSysProcInfoEx
	{
		public SysProcID m_nSysProcID;
		public ENUM_SYS_PROC_TYPE_EX m_eSysProcType;
		public Int16 m_sOmegaSPID;
	};

	/// <summary>
	/// The count is a separate field, and nothing here ties m_nCount to m_cSysProcInfo.Length.
	/// Copying this struct copies only the array reference, so both copies share and modify the
	/// same elements.
	/// </summary>
	public struct CSysProcInfoArray
	{
		public Int32 m_nCount;
		public CSysProcInfoEx[] m_cSysProcInfo;
	};

	public struct CUserDataEx
	{
		public String m_strUserName;
		public String m_strPassword;
		public String m_strInitials;
		public String m_strName;
		public String m_strEmail;
		public String m_strSMSText;
		public ENUM_LANGUAGE_EX m_eLanguage;
		public Utility.ENUM_ROLE_EX m_eRole;
	}

	/// <summary>
	/// Same pattern as CSysProcInfoArray: m_nCount is not checked against the array length, and
	/// copies of the struct share one CUserDataEx array.
	/// </summary>
	public struct CUserDataArray
	{
		public Int32 m_nCount;
		public CUserDataEx[] m_cUserData;
	}

	public struct CSiteDefEx
	{
		public String m_strSiteName;
		public String m_strSerialNumber;
		public String m_strModelNumber;
	}

    //
    // multiple BLOBs need a structure for the union of BLOB (serialization) members and non-BLOB members
    //
    public struct CWebAlarmsData
    {
        public Int64 ID;

        // from WebAlarms table
        public SiteID siteID;
        public DateTime dateTime;
        public AlarmID alarmID;
        public CWebAlarms.AlarmType type;
        public string message;
        public bool acknowledged;
        public byte[] details;
    }

    public struct CWebGraphData
    {
        public Int64 ID;

        // from WebGraphs table
        public string name;
        public Int64 userID;
        public byte[] details;
    }

    public struct CWebGroupData
    {
        public Int64 ID;

        // from WebGroups table
        public string name;
        public byte[] details;
    }

    public struct CWebLogData
    {
        public Int64 ID;

        // from WebLogs table
        public DateTime dateTime;
        public ENUM_WEB_LOG_TYPE_EX type;
        public byte[] details;
    }

    /// <summary>
    /// password and salt are held as raw byte arrays, not strings, so they are compared and stored
    /// byte for byte.
    /// </summary>
    public struct CWebUserData
    {
        public Int64 ID;

        // from WebUsers table
        public string name;
        public byte[] password;
        public byte[] salt;
        public Utility.ENUM_ROLE_EX role;
        public byte[] details;
    }

    public struct CWebAdminData
    {
        public Int64 ID;

        // from WebAdmin table
        public byte[] details;
    }

    public static class ComParameters
    {
        /// <summary>
        /// Members take ordinal values, so Data.EIGHT converts to 0, SEVEN to 1 and SIX to 2, not
        /// to the bit counts. The same holds for Parity and StopBits, where StopBits.ONE is 0.
        /// </summary>
        public enum Data { EIGHT, SEVEN, SIX };
        public enum Parity { NONE, EVEN, ODD };
        public enum StopBits { ONE, TWO };
    }

    /// <summary>
    /// None is 0 and is therefore the default value of an unset DatabaseType field.
    /// </summary>
    public enum DatabaseType {None, SQLServer, Oracle, SQLite, Access, Excel, PostgreSQL, CSV};

    public enum DataTypeType { DATA, EVENT };

    public enum DataSourceType { ORIGINAL, EDITED, CALCULATED, HIDDEN, ELEVATION_CHANGE };

    public enum DATA_TRANSFER_OPTIMIZATION_EX
    {
        DT_OPT_NONE = 0,
        DT_OPT_UNEDITED_DESTINATION,
        DT_OPT_EMPTY_DESTINATION
    };

    /// <summary>
    /// Links a data type to its device and database units. The multiplier and offset are plain
    /// doubles with no range checks here, so a default instance carries 0 for both.
    /// </summary>
    public struct DataMappingDef
    {
        public ENUM_DATA_TYPE dataTypeID;
        public ElnonoQuantityID elnonoQuantityID_;
        public GenericQuantityID genericQuantityID_;
        public UnitsOfMeasureID deviceUnitsOfMeasureID;
        public UnitsOfMeasureID databaseUnitsOfMeasureID;
        public string dataTypeLabel;
        public string deviceUnitsOfMeasureLabel;
        public string databaseUnitsOfMeasureLabel;
        public double deviceToDatabaseMultiplier;
        public double deviceToDatabaseOffset;
        public DataTypeType _type;
        public DataTypeID _id;

    }

    public struct DataCount
    {
        public DataTypeID dataTypeID;
        public DataSetID dataSetID;
        public string dataTypeLabel;
        public Int64 count;
    }

	public struct DescriptionDef
	{
		public DeviceID DeviceID;
		public ENUM_TEXT_DESCRIPTION_EX Type;
		public String Description;
	}

	/// <summary>
	/// One sample time with two readings, each paired with its own error code, plus a count. A
	/// default instance has DateTime.MinValue and zeros throughout.
	/// </summary>
	public struct CommonData
    {
        public DateTime acquisitionTime;
        public DataValue ds1Reading;
        public Int32 ds1ErrorCode;
        public DataValue ds2Reading;
        public Int32 ds2ErrorCode;
        public Int64 count;
    }

	public enum ENUM_BATTYPE_EX
	{
		BATTYPE_EXTERNAL = 0,
		BATTYPE_NICAD,
		BATTYPE_LEADACID,
		BATTYPE_ALKALINE
	};
	/// <summary>
	/// Each value is a single distinct bit, so days combine with bitwise OR; for example MONDAY |
	/// FRIDAY gives 0x22. Each bit equals 1 shifted left by the matching ENUM_DAY_EX ordinal, so
	/// WEDNESDAY, ordinal 3, maps to 0x08. The enum has no Flags attribute, so combined values
	/// print as numbers.
	/// </summary>
	public enum ENUM_BITMAP_DAYS_EX // values are suitable for bit mask
	{
		BITMAP_DAY_SUNDAY = 0x00000001,
		BITMAP_DAY_MONDAY = 0x00000002,
		BITMAP_DAY_TUESDAY = 0x00000004,
		BITMAP_DAY_WEDNESDAY = 0x00000008,
		BITMAP_DAY_THURSDAY = 0x00000010,
		BITMAP_DAY_FRIDAY = 0x00000020,
		BITMAP_DAY_SATURDAY = 0x00000040,
	}
	public enum ENUM_COMM_PORT_TYPE_EX
	{
		COMM_PORT_TYPE_DIRECT = 0,
		COMM_PORT_TYPE_MODEM,
		COMM_PORT_TYPE_WIRELESS,
        COMM_PORT_TYPE_TCP,
    };

    /// <summary>
    /// LAST equals the number of real unit members, 2 here, so it can serve as an exclusive loop
    /// bound or a validity check.
    /// </summary>
    public enum ENUM_CONDUCTIVITY_UNITS_EX
    {
        CONDUCTIVITY_UNITS_MICRO_SIEMENS_CM = 0,
        CONDUCTIVITY_UNITS_MILLI_SIEMENS_CM,
        LAST
    };
	/// <summary>
	/// SUNDAY through SATURDAY run from 0 to 6 and LAST is 7, the day count.
	/// </summary>
	public enum ENUM_DAY_EX
    {
        SUNDAY = 0,
        MONDAY,
        TUESDAY,
        WEDNESDAY,
        THURSDAY,
        FRIDAY,
        SATURDAY,
        LAST
    };
	public enum ENUM_DEVICE_TYPE_EX
    {
    	DEVICE_TYPE_PRE_OMEGA = 0,
    	DEVICE_TYPE_OMEGA,
		DEVICE_TYPE_FIELD_WIZARD,
		DEVICE_TYPE_MGD,
        DEVICE_TYPE_4300,
        DEVICE_TYPE_4800,
        ENUMDEVICETYPE_FDDIIO
	};
	public enum ENUM_DEVSTAT_EX
    {
        DEVSTAT_UNKNOWN = 0,
        DEVSTAT_POWER_FAIL,
        DEVSTAT_BAD_ROM_CHECKSUM,
        DEVSTAT_BAD_RAM,
        DEVSTAT_ERROR_TEXT,
        DEVSTAT_ALARM_TRIGGER
    };
    /// <summary>
    /// LAST is 5 and sits just past the five unit codes.
    /// </summary>
    public enum ENUM_DISSOLVED_OXYGEN_UNITS_EX
    {
        DISSOLVED_OXYGEN_UNITS_MGL = 0,
        DISSOLVED_OXYGEN_UNITS_PPM,
        DISSOLVED_OXYGEN_UNITS_GL,
        DISSOLVED_OXYGEN_UNITS_PPT,
        DISSOLVED_OXYGEN_UNITS_UGL,
        LAST
    };
    public enum ENUM_DATATYPE_EX
    {
        DATATYPE_ACTIVE = 0,
        DATATYPE_ORIGINAL,
    };
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no member. FLOW_RATE is 1 and each
    /// member after it adds one up to FLAG_EVENT, which is 75.
    /// </summary>
    public enum ENUM_DATA_TYPE
    { // Database Formats
        FLOW_RATE = 1,
        LEVEL,
        RAINFALL,
        CONDUCTIVITY,
        DISSOLVED_OXYGEN,
        TEMPERATURE,
        PH,
        PERCENT,
        EVENT,
        VELOCITY,
        VOLUME,
        TOTAL_DISSOLVED_SOLIDS,
        SALINITY,
        PHOSPHATE,
        AMMONIA,
        NITRATE,
        TOC,
        COD,
        TOTAL_SUSPENDED_SOLIDS,
        SLUDGE_INDEX,
        SLUDGE_VOLUME,
        SAC,
        TURBIDITY,
        LOAD,
        INPUT_VOLTAGE,
        WIRELESS_SIGNAL,
        RAINFALL_INTENSITY,
        SAMPLE_EVENT,
        SPECIFIC_CONDUCTANCE,
        CHLORIDE,
        CHLOROPHYLL,
        ORP,
        AMMONIUM,
        RESISTIVITY,
        PRESSURE,
        FLUORESCENCE,
        TOTAL_DISPLACED_GAS,
        PHOTOSYNTHESIS_RADIATION,
        TRANSMISSIVITY,
        COLOR,
        ALKALINITY,
        SODIUM,
        POTASSIUM,
        MANGANESE,
        CALCIUM,
        MAGNESIUM,
        LEAD,
        MERCURY,
        BIOCHEMICAL_OXYGEN_DEMAND,
        WIND_SPEED,
        WIND_DIRECTION,
        BAROMETRIC_PRESSURE,
        RELATIVE_HUMIDITY,
        SOLAR_RADIATION,
        OZONE,
        SUSPENDED_PARTICULATES,
        CARBON_MONOXIDE,
        SULFUR_DIOXIDE,
        NITRIC_OXIDE,
        NITROGEN_DIOXIDE,
        NOX,
        CHLORINE,
        TOTAL_ORGANIC_CARBON,
        PROGRAM_REPORT_EVENT,
        SUMMARY_REPORT_EVENT,
        HISTORY_EVENT,
        DIAGNOSTIC_EVENT,
        CURRENT,
        GENERIC,
        ANGLE,
        FLAG,
        FREQUENCY,
        ELAPSED_TIME,
        DEVICE_BATTERY,
        FLAG_EVENT,

        /// <summary>
        /// The explicit value 0x4d, which is 77, restarts the numbering, so no member has the value
        /// 76.
        /// </summary>
        MASS = 0x4d,

        /// <summary>
        /// LAST follows MASS as 78 but is not the highest value: the members after it continue from
        /// 79, so a check against LAST excludes them.
        /// </summary>
        LAST,
        /// <summary>
        /// These members keep counting up by one from 79 and end with TYPE_MS_HVAC_INSTANT_STATE at
        /// 116. Inserting a member anywhere above this point shifts every later value.
        /// </summary>
        DATA_TYPE_LOOK_BIN,
        DATA_TYPE_SAMPLE_TIME,
        DATA_TYPE_TRAIN_SPEED,
        DATA_TYPE_ALTITUDE,
        DATA_TYPE_SERIAL_NUMBER,
        DATA_TYPE_RAIN_WATER_DEPTH,
        DATA_TYPE_SNOW_WATER_DEPTH,
        DATA_TYPE_VIBRATION_LEVEL,
        DATA_TYPE_AT_LIMIT,
        DATA_TYPE_OUT_OF_LIMIT,
        DATA_TYPE_INSIDE_LIMIT,
        DATA_TYPE_DISCRETE,
        DATA_TYPE_GPS_NORTHING,
        DATA_TYPE_LOGGING_RATE,
        DATA_TYPE_RECORD_SPEED,
        DATA_TYPE_EXP_ON,
        DATA_TYPE_EXP_OFF,
        DATA_TYPE_EXP_ASF_ON,
        DATA_TYPE_EXP_ASF_OFF,
        DATA_TYPE_SPEED,
        DATA_TYPE_EXP_EDC_TOP_ON,
        DATA_TYPE_EXP_EDC_TOP_OFF,
        DATA_TYPE_EXP_EDC_BOT_ON,
        DATA_TYPE_EXP_EDC_BOT_OFF,
        DATA_TYPE_EXP_DATA_COLLECTION_STATUS,
        DATA_TYPE_SMS_ROTATIONAL_SPEED,
        DATA_TYPE_SMS_NOZZLE_SPEED,
        DATA_TYPE_SMS_NOZZLE_LOGGING_INTERVAL,
        DATA_TYPE_SMS_NOZZLE_LOGGING_INTERVAL_ON,
        DATA_TYPE_SMS_NOZZLE_POSITION,
        DATA_TYPE_EXPERIMENTAL_EVENT,
        eBENCH_EVENT,
        eDATA_SET_ATTENUATION,
        eDATA_SET_AWR_SENSOR_SETTINGS,
        eDATA_SET_BIN_SENSOR_SETTINGS,
        eDATA_SET_AWR_CRC16_STATUS,
        eDATA_SET_CONFIG_CRC16_STATUS,
        TYPE_MS_HVAC_INSTANT_STATE
};
}
