/*
 * Holds a fixed table of default system processes for each device model and hands out the rows of
 * one model on request. Each QUAL_DEF row ties a model string to a process name, an SPID number
 * and a primary/sub qualifier pair from LorsaNor. The table is built once, when DefaultSysProcs is
 * first used. ForModel filters it by exact model match and returns the shared row objects in the
 * order they are written. Rows within one model are not sorted by SPID, so callers that need that
 * order must sort the rows themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorsaNor;

namespace ConfigManagementLib
{
    /// <summary>
    /// One row of the default table. It is a plain holder whose public fields are set by the
    /// constructor without checks, so empty or null names and any SPID value are kept as given. In
    /// this file only ForModel reads a field, and it reads only model_.
    /// </summary>
    public class QUAL_DEF
    {
        /// <summary>
        /// Model string the row belongs to. ForModel compares it with == against the caller's
        /// string, so the match is exact and ordinal, and a value with any extra character, such as
        /// a trailing space, finds no row.
        /// </summary>
        public string model_;
        /// <summary>
        /// Display name of the process. Names repeat across models, since every model has Router,
        /// Time and Files, so a name alone does not pick out one row.
        /// </summary>
        public string sysProcName_;
        /// <summary>
        /// Process number within its model. It is unique inside each model in the table, but the
        /// same number means different processes across models: 14 is Console for 2101 and Alarm
        /// for 2103 and 2105. Likewise Modbus is 16 for 2101 but 15 for every other model.
        /// </summary>
        public int omegaSPID_;
        /// <summary>
        /// Primary qualifier. Several rows of one model can share it, as the many SENSOR_SYS_PRO
        /// rows do, so the sub qualifier or the SPID is needed to tell those rows apart.
        /// </summary>
        public ENUM_PRIMARY_QUAL primaryQual_;
        /// <summary>
        /// Sub qualifier, set to NO_SUB_TYPE where the row has none. The same value can sit under
        /// different primaries, as WIRELESS_POWER does under ACTUATOR_SYS_PRO and SENSOR_SYS_PRO,
        /// so read it together with the primary.
        /// </summary>
        public ENUM_SUB_QUAL subQual_;

        /// <summary>
        /// Copies each argument into its field in parameter order; the two enum values are not
        /// checked against each other.
        /// </summary>
        public QUAL_DEF(string model, string sysProcName, int omegaSPID, ENUM_PRIMARY_QUAL primaryQual, ENUM_SUB_QUAL subQual)
        {
            model_ = model;
            sysProcName_ = sysProcName;
            omegaSPID_ = omegaSPID;
            primaryQual_ = primaryQual;
            subQual_ = subQual;
        }
    }

    /// <summary>
    /// Static only: the table is a private static field, so all callers in the process share the
    /// same rows.
    /// </summary>
    public static class DefaultSysProcs
    {
        /// <summary>
        /// Grouped by model, but the row order inside a group is just writing order, and ForModel
        /// returns rows in that order; for example, 2105 yields SPID 22 (Sonde) before 17, 18 and
        /// 19. The 2105 group ends with twenty GENERIC sensor rows, Proxy through Proxy19, on SPIDs
        /// 24 to 43. The 2150 and 2151 groups list the same eighteen rows apart from the model
        /// string. Every group keeps its SPIDs unique, so a new row should take an SPID not yet
        /// used in its model.
        /// </summary>
        static QUAL_DEF[] qualDef_ = new QUAL_DEF[]
        {
            new QUAL_DEF("2101",    "Router",           1,  ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2101",    "Time",             2,  ENUM_PRIMARY_QUAL.TIME_SYS_PRO,      ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2101",    "Files",            3,  ENUM_PRIMARY_QUAL.FILE_SYS_PRO,     ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2101",    "Console",          14, ENUM_PRIMARY_QUAL.CONSOLE_SYS_PRO,   ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2101",    "Input Voltage",    12, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLTAGE_SENSOR),
            new QUAL_DEF("2101",    "Data Retrieval",   15, ENUM_PRIMARY_QUAL.RETRIEVAL_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2101",    "Modbus",           16, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),

            new QUAL_DEF("2103",    "Router",           1,  ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2103",    "Time",             2,  ENUM_PRIMARY_QUAL.TIME_SYS_PRO,      ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2103",    "Files",            3,  ENUM_PRIMARY_QUAL.FILE_SYS_PRO,     ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2103",    "Input Voltage",    12, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLTAGE_SENSOR),
            new QUAL_DEF("2103",    "Alarm",            14, ENUM_PRIMARY_QUAL.ALARM_SYS_PRO,     ENUM_SUB_QUAL.DIALOUT_ALARM),
            new QUAL_DEF("2103",    "Modbus",           15, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2103",    "EquEval",          16, ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO,  ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2103",    "Wireless Power",   17, ENUM_PRIMARY_QUAL.ACTUATOR_SYS_PRO,  ENUM_SUB_QUAL.WIRELESS_POWER),
            new QUAL_DEF("2103",    "Data Push",        18, ENUM_PRIMARY_QUAL.DPUSH_SYS_PRO,      ENUM_SUB_QUAL.PUSH_1XRTT),
            new QUAL_DEF("2103",    "Wireless Signal",  19, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER),

            new QUAL_DEF("2105",    "Router",           1,  ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2105",    "Time",             2,  ENUM_PRIMARY_QUAL.TIME_SYS_PRO,      ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2105",    "Files",            3,  ENUM_PRIMARY_QUAL.FILE_SYS_PRO,     ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2105",    "Data Storage",     4,  ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO,   ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2105",    "Input Voltage",    12, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLTAGE_SENSOR),
            new QUAL_DEF("2105",    "Alarm",            14, ENUM_PRIMARY_QUAL.ALARM_SYS_PRO,     ENUM_SUB_QUAL.DIALOUT_ALARM),
            new QUAL_DEF("2105",    "Modbus",           15, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2105",    "EquEval",          16, ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO,  ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2105",    "Rainfall",         20, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.RAIN_GAUGE),
            new QUAL_DEF("2105",    "Sonde",            22, ENUM_PRIMARY_QUAL.SONDE_SYS_PRO,     ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2105",    "Wireless Power",   17, ENUM_PRIMARY_QUAL.ACTUATOR_SYS_PRO,  ENUM_SUB_QUAL.WIRELESS_POWER),
            new QUAL_DEF("2105",    "Data Push",        18, ENUM_PRIMARY_QUAL.DPUSH_SYS_PRO,      ENUM_SUB_QUAL.PUSH_1XRTT),
            new QUAL_DEF("2105",    "Wireless Signal",  19, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER),
            new QUAL_DEF("2105",    "Flow Rate",        7,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.FLOW_SENSOR),
            new QUAL_DEF("2105",    "Total Flow",       9,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLUME_SENSOR),
            new QUAL_DEF("2105",    "Sampler",          21, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.SAMPLER_EVENT),
            new QUAL_DEF("2105",    "ADFM",             60, ENUM_PRIMARY_QUAL.ADFM_SYS_PRO,      ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2105",    "Proxy",            24, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy1",           25, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy2",           26, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy3",           27, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy4",           28, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy5",           29, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy6",           30, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy7",           31, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy8",           32, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy9",           33, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy10",          34, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy11",          35, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy12",          36, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy13",          37, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy14",          38, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy15",          39, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy16",          40, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy17",          41, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy18",          42, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),
            new QUAL_DEF("2105",    "Proxy19",          43, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.GENERIC),

            new QUAL_DEF("2108",    "Router",           1,  ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2108",    "Time",             2,  ENUM_PRIMARY_QUAL.TIME_SYS_PRO,      ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2108",    "Files",            3,  ENUM_PRIMARY_QUAL.FILE_SYS_PRO,     ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2108",    "Data Storage",     4,  ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO,   ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2108",    "Channel 1",        5,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.ANALOG_4_20_OUT_1),
            new QUAL_DEF("2108",    "Channel 2",        6,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.ANALOG_4_20_OUT_2),
            new QUAL_DEF("2108",    "Channel 3",        7,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.ANALOG_4_20_OUT_3),
            new QUAL_DEF("2108",    "Modbus",           15, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2108",    "EquEval",          16, ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO,  ENUM_SUB_QUAL.NO_SUB_TYPE),

            new QUAL_DEF("2150",    "Router",           1,  ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2150",    "Time",             2,  ENUM_PRIMARY_QUAL.TIME_SYS_PRO,      ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2150",    "Files",            3,  ENUM_PRIMARY_QUAL.FILE_SYS_PRO,     ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2150",    "Data Storage",     4,  ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO,   ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2150",    "Level",            5,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.LEVEL_SENSOR),
            new QUAL_DEF("2150",    "Velocity",         6,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VELOCITY_SENSOR),
            new QUAL_DEF("2150",    "Flow Rate",        7,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.FLOW_SENSOR),
            new QUAL_DEF("2150",    "Total Flow",       9,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLUME_SENSOR),
            new QUAL_DEF("2150",    "Input Voltage",    12, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLTAGE_SENSOR),
            new QUAL_DEF("2150",    "Temperature",      13, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.TEMP_SENSOR),
            new QUAL_DEF("2150",    "Rainfall",         16, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.RAIN_GAUGE),
            new QUAL_DEF("2150",    "Flow Rate 2",      8,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.FLOW_SENSOR),
            new QUAL_DEF("2150",    "Total Flow 2",     10, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLUME_SENSOR),
            new QUAL_DEF("2150",    "EquEval",          19, ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO,  ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2150",    "Modbus",           15, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2150",    "Velocity Signal",  22, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER),
            new QUAL_DEF("2150",    "Velocity Spectrum",24, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER),
            new QUAL_DEF("2150",    "Vel Spectrum Ratio",60, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER),

            new QUAL_DEF("2151",    "Router",           1,  ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2151",    "Time",             2,  ENUM_PRIMARY_QUAL.TIME_SYS_PRO,      ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2151",    "Files",            3,  ENUM_PRIMARY_QUAL.FILE_SYS_PRO,     ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2151",    "Data Storage",     4,  ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO,   ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2151",    "Level",            5,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.LEVEL_SENSOR),
            new QUAL_DEF("2151",    "Velocity",         6,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VELOCITY_SENSOR),
            new QUAL_DEF("2151",    "Flow Rate",        7,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.FLOW_SENSOR),
            new QUAL_DEF("2151",    "Total Flow",       9,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLUME_SENSOR),
            new QUAL_DEF("2151",    "Input Voltage",    12, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLTAGE_SENSOR),
            new QUAL_DEF("2151",    "Temperature",      13, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.TEMP_SENSOR),
            new QUAL_DEF("2151",    "Rainfall",         16, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.RAIN_GAUGE),
            new QUAL_DEF("2151",    "Flow Rate 2",      8,  ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.FLOW_SENSOR),
            new QUAL_DEF("2151",    "Total Flow 2",     10, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLUME_SENSOR),
            new QUAL_DEF("2151",    "EquEval",          19, ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO,  ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2151",    "Modbus",           15, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2151",    "Velocity Signal",  22, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER),
            new QUAL_DEF("2151",    "Velocity Spectrum",24, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER),
            new QUAL_DEF("2151",    "Vel Spectrum Ratio",60, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER),

            new QUAL_DEF("2194",    "Router",           1,  ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2194",    "Time",             2,  ENUM_PRIMARY_QUAL.TIME_SYS_PRO,      ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2194",    "Files",            3,  ENUM_PRIMARY_QUAL.FILE_SYS_PRO,     ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2194",    "Input Voltage",    12, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLTAGE_SENSOR),
            new QUAL_DEF("2194",    "Modbus",           15, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO,    ENUM_SUB_QUAL.NO_SUB_TYPE),
            new QUAL_DEF("2194",    "EquEval",          20, ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO,  ENUM_SUB_QUAL.NO_SUB_TYPE)
        };

        /// <summary>
        /// The rows of one model, in table order.
        /// </summary>
        public static IEnumerable<QUAL_DEF> ForModel(string model)
        {
            // A lazy LINQ filter: nothing is scanned until the caller enumerates, and each
            // enumeration walks the whole table again. An unknown or null model gives an empty
            // sequence rather than null, since no row holds such a model. The rows handed out are
            // the table's own objects, so writing to a field such as omegaSPID_ changes what every
            // later call sees. For example, ForModel("2194") yields six rows: Router 1, Time 2,
            // Files 3, Input Voltage 12, Modbus 15 and EquEval 20.
            return qualDef_.Where(q => q.model_ == model);
        }
    }
}
