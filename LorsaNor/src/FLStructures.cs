/*
 * Defines the numeric codes the LorsaNor types share: units for flow, level, rainfall, temperature
 * and velocity, function and quantity kinds, node, schedule and log categories, and device port,
 * sensor and subsystem codes. Members carry explicit numbers except where noted below. If a value
 * is stored or sent as an integer, renumbering a member changes what that number means. Several
 * enums end in a LAST member equal to the count of the members before it. ENUM_PORT_SUBTYPE packs
 * an ENUM_PORT_TYPE code into its low byte. The file also holds the GraphDef struct, the FLType
 * shape codes and a username callback delegate.
 */
using System.IO;

namespace LorsaNor
{
    /// <summary>
    /// LAST is 14, one past FLOW_UNITS_M3D = 13, so it equals the number of flow units and works as
    /// an exclusive bound: 0 &lt;= value &lt; LAST covers every unit. A new unit goes before LAST,
    /// and LAST rises with it.
    /// </summary>
    public enum ENUM_FLOW_UNITS_EX
    {
		FLOW_UNITS_GPS = 0, /* Gallons per second      */
		FLOW_UNITS_GPM = 1, /* Gallons per minute      */
		FLOW_UNITS_GPH = 2, /* Gallons per hour        */
		FLOW_UNITS_MGD = 3, /* Million gallons per day */
		FLOW_UNITS_CFS = 4, /* Cubic feet per second   */
		FLOW_UNITS_CFM = 5, /* Cubic feet per minute   */
		FLOW_UNITS_CFH = 6, /* Cubic feet per hour     */
		FLOW_UNITS_CFD = 7, /* Cubic feet per day      */
		FLOW_UNITS_AFD = 8, /* Acre feet per day       */
		FLOW_UNITS_LPS = 9, /* Liters per second       */
		FLOW_UNITS_M3S = 10, /* Cubic meters per second */
		FLOW_UNITS_M3M = 11, /* Cubic meters per minute */
		FLOW_UNITS_M3H = 12, /* Cubic meters per hour   */
		FLOW_UNITS_M3D = 13, /* Cubic meters per day    */
		LAST = 14
    };

    /// <summary>
    /// Values run 0 to 8 with no count member; FUNC_NONE is 0, so default(ENUM_FUNCTION_EX) reads
    /// as no function.
    /// </summary>
    public enum ENUM_FUNCTION_EX
    {
		FUNC_NONE = 0,
		FUNC_AVG = 1,
		FUNC_MIN = 2,
		FUNC_MAX = 3,
		FUNC_SUM = 4,
		FUNC_ACCUMULATE_WITHOUT_RESET = 5,
		FUNC_ACCUMULATE_WITH_RESET = 6,
		FUNC_RAIN_INTENSITY = 7,
		FUNC_RI_MOVING_WINDOW = 8
    };

    /// <summary>
    /// Numbering starts at 1, so default(ENUM_GENQUAN_EX), which is 0, matches no named member, and
    /// GENQUAN_NONE is 12, not 0. A zeroed field or a failed Enum.TryParse therefore yields an
    /// unnamed value rather than GENQUAN_NONE.
    /// </summary>
    public enum ENUM_GENQUAN_EX
    {
		GENQUAN_DISTANCE = 1,
		GENQUAN_FLOW = 2,
		GENQUAN_VOLUME = 3,
		GENQUAN_SPEED = 4,
		GENQUAN_CONDUCTIVITY = 5,
		GENQUAN_CONCENTRATION = 6,
		GENQUAN_TEMPERATURE = 7,
		GENQUAN_PH = 8,
		GENQUAN_AREA = 9,
		GENQUAN_VOLTAGE = 10,
		GENQUAN_RATIO = 11,
		GENQUAN_NONE = 12,
		GENQUAN_SLUDGE_INDEX = 13,
		GENQUAN_SLUDGE_VOLUMN = 14,
		GENQUAN_SAC = 15,
		GENQUAN_TURBIDITY = 16,
							// The next three are the three types of concentration (mode) for automatic sampler commands
							// These values must follow the GENQUAN_CONCENTRATION value.  CN_GENQUAN_CONCENTRATION2 is
							// receieved by the sampler subsystem and determines what algorithm to use to calculate the
							// sample rate.
		GENQUAN_CONCENTRATION_MV = 17,
		GENQUAN_CONCENTRATION_VV = 18,
		GENQUAN_CONCENTRATION_VM = 19,
		GENQUAN_1M = 20,
		GENQUAN_ATU = 21,
		GENQUAN_LOAD = 22,
		GENQUAN_TOTAL_FLOW = 23,
		GENQUAN_RAIN_INTENSITY = 24,
		GENQUAN_HAZEN_UNIT= 25,	// for color
		GENQUAN_ALKALINITY = 26, 
		GENQUAN_DEGREES = 27, 
		GENQUAN_ATMOSPHERIC_PRESSURE = 28, 
		GENQUAN_RADIATION                 =  29, 
		GENQUAN_RESISTIVITY               =  30, 
		GENQUAN_PRESSURE                  =  31, 
		GENQUAN_RFU                       =  32, 
		GENQUAN_AREA_TIME                 =  33, 
		GENQUAN_PROGRAM_REPORT_EVENT      =  34, 
		GENQUAN_SUMMARY_REPORT_EVENT      =  35, 
		GENQUAN_HISTORY_EVENT             =  36, 
		GENQUAN_DIAGNOSTIC_EVENT          =  37, 
		GENQUAN_CURRENT                   =  38, 
		GENQUAN_GENERIC                   =  39, 
		GENQUAN_ANGLE                     =  40, 
		GENQUAN_FLAG                      =  41, 
		GENQUAN_FREQUENCY                 =  42, 
		GENQUAN_ELAPSED_TIME              =  43, 
		GENQUAN_FLAG_EVENT                =  44, 
		GENQUAN_MASS                      =  45, 
	};

    /// <summary>
    /// LANGUAGE_ENGLISH is 0 and so the default; LANGUAGE_UNKNOWN is the last value, 7, not a
    /// negative sentinel.
    /// </summary>
    public enum ENUM_LANGUAGE_EX
    {
		LANGUAGE_ENGLISH = 0,
		LANGUAGE_FRENCH = 1,
		LANGUAGE_GERMAN = 2,
		LANGUAGE_SPANISH = 3,
		LANGUAGE_ITALIAN = 4,
		LANGUAGE_SWEDISH = 5,
		LANGUAGE_JAPANESE = 6,
		LANGUAGE_UNKNOWN = 7
    };

    /// <summary>
    /// LAST, 4, counts the level units 0 to 3; numeric order is not size order, since millimeters
    /// (2) follows feet (1).
    /// </summary>
    public enum ENUM_LEVEL_UNITS_EX
    {
		LEVEL_UNITS_METERS = 0,	// Meters
		LEVEL_UNITS_FEET = 1,	// Feet
		LEVEL_UNITS_MILLIMETERS = 2,	// Millimeters
		LEVEL_UNITS_INCHES = 3,	// Inches
		LAST = 4
    };

    /// <summary>
    /// No member is 0: UNKNOWN is -1 and real types start at 1, so default(ENUM_LOG_TYPE_EX) is
    /// neither UNKNOWN nor a valid type. Set fields to UNKNOWN explicitly when no type is known.
    /// </summary>
    public enum ENUM_LOG_TYPE_EX
    {
       UNKNOWN	= -1,
       ERROR	= 1,
       INFORMATION	= 2
    };

    /// <summary>
    /// Values run 0 to 17 with no gaps and no count member, and NODE_TYPE_UNKNOWN is the default 0.
    /// INodeIDPointer pairs one of these with an Int64 id.
    /// </summary>
    public enum ENUM_NODE_TYPE_EX
    {
		NODE_TYPE_UNKNOWN = 0,
		NODE_TYPE_ROOT = 1,
		NODE_TYPE_GROUP = 2,
		NODE_TYPE_FOLDER = 3,
		NODE_TYPE_SITE = 4,
		NODE_TYPE_GRAPH = 5,
		NODE_TYPE_TABLE = 6,
		NODE_TYPE_SCHED_TIME = 7,
		NODE_TYPE_SCHED_TASK = 8,
		NODE_TYPE_ERROR = 9,                 // For File Manager view : used as parent of Error, Warning, and Status logs
		NODE_TYPE_DATASET = 10,
		NODE_TYPE_COMPUTED_DATASET = 11,
		NODE_TYPE_DEVICE = 12,
		NODE_TYPE_INTERROGATION = 13,
		NODE_TYPE_MODULE = 14,
		NODE_TYPE_MGD = 15,
									// Start of tree that comes from the database
		NODE_TYPE_SITE_INFO = 16,
		NODE_TYPE_CMDEVICE = 17
    };

    /// <summary>
    /// The sentinels 254 and 255 sit at the top of the byte range, leaving 0 to 2 for logging
    /// types; all values fit in a byte although the enum is int-sized. PART_LOGGING_TYPE_TIME is 0,
    /// so a zeroed value means time logging, not uninitialized.
    /// </summary>
    public enum ENUM_PART_LOGGING_TYPE_EX
    {
       PART_LOGGING_TYPE_TIME  = 0,
       PART_LOGGING_TYPE_EVENT = 1,
       PART_LOGGING_TYPE_SCRATCH_PAD = 2,
       PART_LOGGING_TYPE_NOT_MEASURED = 254,
       PART_LOGGING_TYPE_UNINITIALIZED = 255
    };
	
	/// <summary>
	/// Internal flow recording mode.
	/// </summary>
    public enum ENUM_PART_RECORDING_MODE_EX
    {
       /// <summary>
       /// Only this member has an explicit number; SLATE, TRIG_SLATE and LAST follow as 1, 2 and 3,
       /// so LAST equals the mode count. Adding a mode before LAST moves LAST but no earlier value.
       /// </summary>
       PART_RECORDING_MODE_ROLLOVER = 0,
       PART_RECORDING_MODE_SLATE,
       PART_RECORDING_MODE_TRIG_SLATE,
	   LAST
    };

	/// <summary>
	/// The 2 bytes that make up all physical quantities and identify where the 
	/// measurement comes from.  The first byte is the type, and the second byte, the
	/// subtype, allows for different manufacturer's sensors to be identified.
	/// </summary>
    public enum ENUM_PORT_SUBTYPE
	{
		/// <summary>
		/// Each code's low byte is an ENUM_PORT_TYPE value and the high byte the subtype, so type =
		/// code &amp; 0xFF and subtype = (code &gt;&gt; 8) &amp; 0xFF. For example, TURBIDITY
		/// 0x0D0A gives type 0x0A = 10 (GENERIC) and subtype 0x0D = 13. LEVEL_NEGATIVE and
		/// LEVEL_METERS also carry type byte 0x0A, not LEVEL. INVALID is -1, and -1 &amp; 0xFF is
		/// 255, so test for INVALID before splitting.
		/// </summary>
		INVALID = -1,
		LEVEL_UNKNOWN	        = 0X0000,
		LEVEL_SUBMERGED_PROBE = 0X0100,
		LEVEL_ULTRASONIC      = 0X0200,
		LEVEL_BUBBLER         = 0X0300,
		LEVEL_ANALOG_INPUT    = 0X0400,
		EVENT_MARK            = 0X0001,
		EVENT_RAINFALL        = 0X0101,
		FLOW_3240_LEVEL_GATE  = 0X0002,
		FLOW_31_32XXE_CALCULATED_FLOW   = 0X0102,
		FLOW_PERCENT          = 0X0202,
		VELOCITY_STANDARD     = 0X0003,
		VELOCITY_LOWPROFILE   = 0X0103,
		TEMPERATURE           = 0X0004,
		DISSOLVED_OXYGEN      = 0X0005,
		PH                    = 0X0006,
		CONDUCTIVITY          = 0X0007,
		SPECIFIC_CONDUCTANCE  = 0X0707,
		VOLUME_NET_TOTAL_FLOW = 0x0008,
		VOLUME_SAMPLER_ENABLED_FLOW=0X0108,
		VOLUME_POSITIVE_VELOCITY_FLOW=0X0208,
		VOLUME_NEGATIVE_VELOCITY_FLOW=0X0308,
		PERCENT_FLOW          = 0X0009,
		PERCENT_OTHER         = 0X0109,
		TURBIDITY             = 0X0D0A,
		LEVEL_NEGATIVE        = 0X000A,
		SALINITY              = 0X010A,
		TOTAL_DISSOLVED_SOLIDS= 0X020A,
		LEVEL_METERS          = 0X060A,
		ORP                   = 0X090A,
		AMMONIUM              = 0X0A0A,
		AMMONIA               = 0X0B0A,
		NITRATE               = 0X0C0A,
		CHLORIDE              = 0X0E0A,
		CHLOROPHYLL           = 0X0F0A,
		FR_TEMPERATURE        = 0X0504,
		CONDUCTIVITY2         = 0X0607,
		DISSOLVED_OXYGEN2      = 0X0505,
		PH2                    = 0X0506,
		TOTAL_DISSOLVED_SOLIDS2= 0X070A
    };

	
	/// <summary>
	/// The 1 byte that make up all physical quantities and identify where the 
	/// measurement comes from.
	/// </summary>
	public enum ENUM_PORT_TYPE
    {
		/// <summary>
		/// Values 0 to 10 appear as the low byte of ENUM_PORT_SUBTYPE codes; RAINFALL (11) and NH4N
		/// (12) appear in none, and EVENT_RAINFALL uses EVENT (1).
		/// </summary>
		INVALID = -1,
		LEVEL = 0,
		EVENT = 1,
		FLOW = 2,
		VELOCITY = 3,
		TEMP = 4,
		DO = 5,
		PH = 6,
		CONDUCTIVITY = 7,
		VOLUME = 8,
		PERCENT = 9,
		GENERIC = 10,
		RAINFALL = 11,
		NH4N = 12
    };


    /// <summary>
    /// LAST, 7, counts the device kinds 0 to 6.
    /// </summary>
    public enum ENUM_PRIMARY_DEVICE_EX
    {
		PRIMARY_DEVICE_WEIR = 0,	// Weir 
		PRIMARY_DEVICE_FLUME = 1,	// Flume 
		PRIMARY_DEVICE_FLOW_INSERT = 2,	// Flow-insert 
		PRIMARY_DEVICE_MANNING = 3,	// Manning Equation 
		PRIMARY_DEVICE_AREA_VELOCITY = 4,	// Area-velocity 
		PRIMARY_DEVICE_USER_EQUATION = 5,	// User equation 
		PRIMARY_DEVICE_DATA_POINTS = 6,	// Data points 
		LAST = 7
    };

    /// <summary>
    /// Values 0 to 25 are contiguous, then DUMMY_SYS_PRO jumps to 255 and LAST to 256, so LAST is
    /// not a count here and more members follow it. Everything up to DUMMY_SYS_PRO fits in one
    /// byte; the members from LAST on do not.
    /// </summary>
    public enum ENUM_PRIMARY_QUAL
    {
		ALL_SYS_PRO = 0,
		ROUTER_SYS_PRO = 1,
		FILE_SYS_PRO = 2,
		TIME_SYS_PRO = 3,
		SENSOR_SYS_PRO = 4,
		ACTUATOR_SYS_PRO = 5,
		DATA_BASE_SYS_PRO = 6,
		DATA_ANAL_SYS_PRO = 7,
		CONSOLE_SYS_PRO = 8,
		REPORTS_DATA = 9,
		OPERATES_CONSOLE = 10,
		SUPPLY_VALUE_CON = 11,
		SUPPLY_STATE_CON = 12,
		// Added so that we can get the Pull modules state of health
		RETRIEVAL_SYS_PRO = 13,
		ALARM_SYS_PRO = 14,
		NOTIFY_SYS_PRO = 15,
		TRIGGER_SYS_PRO = 16,
		OUTPUT_SYS_PRO = 17,
		EQUEVAL_SYS_PRO = 18,
		DPUSH_SYS_PRO = 19,
		SAMPLER_SYS_PRO = 20,	// Sampler subsystem 
		SONDE_SYS_PRO = 21,	// Sonde subsystem 
		MODBUS_SYS_PRO = 22,	// Modbus subsystem 
		ADFM_SYS_PRO = 23,
		MODEM_SYS_PRO = 24,	// Modem specific subsystem.  This is in order to get special modem commands to the M.A.M.  The M.A.M. is responsible for forwarding these commands to the correct modem 
		CNFGMGR_SYS_PRO = 25,	// Configuration Manager -- currently only used for ADF 2 and ADF 3 configurations
		// Dummy subsystem just to send command to primary MAM on primary switch                     
		DUMMY_SYS_PRO = 255,
		LAST = 256,
		TYPE_SYS_PROC_NONE = 257,
		TYPE_SYS_PROC_FFT = 258,
		TYPE_SYS_PROC_ORDER = 259,
		TYPE_SYS_PROC_CHARACTERISTIC = 260,
		TYPE_SYS_PROC_WAVEFORM = 261,
		TYPE_SYS_PROC_VECTOR = 262,
		TYPE_SYS_PROC_SCALAR = 263,
		TYPE_SYS_PROC_DISCRETE = 264,
		TYPE_SYS_PROC_VECTORSPEED = 265,
		TYPE_SYS_PROC_GPS = 266,
		TYPE_SYS_PROC_LOOKAMOUNT = 267,
		/// <summary>
		/// AIN through DEBUG have no explicit value, so they number on from 267 as 268 to 272;
		/// inserting or reordering here renumbers every later member.
		/// </summary>
		AIN,
		DIN,
		DFIN,
		FAKE,
		DEBUG
    };

    /// <summary>
    /// Values 1 to 4 equal the subtype byte of the LEVEL_* codes in ENUM_PORT_SUBTYPE, for example
    /// PROBE_TYPE_BUBBLER 3 and LEVEL_BUBBLER 0x0300; PROBE_TYPE_AREA_VELOCITY (5) has no LEVEL_*
    /// counterpart.
    /// </summary>
    public enum ENUM_PROBE_TYPE_EX
    {
       PROBE_TYPE_UNKNOWN = 0,
       PROBE_TYPE_SUBMERGED = 1,
       PROBE_TYPE_ULTRASONIC = 2,
       PROBE_TYPE_BUBBLER = 3,
       PROBE_TYPE_ANALOG = 4,
       PROBE_TYPE_AREA_VELOCITY = 5,
    };

    /// <summary>
    /// LAST, 2, counts the two units; ENUM_RAINFALL_UNITS_NULL comes after it as 3 implicitly, so a
    /// loop bounded by LAST never reaches it.
    /// </summary>
    public enum ENUM_RAINFALL_UNITS_EX
    {
		RAINFALL_UNITS_P01_INCHES = 0,
		RAINFALL_UNITS_P1_MILLIMETERS = 1,
		LAST = 2,
		ENUM_RAINFALL_UNITS_NULL
    };

    /// <summary>
    /// SCHEDULE_ITEM_ACTION_TYPE_INVALID sits at 7 with valid actions on both sides, so a test like
    /// value &lt; INVALID does not separate valid from invalid; compare for equality. The default,
    /// 0, is INTERROGATION.
    /// </summary>
    public enum ENUM_SCHEDULE_ITEM_ACTION_TYPE_EX
    {
		SCHEDULE_ITEM_ACTION_TYPE_INTERROGATION = 0,
		SCHEDULE_ITEM_ACTION_TYPE_PRINTGRAPH = 1,
		SCHEDULE_ITEM_ACTION_TYPE_RUNPROGRAM = 2,
		SCHEDULE_ITEM_ACTION_TYPE_IMPORT = 3,
		SCHEDULE_ITEM_ACTION_TYPE_EXPORT = 4,
		SCHEDULE_ITEM_ACTION_TYPE_MULTIPLE = 5,
		SCHEDULE_ITEM_ACTION_TYPE_SCHEDULE = 6,
		SCHEDULE_ITEM_ACTION_TYPE_INVALID = 7,
		SCHEDULE_ITEM_ACTION_TYPE_CALCULATE = 8,
		SCHEDULE_ITEM_ACTION_TYPE_COMPACT_DB = 9,
		SCHEDULE_ITEM_ACTION_TYPE_BACKUP_DB = 10,
		SCHEDULE_ITEM_ACTION_TYPE_EXPORT_HTML = 11,
		SCHEDULE_ITEM_ACTION_TYPE_EXPORT_PDF = 12,
		SCHEDULE_ITEM_ACTION_TYPE_ARCHIVE_DB = 13,
		SCHEDULE_ITEM_ACTION_TYPE_RESTORE_DB = 14,
		SCHEDULE_ITEM_ACTION_TYPE_TEST = 15,
		SCHEDULE_ITEM_ACTION_TYPE_EXPORT_WITH_SUMMARY = 16,
		SCHEDULE_ITEM_ACTION_TYPE_IMPORT_ACCULINK = 17
    };

    /// <summary>
    /// SCHEDULE_REPEAT_MANUAL is 0 and so the default; LAST, 6, counts the repeat modes.
    /// </summary>
    public enum ENUM_SCHEDULE_REPEAT_EX
    {
		SCHEDULE_REPEAT_MANUAL = 0,
		SCHEDULE_REPEAT_ONCE = 1,
		SCHEDULE_REPEAT_HOURLY = 2,
		SCHEDULE_REPEAT_DAILY = 3,
		SCHEDULE_REPEAT_WEEKLY = 4,
		SCHEDULE_REPEAT_MONTHLY = 5,
		LAST = 6
    };

    public enum ENUM_SHIFT_DIRECTION_EX
    {
		SHIFT_DIRECTION_FORWARD = 0,
		SHIFT_DIRECTION_BACKWARD = 1
    };

    /// <summary>
    /// Members are ordinal codes, not durations: SNCT_30_MIN is 1 and SNCT_24_HOUR is 6, so a value
    /// must be mapped before use as minutes or hours. Order grows with the span, so comparing
    /// members compares lengths; LAST, 7, counts them with SNCT_NONE included.
    /// </summary>
    public enum ENUM_SITE_NOT_CONNECTED_TIME_SPAN_EX
    {
       SNCT_NONE	= 0,
       SNCT_30_MIN	= 1,
       SNCT_1_HOUR	= 2,
       SNCT_2_HOUR	= 3,
       SNCT_4_HOUR	= 4,
       SNCT_8_HOUR	= 5,
       SNCT_24_HOUR	= 6,
       LAST		= 7
    };

    /// <summary>
    /// No member has the value 61, 67 or 101, so casting those numbers gives an unnamed value. LAST
    /// is 103 but not the end: FFT_1_SENSOR through TYPE_SUB_QUAL_GPS continue from 104 to 158.
    /// </summary>
    public enum ENUM_SUB_QUAL
    {
		NO_SUB_TYPE		= 0,
		LEVEL_SENSOR		= 1,
		VELOCITY_SENSOR		 = 2,
		FLOW_SENSOR		 = 3,
		AV_FLOW_SENSOR		 = 4,
		HA_HB_FLOW_SENSOR	= 5,
		PH_SENSOR		 = 6,
		TEMP_SENSOR		= 7,
		NODE_DATA_BASE		= 8,
		NETWORK_DATA_BASE	 = 9,
		MASTER_PROCESS		 = 10,
		SLAVE_PROCESS		= 11,
		VOLUME_SENSOR		 = 12,
		VOLTAGE_SENSOR		 = 13,
		TELNOVEX4		= 14,
		DIALOUT_ALARM		 = 15,
		ANALOG_4_20_OUT_1	= 16,
		ANALOG_4_20_OUT_2	= 17,
		ANALOG_4_20_OUT_3	= 18,
		ANALOG_4_20_OUT_4	= 19,
		ANALOG_4_20_OUT_5	= 20,
		ANALOG_4_20_OUT_6	= 21,
		ANALOG_4_20_OUT_7	= 22,
		ANALOG_4_20_OUT_8	= 23,
		ANALOG_4_20_OUT_9	= 24,
		ANALOG_4_20_OUT_10	= 25,
		ANALOG_4_20_OUT_11	= 26,
		ANALOG_4_20_OUT_12	= 27,
		ANALOG_4_20_OUT_13	= 28,
		ANALOG_4_20_OUT_14	= 29,
		ANALOG_4_20_OUT_15	= 30,
		ANALOG_4_20_OUT_16	= 31,
		FIXED_FLOW_PACING	= 32,
		CONCENTRATION_SENSOR	= 33,
		PO4_P_CONC_SENSOR	 = 34,
		NH4_N_CONC_SENSOR	 = 35,
		NO3_N_CONC_SENSOR	 = 36,
		SAC_SENSOR		= 37,
		COD_CONC_SENSOR		 = 38,
		TOC_CONC_SENSOR		 = 39,
		SLUDGE_VOLUME_SENSOR	= 40,
		TOTAL_SOLIDS_SENSOR	= 41,
		SLUDGE_INDEX_SENSOR	= 42,
		TURBIDITY_SENSOR	= 43,
		LOAD_SENSOR		= 44,
		WIRELESS_POWER		 = 45,
		SAMPLER_ENABLE		= 46,
		PUSH_1XRTT		= 47,
		RAIN_GAUGE		= 48,
		SAMPLER_EVENT          = 49,
		GENERIC_PARM		= 50,
		CONDUCTIVITY_SENSOR	= 51,
		DISSOLVED_O2_SENSOR	= 52,
		TDS_SENSOR		= 53,
		SALINITY_SENSOR		 = 54,
		AMMONIA_SENSOR		 = 55,
		RAINFALL_INTENSITY	= 56,
		SPECIFIC_COND_SENSOR	= 57,
		CHLORIDE_SENSOR		= 58,
		CHLOROPHYLL_SENSOR	= 59,
		ORP_SENSOR		= 60,
		RESISTIVITY_SENSOR	= 62,
		PRESSURE_SENSOR		 = 63,
		FLUORESCENCE_SENSOR	= 64,
		DEVICE_BATTERY_SENSOR	= 65,
		TOTAL_DISPLACED_GAS_SENSOR = 66,
		PHOTOSYNTHESIS_RADIATION_SENSOR = 68,
		TRANSMISSIVITY_SENSOR	= 69,
		COLOR_SENSOR		= 70, 
		ALKALINITY_SENSOR	= 71, 
		SODIUM_SENSOR		= 72, 
		POTASSIUM_SENSOR	= 73, 
		MANGANESE_SENSOR	= 74, 
		CALCIUM_SENSOR		= 75, 
		MAGNESIUM_SENSOR	= 76, 
		LEAD_SENSOR		= 77, 
		MERCURY_SENSOR		= 78, 
		BIOCHEMICAL_OXYGEN_DEMAND_SENSOR	= 79, 
		WIND_SPEED_SENSOR	 = 80, 
		WIND_DIRECTION_SENSOR	= 81, 
		BAROMETRIC_PRESSURE_SENSOR =	82, 
		RELATIVE_HUMIDITY_SENSOR	= 83, 
		SOLAR_RADIATION_SENSOR	 = 84, 
		OZONE_SENSOR		= 85, 
		SUSPENDED_PARTICULATES_SENSOR	= 86, 
		CARBON_MONOXIDE_SENSOR		 = 87, 
		SULFUR_DIOXIDE_SENSOR		= 88, 
		NITRIC_OXIDE_SENSOR		= 89, 
		NITROGEN_DIOXIDE_SENSOR		 = 90, 
		NOX_SENSOR			= 91, 
		CHLORINE_SENSOR			 = 92, 
		TOTAL_ORGANIC_CARBON_SENSOR	= 93, 
		CURRENT				 = 94, 
		GENERIC				 = 95, 
		ANGLE               =  96, 
		FLAG                =  97, 
		FREQUENCY           =  98, 
		ELAPSED_TIME        =  99, 
		FLAG_EVENT          = 100, 
		MASS                = 102, 
		LAST                = 103,
		FFT_1_SENSOR        = 104,
		FFT_2_SENSOR        = 105,
		FFT_3_SENSOR        = 106,
		FFT_4_SENSOR        = 107,
		TYPE_SUB_QUAL_LOOK_BIN = 108,
		TYPE_SUB_QUAL_SAMPLE_TIME = 109,
		TYPE_SUB_QUAL_SOLAR_ANGLE = 110,
		TYPE_SUB_QUAL_SKY_DIFFUSE = 111,
		TYPE_SUB_QUAL_ALTITUDE = 112,
		TYPE_SUB_QUAL_SERIAL_NUMBER = 113,
		TYPE_SUB_QUAL_RAIN_WATER_DEPTH = 114,
		TYPE_SUB_QUAL_SNOW_WATER_DEPTH = 115,
		TYPE_SUB_QUAL_VIBRATION_LEVEL = 116,
		TYPE_SUB_QUAL_AT_LIMIT = 117,
		TYPE_SUB_QUAL_OUT_OF_LIMIT = 118,
		TYPE_SUB_QUAL_INSIDE_LIMIT = 119,
		TYPE_SUB_QUAL_DISCRETE = 120,
		TYPE_SUB_QUAL_GPS_NORTHING = 121,
		TYPE_SUB_QUAL_LOGGING_RATE = 122,
		TYPE_SUB_QUAL_RECORD_SPEED = 123,
		TYPE_SUB_QUAL_EXP_ON = 124,
		TYPE_SUB_QUAL_EXP_OFF = 125,
		TYPE_SUB_QUAL_EXP_ASF_ON = 126,
		TYPE_SUB_QUAL_EXP_ASF_OFF = 127,
		TYPE_SUB_QUAL_SPEED = 128,
		TYPE_SUB_QUAL_EXP_EDC_TOP_ON = 129,
		TYPE_SUB_QUAL_EXP_EDC_TOP_OFF = 130,
		TYPE_SUB_QUAL_EXP_EDC_BOT_ON = 131,
		TYPE_SUB_QUAL_EXP_EDC_BOT_OFF = 132,
		TYPE_SUB_QUAL_EXP_DATA_COLLECTION_STATUS = 133,
		TYPE_SUB_QUAL_SMS_ROTATIONAL_SPEED = 134,
		TYPE_SUB_QUAL_SMS_NOZZLE_SPEED = 135,
		TYPE_SUB_QUAL_SMS_NOZZLE_LOGGING_INTERVAL = 136,
		TYPE_SUB_QUAL_SMS_NOZZLE_LOGGING_INTERVAL_ON = 137,
		TYPE_SUB_QUAL_SMS_NOZZLE_POSITION = 138,
		TYPE_SUB_QUAL_FAST_TEMP_AVG = 139,
		TYPE_SUB_QUAL_FAST_TEMP_RMS = 140,
		TYPE_SUB_QUAL_FAST_TEMP_MAX = 141,
		TYPE_SUB_QUAL_FAST_TEMP_MIN = 142,
		TYPE_SUB_QUAL_FAST_TEMP_PEAK_TO_PEAK = 143,
		TYPE_SUB_QUAL_FAST_TEMP_STD_DEV = 144,
		TYPE_SUB_QUAL_FAST_TEMP_VARIANCE = 145,
		TYPE_SUB_QUAL_SLOW_TEMP_AVG = 146,
		TYPE_SUB_QUAL_SLOW_TEMP_RMS = 147,
		TYPE_SUB_QUAL_SLOW_TEMP_MAX = 148,
		TYPE_SUB_QUAL_SLOW_TEMP_MIN = 149,
		TYPE_SUB_QUAL_SLOW_TEMP_PEAK_TO_PEAK = 150,
		TYPE_SUB_QUAL_SLOW_TEMP_STD_DEV = 151,
		TYPE_SUB_QUAL_SLOW_TEMP_VARIANCE = 152,
		TYPE_SUB_QUAL_INTERNAL_TEMP_AVG = 153,
		TYPE_SUB_QUAL_INTERNAL_TEMP_RMS = 154,
		TYPE_SUB_QUAL_EXPERIMENTAL_EVENT = 155,
		TYPE_SUB_QUAL_VELOCITY_SPECTRUM = 156,
		TYPE_SUB_QUAL_FFT_ACCELERATION = 157,
		TYPE_SUB_QUAL_GPS = 158,
		/// <summary>
		/// PUMPSTATION, ANALOG and BINARY follow implicitly as 159, 160 and 161.
		/// </summary>
		PUMPSTATION,
		ANALOG,
		BINARY
    };


    /// <summary>
    /// As in ENUM_LOG_TYPE_EX, UNKNOWN is -1 and real values start at 1, so the default 0 names
    /// nothing.
    /// </summary>
    public enum ENUM_SUB_TYPE_EX
    {
       UNKNOWN = -1,
       DB_GENERAL	= 1,
       DB_MODIFICATION = 2,
       DB_EXPORT	= 3,
       DB_TRANSFER      = 4,
       DEVICE_CONNECTION = 5,
       FAILED_PACKETS    = 6,
       SCHEDULE_INFO	= 7,
       ALARMS_INFO      = 8
    };

    /// <summary>
    /// Values run 0 to 58 without gaps, with SYS_PROC_TYPE_UNKNOWN as the default 0. Several
    /// TYPE_SYS_PROC_* names also appear in ENUM_PRIMARY_QUAL with other numbers; TYPE_SYS_PROC_FFT
    /// is 33 here and 258 there, so a value cannot be cast between the two enums.
    /// </summary>
    public enum ENUM_SYS_PROC_TYPE_EX
    {
		SYS_PROC_TYPE_UNKNOWN = 0,
		SYS_PROC_TYPE_ROUTER = 1,
		SYS_PROC_TYPE_DATA_STORAGE = 2,
		SYS_PROC_TYPE_RTC = 3,
		SYS_PROC_TYPE_POWER = 4,
		SYS_PROC_TYPE_FILE_SYSTEM = 5,
		SYS_PROC_TYPE_LEVEL = 6,
		SYS_PROC_TYPE_VELOCITY = 7,
		SYS_PROC_TYPE_FLOW = 8,
		SYS_PROC_TYPE_VOLUME = 9,
		SYS_PROC_TYPE_TBD = 10,
		SYS_PROC_TYPE_FAKE_PRIMDEV = 11,
		SYS_PROC_TYPE_FAKE_DATASET = 12,
		SYS_PROC_TYPE_GENERIC_SENSOR = 13,
		SYS_PROC_TYPE_RTC_MASTER = 14,
		SYS_PROC_TYPE_RTC_SLAVE = 15,
		SYS_PROC_TYPE_CONSOLE = 16,
		SYS_PROC_TYPE_RETRIEVAL = 17,
		SYS_PROC_TYPE_CALC_DATASET = 18,
		SYS_PROC_TYPE_DIALOUT_ALARMS = 19,
		SYS_PROC_TYPE_OUTPUT_CHANNEL = 20,
		SYS_PROC_TYPE_SAMPLE_EVENT = 21,
		SYS_PROC_TYPE_REFERENCE_CURVE = 22,
		SYS_PROC_TYPE_EQUATION_EVAL = 23,
		SYS_PROC_TYPE_DATA_PUSH = 24,
		SYS_PROC_TYPE_WPC = 25,
		SYS_PROC_TYPE_RAINFALL = 26,
		SYS_PROC_TYPE_SAMPLER = 27,
		SYS_PROC_TYPE_SONDE = 28,
		SYS_PROC_TYPE_ADFM = 29,
		SYS_PROC_TYPE_MODBUS = 30,
		SYS_PROC_TYPE_MODEM = 31,
		TYPE_SYS_PROC_QUERY = 32,
		TYPE_SYS_PROC_FFT = 33,
		TYPE_SYS_PROC_TRIGGER = 34,
		TYPE_SYS_PROC_ORDER = 35,
		TYPE_SYS_PROC_ORDERTRACK = 36,
		TYPE_SYS_PROC_LOOKPERIOD = 37,
		TYPE_SYS_PROC_LOOKBIN = 38,
		TYPE_SYS_PROC_WAVEFORM = 39,
		TYPE_SYS_PROC_FAST_TEMPERATURE = 40,
		TYPE_SYS_PROC_LOOKANGLE = 41,
		TYPE_SYS_PROC_VECTORSPEED_ACCELERATION = 42,
		TYPE_SYS_PROC_VECTOR_TAMI_TIMESTAMP = 43,
		TYPE_SYS_PROC_EXTERNAL_FFT = 44,
		TYPE_SYS_PROC_EXTERNAL_FFT_PRESSURE = 45,
		TYPE_SYS_PROC_LOOKVECTOR = 46,
		TYPE_SYS_PROC_SCALARLOOK = 47,
		TYPE_SYS_PROC_LOOKSTATUS = 48,
		TYPE_SYS_PROC_DISCRETE = 49,
		TYPE_SYS_PROC_SCALARSAMPLESPEC = 50,
		TYPE_SYS_PROC_SCALARSAMPLETIME = 51,
		TYPE_SYS_PROC_VECTORTRAJECTORY = 52,
		TYPE_SYS_PROC_VECTORSPEED = 53,
		TYPE_SYS_PROC_GPS = 54,
		TYPE_SYS_PROC_SCALARSPEED = 55,
		TYPE_SYS_PROC_LOOKLOGGING_RATE = 56,
		TYPE_SYS_PROC_EXPERIMENTAL_EVENT = 57,
		TYPE_SYS_PROC_SCALARTAMI_TIMESTAMP = 58,
    };

    /// <summary>
    /// Centigrade is 0 and the default; LAST, 2, counts both units.
    /// </summary>
    public enum ENUM_TEMPERATURE_UNITS_EX
    {
		TEMPERATURE_UNITS_CENTIGRADE = 0,
		TEMPERATURE_UNITS_FARENHEIT = 1,
		LAST = 2
    };

    public enum ENUM_TEXT_DESCRIPTION_EX
    {
		DESCRIPTION_REPORT = 0,
		DESCRIPTION_HISTORY = 1,
		DESCRIPTION_PROGRAM = 2,
		DESCRIPTION_SAMPLER = 3,
		DESCRIPTION_ALARMS = 4
    };

    /// <summary>
    /// Numeric order does not follow duration: hours 0 up to years 4, then minutes 5 and seconds 6,
    /// so comparing values does not compare lengths. The default, 0, is hours.
    /// </summary>
    public enum ENUM_TIMEUNIT_EX
    {
       eTIMEUNIT_HOURS = 0,
       eTIMEUNIT_DAYS  = 1,
       eTIMEUNIT_WEEKS = 2,
       eTIMEUNIT_MONTHS= 3,
       eTIMEUNIT_YEARS = 4,
       eTIMEUNIT_MINUTES = 5,
       eTIMEUNIT_SECS = 6
    };

    /// <summary>
    /// TIME_SHIFT_NONE is 0, so a default value means no shift.
    /// </summary>
    public enum ENUM_TIME_SHIFT_EX
    {
		TIME_SHIFT_NONE = 0,
		TIME_SHIFT_RELATIVE = 1,
		TIME_SHIFT_ABSOLUTE = 2
    };

    /// <summary>
    /// Same layout as ENUM_SUB_TYPE_EX: UNKNOWN -1, values from 1, nothing at 0.
    /// </summary>
    public enum ENUM_TYPE_EX
    {
       UNKNOWN	= -1,
       DATABASE	= 1,
       DEVICE	= 2,
       ALARMS	= 3,
       PACKETS	= 4,
       SCHEDULES= 5
    };

    /// <summary>
    /// Meters per second is 0 and the default; LAST, 2, counts the units.
    /// </summary>
    public enum ENUM_VELOCITY_UNITS_EX
    {
		VELOCITY_UNITS_METERS_SECOND = 0,
		VELOCITY_UNITS_FEET_SECOND = 1,
		LAST = 2
    };

    /// <summary>
    /// Unlike ENUM_LOG_TYPE_EX, 0 is a real member here, FAILEDLOGIN, so a default value reads as a
    /// failed login rather than UNKNOWN (-1).
    /// </summary>
    public enum ENUM_WEB_LOG_TYPE_EX
    {
       UNKNOWN		= -1,
       FAILEDLOGIN	= 0,
       USERLOGIN	= 1,
       USERLOGOUT	= 2,
       SERVERSTARTED	= 3,
       ALARMGENERATED	= 4,
       ALARMCLEARED	= 5,
       ADMINSWITCHLOGIN = 6,
       SESSIONTIMEDOUT = 7,
    };

    /// <summary>
    /// Assigning a GraphDef copies its fields, but graph is an array, so both copies share it and a
    /// write into graph through one shows in the other. A default GraphDef has null graph, filename
    /// and username, isDefault false, and id at its type's default.
    /// </summary>
    public struct GraphDef
    {
       public GraphID id;
       public byte[] graph;
       public string filename;
       public string username;
       public bool   isDefault;
    };

	/// <summary>
	/// FlowDataPoints is -1, so default(FLType), 0, is WeirVNotch, not an unset marker. The codes 0
	/// to 26 run without gaps in groups: weirs 0–4, flumes 5–11, B-flumes 12–14, metering 15–16,
	/// Manning 17–20, area 21–25 and FlowEquation 26. A range test such as value &gt;= 17
	/// &amp;&amp; value &lt;= 20 picks the Manning shapes.
	/// </summary>
	public enum FLType
	{
		// Customer Device. Used for flow meters.
		FlowDataPoints                        =  -1,

		WeirVNotch                            =   0,  // V-notch weir
		WeirRectangularWithEndContractions    =   1,  // Rectangular with end contractions
		WeirRectangularWithoutEndContractions =   2,  // Rectangular without end contractions
		WeirCipolletti                        =   3,  // Cipolletti
		WeirThelmar                           =   4,  // Thelmar

		FlumeParshall                         =   5,  // Parshall
		FlumePalmer                           =   6,  // Palmer-Bowlus
		FlumeLeopold                          =   7,  // Leopold-Lagco
		FlumeHS                               =   8,  // HS
		FlumeH                                =   9,  // H
		FlumeHL                               =  10,  // HL
		FlumeTrapezoidal                      =  11,  // Trapezoidal

		BFlumeStandard                        =  12,  // B-Flume Standard
		BFlumeVenturi                         =  13,  // Venturi
		BFlumeKhafagi                         =  14,  // Khafagi

		MeteringVNotch                        =  15,  // V-Notch
		MeteringRoundOrifice                  =  16,  // Round Orifice

		ManningRound                          =  17,  // Circular
		ManningUShaped                        =  18,  // U-Shaped
		ManningRectangular                    =  19,  // Rectangular
		ManningTrapezoidal                    =  20,  // Trapezoidal

		AreaRound                             =  21,  // Circular
		AreaUShaped                           =  22,  // U-Shaped
		AreaRectangular                       =  23,  // Rectangular
		AreaTrapezoidal                       =  24,  // Trapezoidal
		AreaElliptical                        =  25,  // Elliptical

		FlowEquation                          =  26,
	};

	public delegate string GetUserNameCallback(int version);	// Callback interface to retrieve username

}
