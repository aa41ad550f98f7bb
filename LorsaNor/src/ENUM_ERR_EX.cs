/*
 * Lists the program's numeric result codes as one int-backed enum, with ERR_SY_SUCCESS at zero and
 * every other member at 1000 or above. The members fall into six blocks by thousands, each with
 * its own name prefix: ERR_FL at 1000, ERR_DM at 2000, ERR_CS at 3000, ERR_SC at 4000, ERR_NS at
 * 5000 and ERR_CV at 6000. Integer division of a value by 1000 therefore gives its block; for
 * example, 3205 / 1000 = 3 for ERR_CS_INVALID_PARTITION_SIZE. Every member has an explicit value
 * and no two members share one, so each name maps to exactly one number and back. The enum holds
 * no state and has no methods.
 */
using System.Data.Common;

namespace LorsaNor
{
    /// <summary>
    /// The underlying type is declared as int, so casting between ENUM_ERR_EX and int keeps the
    /// number unchanged; for example, (int)ENUM_ERR_EX.ERR_DM_SITE_NOT_FOUND is 2013. A cast from
    /// any int succeeds even when no member has that value. Enum.IsDefined is what tells a named
    /// code from an unused number such as 2020.
    /// </summary>
    public enum ENUM_ERR_EX : int
    {
        /// <summary>
        /// Zero is the only success value and is also what default(ENUM_ERR_EX) yields, so a field
        /// or array element of this type that was never assigned reads as ERR_SY_SUCCESS rather
        /// than as an error. A test against zero separates success from every failure here, since
        /// the smallest failure value is 1000.
        /// </summary>
        ERR_SY_SUCCESS                                  =	0,
        /// <summary>
        /// The ERR_FL block runs without gaps from 1000 to 1071, 72 members, each one higher than
        /// the one before it. The next free value after the block is 1072, and the block can grow
        /// up to 1999 before it meets ERR_DM.
        /// </summary>
        ERR_FL_GENERAL_ERROR                            = 1000,
        ERR_FL_RTD_EXPECTED_NOT_FOUND                   = 1001,
        ERR_FL_DEVICE_EXPECTED_RTD_FOUND                = 1002,
        ERR_FL_RUNNING_EXEC                             = 1003,
        ERR_FL_BINARY_REQUIRES_TWO_PARAM                = 1004,
        ERR_FL_UNARY_REQUIRES_ONE_PARAM                 = 1005,
        ERR_FL_PAREN_NOT_BALANCED                       = 1006,
        ERR_FL_OPERATOR_REQUIRED                        = 1007,
        ERR_FL_UNDEFINED_CONDITION                      = 1008,
        ERR_FL_MULTIPLE_RATE_OF_CHANGE                  = 1009,
        ERR_FL_MULTIPLE_TIMETABLE                       = 1010,
        ERR_FL_INVALID_USE_OF_TRUE                      = 1011,
        ERR_FL_CANNOT_DELETE_NONNEW_SITE                = 1012,
        ERR_FL_SITE_DOES_NOT_EXIST                      = 1013,
        ERR_FL_NO_CURRENT_SESSION                       = 1014,
        ERR_FL_PARTITION_HAS_INVALID_PORT               = 1015,
        ERR_FL_COMMAND_NOT_SUPPORTED                    = 1016,
        ERR_FL_INVALID_PARTITION                        = 1017,
        ERR_FL_INVALID_LEVEL_UNITS_FOR_DATAPOINTS       = 1018,
        ERR_FL_INVALID_FLOW_UNITS_FOR_DATAPOINTS        = 1019,
        ERR_FL_FILE_OPEN_DLG_FAILED                     = 1020,
        ERR_FL_FILE_SAVE_AS_DLG_FAILED                  = 1021,
        ERR_FL_ABSOLUTE_TIME_OVERFLOW                   = 1022,
        ERR_FL_UNABLE_TO_OPEN_FILE                      = 1023,
        ERR_FL_UNABLE_TO_READ_FILE                      = 1024,
        ERR_FL_UNABLE_TO_WRITE_FILE                     = 1025,
        ERR_FL_UNABLE_TO_CLOSE_FILE                     = 1026,
        ERR_FL_UNABLE_TO_COPY_BLANK_DATABASE            = 1027,
        /// <summary>
        /// Values 1028 through 1057 mix ERR_FL_OMEGA names with ERR_FL_ARM_OMEGA_NONOMEGA_MISMATCH,
        /// the five ERR_FL_WIRELESS codes and ERR_FL_FIELD_WIZARD_MULTIPLE. So a numeric range test
        /// does not pick out one sub-prefix; for example, 1056
        /// ERR_FL_OMEGA_CONNECT_NO_AUTO_DATA_RESOLVE comes after the wireless run.
        /// </summary>
        ERR_FL_OMEGA_CONNECT_OPEN_FAILURE               = 1028,
        ERR_FL_OMEGA_CONNECT_TIMEOUT                    = 1029,
        ERR_FL_OMEGA_CONNECT_NO_MODULES                 = 1030,
        ERR_FL_OMEGA_CONNECT_ROUTER_FAILURE             = 1031,
        ERR_FL_OMEGA_CONNECT_ROUTER_CONFIG              = 1032,
        ERR_FL_OMEGA_CONNECT_SYSPROC_FAILURE            = 1033,
        ERR_FL_OMEGA_CONNECT_SYSPROC_CONFIG             = 1034,
        ERR_FL_OMEGA_CONNECT_ADDRESS_ADJUST             = 1035,
        ERR_FL_OMEGA_CONNECT_ADDRESS_CHANGE_FAILURE     = 1036,
        ERR_FL_OMEGA_CONNECT_SYSPROC_SEND               = 1037,
        ERR_FL_OMEGA_CONNECT_SYSPROC_RESTART            = 1038,
        ERR_FL_OMEGA_CONNECT_SITE_MISMATCH              = 1039,
        ERR_FL_OMEGA_CONNECT_BAD_MODULE                 = 1040,
        ERR_FL_OMEGA_CONNECT_TOO_MANY_MODULES           = 1041,
        ERR_FL_OMEGA_INTERROGATE_NO_DATASTORES          = 1042,
        ERR_FL_OMEGA_INTERROGATE_DATA_INCOMPLETE        = 1043,
        ERR_FL_OMEGA_CONNECT_NO_AUTO_NET_RESOLVE        = 1044,
        ERR_FL_ARM_OMEGA_NONOMEGA_MISMATCH              = 1045,
        ERR_FL_OMEGA_NETRES_MULTIPLE_SUBNETS            = 1046,
        ERR_FL_OMEGA_NETRES_MULTIPLE_SITENAMES          = 1047,
        ERR_FL_OMEGA_NETRES_ADDRESS_CONFLICT            = 1048,
        ERR_FL_OMEGA_INTERROGATE_PARTIAL_FAILURE        = 1049,
        ERR_FL_WIRELESS_COMPORT_FAIL                    = 1050,
        ERR_FL_WIRELESS_MASTER_FAIL                     = 1051,
        ERR_FL_WIRELESS_SLAVE_FAIL                      = 1052,
        ERR_FL_WIRELESS_CONNECTION_POOR                 = 1053,
        ERR_FL_WIRELESS_NOT_MASTER                      = 1054,
        ERR_FL_FIELD_WIZARD_MULTIPLE                    = 1055,
        ERR_FL_OMEGA_CONNECT_NO_AUTO_DATA_RESOLVE       = 1056,
        ERR_FL_OMEGA_CONNECT_SYSPROC_DIAG               = 1057,
        ERR_FL_BAD_ML_DATABASE                          = 1058,
        /// <summary>
        /// The twelve ERR_FL_DOPPLER codes occupy 1059 through 1070 with no other names among them.
        /// </summary>
        ERR_FL_DOPPLER_CONNECTION_FAILURE               = 1059,
        ERR_FL_DOPPLER_RETRIEVE_FAILURE                 = 1060,
        ERR_FL_DOPPLER_DOWNLOAD_RECOVER_FAILURE         = 1061,
        ERR_FL_DOPPLER_ERASE_RECORDER_FAILURE           = 1062,
        ERR_FL_DOPPLER_SET_TIME_FAILURE                 = 1063,
        ERR_FL_DOPPLER_DISCONNECT_FAILURE               = 1064,
        ERR_FL_DOPPLER_PROGRAM_DEVICE_FAILURE           = 1065,
        ERR_FL_DOPPLER_QUICK_DATA_FAILURE               = 1066,
        ERR_FL_DOPPLER_BENCH_TEST                       = 1067,
        ERR_FL_DOPPLER_FIELD_TEST                       = 1068,
        ERR_FL_DOPPLER_SLEEP                            = 1069,
        ERR_FL_DOPPLER_RESTART                          = 1070,
        /// <summary>
        /// This is the last member of the ERR_FL block. The 2105 is part of its name only; its
        /// value is 1071.
        /// </summary>
        ERR_FL_2105_NET_RES                             = 1071,

        /// <summary>
        /// The ERR_DM block starts at 2000 but, unlike ERR_FL, has gaps: 2016–2027, 2041–2044,
        /// 2075–2090, 2093–2099, 2104–2109, 2121–2139, 2143–2147, 2149, 2155–2159, 2165–2170 and
        /// 2231–2240 have no member. An int in one of these ranges still casts to ENUM_ERR_EX
        /// without error, but ToString() then returns the digits, such as "2020", instead of a
        /// name.
        /// </summary>
        ERR_DM_GENERAL_ERROR                            = 2000,
        ERR_DM_CANT_OPEN_DATABASE                       = 2001,
        ERR_DM_DATABASE_NOT_OPENED                      = 2002,
        ERR_DM_SITE_NAME_EXISTS                         = 2003,
        ERR_DM_DATABASE_FIND_FAILED                     = 2004,
        ERR_DM_DATABASE_INSERT_FAILED                   = 2005,
        ERR_DM_TABLE_CREATION_FAILED                    = 2006,
        ERR_DM_CANT_CLOSE_DATABASE                      = 2007,
        ERR_DM_CANT_OPEN_SITE_TABLE                     = 2008,
        ERR_DM_CANT_CREATE_TABLE_FIELDS                 = 2009,
        ERR_DM_CANT_CREATE_TABLE_INDEXES                = 2010,
        ERR_DM_CANT_OPEN_DEVICE_TABLE                   = 2011,
        ERR_DM_DATABASE_CLOSE_FAILED                    = 2012,
        ERR_DM_SITE_NOT_FOUND                           = 2013,
        ERR_DM_DEVICE_EXISTS                            = 2014,
        ERR_DM_DEVICE_NOT_FOUND                         = 2015,
        /// <summary>
        /// Numbering jumps from 2015 to 2028 here, leaving 2016 through 2027 free.
        /// </summary>
        ERR_DM_CANT_OPEN_SESSIONS_TABLE                 = 2028,
        ERR_DM_CANT_CREATE_SESSION                      = 2029,
        ERR_DM_BUFFER_ALREADY_ALLOCATED                 = 2030,
        ERR_DM_BAD_BUFFER_SIZE                          = 2031,
        ERR_DM_CANT_MALLOC_MEMORY                       = 2032,
        ERR_DM_BUFFER_NOT_ALLOCATED                     = 2033,
        ERR_DM_BUFFER_COMMITTED                         = 2034,
        ERR_DM_NO_DATA_IN_BUFFER                        = 2035,
        ERR_DM_NO_SESSION_NUMBER                        = 2036,
        ERR_DM_NO_DATA_TYPE                             = 2037,
        ERR_DM_NO_TABLE_NAME                            = 2038,
        ERR_DM_CANT_ADD_DATA_VALUES                     = 2039,
        ERR_DM_CANT_GET_DATABASE                        = 2040,
        /// <summary>
        /// The values 2041–2044 are skipped between ERR_DM_CANT_GET_DATABASE and this member.
        /// </summary>
        ERR_DM_CANT_UPDATE_DATA                         = 2045,
        ERR_DM_INVALID_INSERT_MODE                      = 2046,
        ERR_DM_CANT_OPEN_DATA_TYPE_TABLE                = 2047,
        ERR_DM_CANT_CREATE_DATA_TYPE                    = 2048,
        ERR_DM_CANT_OPEN_DATA_UNITS_TABLE               = 2049,
        ERR_DM_CANT_OPEN_NODES_TABLE                    = 2050,
        ERR_DM_CANT_FIND_PARENT                         = 2051,
        ERR_DM_CANT_INSERT_NODE                         = 2052,
        ERR_DM_DUPLICATE_NODE_NAME                      = 2053,
        ERR_DM_CANT_FIND_NODE                           = 2054,
        ERR_DM_CANT_DELETE_NODE                         = 2055,
        ERR_DM_CANT_RENAME_NODE                         = 2056,
        ERR_DM_CANT_UPDATE_NODE                         = 2057,
        ERR_DM_CANT_MOVE_NODE                           = 2058,
        ERR_DM_CANT_ADD_NODE                            = 2059,
        ERR_DM_CANT_FIND_SESSION                        = 2060,
        ERR_DM_CANT_FIND_ROOT                           = 2061,
        ERR_DM_NO_EVENTS_IN_BUFFER                      = 2062,
        ERR_DM_NO_EVENT_TYPE                            = 2063,
        ERR_DM_CANT_UPDATE_EVENTS                       = 2064,
        ERR_DM_CANT_ADD_EVENT_VALUES                    = 2065,
        ERR_DM_CANT_OPEN_EVENT_TYPE_TABLE               = 2066,
        ERR_DM_NO_RANGE_SPECIFIED                       = 2067,
        ERR_DM_CANT_OPEN_DATA_TABLE                     = 2068,
        ERR_DM_INVALID_CRITERIA                         = 2069,
        ERR_DM_NO_RECORDS_FOUND                         = 2070,
        ERR_DM_CANT_NAVIGATE                            = 2071,
        ERR_DM_CANT_OPEN_PARTITIONS_TABLE               = 2072,
        ERR_DM_PARTITION_EXISTS                         = 2073,
        ERR_DM_PARTITION_NOT_FOUND                      = 2074,
        /// <summary>
        /// The values 2075–2090 have no member. The two primary device codes take 2091 and 2092,
        /// and 2093–2099 are unused before 2100.
        /// </summary>
        ERR_DM_CANT_OPEN_PRIMARY_DEVICES_TABLE          = 2091,
        ERR_DM_PRIMARY_DEVICE_NOT_FOUND                 = 2092,
        /// <summary>
        /// The four codes 2100–2103 alternate get and set. The even values 2100 and 2102 are the
        /// CANT_GET names, and the odd values 2101 and 2103 are the matching CANT_SET names.
        /// </summary>
        ERR_DM_CANT_GET_DATA_POINT_SET_FLAG             = 2100,
        ERR_DM_CANT_SET_DATA_POINT_SET_FLAG             = 2101,
        ERR_DM_CANT_GET_DATA_POINT_SET_NUMBER           = 2102,
        ERR_DM_CANT_SET_DATA_POINT_SET_NUMBER           = 2103,
        /// <summary>
        /// The schedule codes run without gaps from 2110 to 2120. An add code is followed directly
        /// by its find-after-add code, as in 2112 ERR_DM_CANT_ADD_SCHEDULE_NODE followed by 2113
        /// ERR_DM_CANT_FIND_ADDED_SCHEDULE.
        /// </summary>
        ERR_DM_CANT_OPEN_SCHEDULES_TABLE                = 2110,
        ERR_DM_SCHEDULE_EXISTS                          = 2111,
        ERR_DM_CANT_ADD_SCHEDULE_NODE                   = 2112,
        ERR_DM_CANT_FIND_ADDED_SCHEDULE                 = 2113,
        ERR_DM_CANT_OPEN_SCHEDULED_ITEMS_TABLE          = 2114,
        ERR_DM_CANT_ADD_SCHEDULED_ITEM_NODE             = 2115,
        ERR_DM_CANT_FIND_ADDED_SCHEDULE_ITEM            = 2116,
        ERR_DM_CANT_DELETE_SCHEDULE_NODE                = 2117,
        ERR_DM_CANT_DELETE_SCHEDULED_ITEM_NODE          = 2118,
        ERR_DM_CANT_FIND_SCHEDULE_NODE                  = 2119,
        ERR_DM_CANT_FIND_SCHEDULED_ITEM_NODE            = 2120,
        ERR_DM_CANT_OPEN_DATASETS_TABLE                 = 2140,
        ERR_DM_CANT_CREATE_NEW_DATASET                  = 2141,
        ERR_DM_CANT_FIND_DATASET                        = 2142,
        /// <summary>
        /// 2148 stands alone, with 2143–2147 below it and 2149 above it having no member.
        /// </summary>
        ERR_DM_CANT_OPEN_DESCRIPTION_TABLE              = 2148,
        /// <summary>
        /// The FIND codes 2150–2154 and the ADD codes 2160–2164 cover the same five items in the
        /// same order. Adding 10 to a FIND value gives the ADD value for the same item; for
        /// example, 2152 ERR_DM_CANT_FIND_HISTORY pairs with 2162 ERR_DM_CANT_ADD_HISTORY.
        /// </summary>
        ERR_DM_CANT_FIND_REPORT                         = 2150,
        ERR_DM_CANT_FIND_PROGRAM_DESCRIPTION            = 2151,
        ERR_DM_CANT_FIND_HISTORY                        = 2152,
        ERR_DM_CANT_FIND_SAMPLER                        = 2153,
        ERR_DM_CANT_FIND_ALARMS                         = 2154,
        ERR_DM_CANT_ADD_REPORT                          = 2160,
        ERR_DM_CANT_ADD_PROGRAM_DESCRIPTION             = 2161,
        ERR_DM_CANT_ADD_HISTORY                         = 2162,
        ERR_DM_CANT_ADD_SAMPLER                         = 2163,
        ERR_DM_CANT_ADD_ALARMS                          = 2164,
        /// <summary>
        /// From 2171 the values continue without a gap up to 2230, sixty members in all.
        /// </summary>
        ERR_DM_CANT_FIND_SCHEDULE_TIME                  = 2171,
        ERR_DM_CANT_FIND_SCHEDULE_TASK                  = 2172,
        ERR_DM_CANT_UPDATE_SCHEDULE_TIME                = 2173,
        ERR_DM_CANT_UPDATE_SCHEDULE_TASK                = 2174,
        ERR_DM_CANT_OPEN_DATA_SET_TABLE                 = 2175,
        ERR_DM_CANT_ADD_DATA_SET                        = 2176,
        ERR_DM_CANT_FIND_DATA_SET                       = 2177,
        ERR_DM_CANT_DELETE_DATA_SET                     = 2178,
        ERR_DM_CANT_DELETE_SCHEDULE_TIME                = 2179,
        ERR_DM_CANT_DELETE_SCHEDULE_TASK                = 2180,
        ERR_DM_CANT_UPDATE_DATA_SET                     = 2181,
        ERR_DM_CANT_GET_DB_PATH                         = 2182,
        ERR_DM_CANT_CREATE_WORKSPACE                    = 2183,
        /// <summary>
        /// The transaction codes 2184–2186 follow the order begin, rollback, commit.
        /// </summary>
        ERR_DM_CANT_BEGIN_TRANSACTION                   = 2184,
        ERR_DM_CANT_ROLLBACK_TRANSACTION                = 2185,
        ERR_DM_CANT_COMMIT_TRANSACTION                  = 2186,
        ERR_DM_CANT_OPEN_DATA_TYPES_TABLE               = 2187,
        ERR_DM_CANT_CREATE_DATA_UNIT                    = 2188,
        ERR_DM_CANT_OPEN_UNITS_TABLE                    = 2189,
        ERR_DM_CANT_OPEN_GENERIC_QUANTITY_TABLE         = 2190,
        ERR_DM_CANT_CREATE_GENERIC_QUANTITY             = 2191,
        /// <summary>
        /// The ELNONO pair repeats the open-then-create order of the generic quantity pair just
        /// above it. Open is at 2192 and create at 2193, each two above its generic counterpart at
        /// 2190 and 2191.
        /// </summary>
        ERR_DM_CANT_OPEN_ELNONO_QUANTITY_TABLE            = 2192,
        ERR_DM_CANT_CREATE_ELNONO_QUANTITY                = 2193,
        ERR_DM_CANT_REMOVE_TABLE                        = 2194,
        ERR_DM_CANT_REMOVE_SITE                         = 2195,
        ERR_DM_CANT_DELETE_DEVICE                       = 2196,
        ERR_DM_CANT_ADD_DEVICE                          = 2197,
        ERR_DM_CANT_OPEN_DATA_POINTS                    = 2198,
        ERR_DM_ILLEGAL_DATA_POINTS                      = 2199,
        ERR_DM_CANT_GET_DATA_POINTS                     = 2200,
        ERR_DM_NO_DATA_POINTS                           = 2201,
        ERR_DM_CANT_ADD_DATA_POINTS_SET                 = 2202,
        ERR_DM_CANT_ADD_DATA_POINTS                     = 2203,
        ERR_DM_COPY_ONLY_GRAPHS                         = 2204,
        ERR_DM_CANT_COPY_GRAPH_FILE                     = 2205,
        /// <summary>
        /// From 2206 to 2215 the get/set pairs do not share one order, so no fixed offset links a
        /// get code to its set code. Versions run get then set (2208, 2209), the creation date runs
        /// set then get (2210, 2211), and the maintenance date runs get then set (2212, 2213).
        /// </summary>
        ERR_DM_BAD_DATABASE_VERSION                     = 2206,
        ERR_DM_CANT_GET_EXCLUSIVE_ACCESS                = 2207,
        ERR_DM_CANT_GET_VERSION_NUMBERS                 = 2208,
        ERR_DM_CANT_SET_VERSION_NUMBERS                 = 2209,
        ERR_DM_CANT_SET_CREATION_DATE                   = 2210,
        ERR_DM_CANT_GET_CREATION_DATE                   = 2211,
        ERR_DM_CANT_GET_LAST_MAINTENANCE_DATE           = 2212,
        ERR_DM_CANT_SET_LAST_MAINTENANCE_DATE           = 2213,
        ERR_DM_CANT_REPAIR_DATABASE                     = 2214,
        ERR_DM_CANT_COMPACT_DATABASE                    = 2215,
        /// <summary>
        /// ERR_DM_USER_CANCELLED_READ has a nonzero value like the failures around it. A check that
        /// treats every nonzero value as failure therefore treats this cancel as a failure too.
        /// </summary>
        ERR_DM_USER_CANCELLED_READ                      = 2216,
        ERR_DM_CANT_OPEN_MODDEV_TABLE                   = 2217,
        ERR_DM_CANT_OPEN_SYS_PROCS_TABLE                = 2218,
        ERR_DM_CANT_OPEN_MODULES_TABLE                  = 2219,
        ERR_DM_MODULE_NOT_FOUND                         = 2220,
        ERR_DM_NOT_AN_OMEGA_SITE                        = 2221,
        ERR_DM_NO_MODULES_FOUND                         = 2222,
        ERR_DM_CANT_OPEN_FLOW_DATA_TABLE                = 2223,
        ERR_DM_CANT_OPEN_VELOCITY_DATA_TABLE            = 2224,
        ERR_DM_CANT_OPEN_LEVEL_DATA_TABLE               = 2225,
        ERR_DM_CANT_OPEN_DATA_STORE_DATA_TABLE          = 2226,
        ERR_DM_SYS_PROCS_NOT_FOUND                      = 2227,
        ERR_DM_CANT_OPEN_VOLUME_DATA_TABLE              = 2228,
        ERR_DM_INCORRECT_SYS_PROC_TYPE                  = 2229,
        ERR_DM_BAD_CONFIG_FILE_FORMAT                   = 2230,
        /// <summary>
        /// The values 2231–2240 have no member. The block resumes at 2241 and ends at 2251 with
        /// ERR_DM_ALARM_NOT_FOUND, the highest ERR_DM value.
        /// </summary>
        ERR_DM_DATABASE_NOT_BLANK                       = 2241,
        ERR_DM_CANT_POPULATE_TABLE                      = 2242,
        ERR_DM_CANT_OPEN_TABLE                          = 2243,
        ERR_DM_CANT_DELETE_SESSION                      = 2244,
        ERR_DM_CANT_CREATE_MODULE                       = 2245,
        ERR_DM_CANT_CREATE_SYSPROC                      = 2246,
        /// <summary>
        /// The alarm codes alternate create and delete, with create on the odd values 2247 and 2249
        /// and the matching delete one above each, at 2248 and 2250.
        /// </summary>
        ERR_DM_CANT_CREATE_ALARM_NOTIFICATION           = 2247,
        ERR_DM_CANT_DELETE_ALARM_NOTIFICATION           = 2248,
        ERR_DM_CANT_CREATE_ALARM_GENERATION             = 2249,
        ERR_DM_CANT_DELETE_ALARM_GENERATION             = 2250,
        ERR_DM_ALARM_NOT_FOUND                          = 2251,

        /// <summary>
        /// The ERR_CS block opens with 3000–3009, 3011–3013 and 3021–3023; 3010 and 3014–3020 have
        /// no member. The sending codes 3003–3005 and the receiving codes 3006–3008 both run
        /// header, body, CRC. A receiving code is therefore the matching sending code plus 3; for
        /// example, 3004 ERR_CS_SENDING_BODY pairs with 3007 ERR_CS_RECEIVING_BODY.
        /// </summary>
        ERR_CS_GENERAL_ERROR                            = 3000,
        ERR_CS_CANT_WAKE_DEVICE                         = 3001,
        ERR_CS_BAD_HANDLE                               = 3002,
        ERR_CS_SENDING_HEADER                           = 3003,
        ERR_CS_SENDING_BODY                             = 3004,
        ERR_CS_SENDING_CRC                              = 3005,
        ERR_CS_RECEIVING_HEADER                         = 3006,
        ERR_CS_RECEIVING_BODY                           = 3007,
        ERR_CS_RECEIVING_CRC                            = 3008,
        ERR_CS_STATUS_ERROR                             = 3009,
        ERR_CS_CRC_MISMATCH                             = 3011,
        ERR_CS_BODY_SIZE_MISMATCH                       = 3012,
        ERR_CS_RECEIVED_GARBLED_PACKET                  = 3013,
        ERR_CS_COM_PORT_IS_OPEN                         = 3021,
        ERR_CS_COM_PORT_IS_CLOSED                       = 3022,
        /// <summary>
        /// ERR_CS_USER_ABORTED_OPERATION at 3023 is nonzero, so it counts as a failure, not a
        /// success, in any zero test.
        /// </summary>
        ERR_CS_USER_ABORTED_OPERATION                   = 3023,

        /// <summary>
        /// The seven entries after ERR_CS_STATUS_BASE sit at the base plus 1 through the base plus
        /// 7; for example, 3100 + 2 = 3102 is ERR_CS_INVALID_OP_CODE. The base itself is a member,
        /// so a cast of 3100 gives this name rather than an undefined value. A member added here
        /// without an explicit value would take 3101, which C# accepts silently even though
        /// ERR_CS_ERROR_CONDITION_CHECK_STAT2 already has it.
        /// </summary>
        ERR_CS_STATUS_BASE                              = 3100,

        ERR_CS_ERROR_CONDITION_CHECK_STAT2              = 3101,
        ERR_CS_INVALID_OP_CODE                          = 3102,
        ERR_CS_INVALID_CRC                              = 3103,
        ERR_CS_NO_PACKET_FLAG                           = 3104,
        ERR_CS_INTER_CHAR_TIMEOUT                       = 3105,
        ERR_CS_UNIT_IS_BUSY                             = 3106,
        /// <summary>
        /// This entry ends the 3100 run, and 3108–3199 have no member.
        /// </summary>
        ERR_CS_UNKNOWN_STATUS_ERROR                     = 3107,

        /// <summary>
        /// ERR_CS_STATUS2_BASE plays the same part for the next run: members sit at 3200 plus 1
        /// through 3200 plus 36, as 3200 + 5 = 3205 for ERR_CS_INVALID_PARTITION_SIZE.
        /// ERR_CS_UNKNOWN_STATUS2_ERROR at 3213 is not the last of them, since 3214–3236 follow it.
        /// </summary>
        ERR_CS_STATUS2_BASE                             = 3200,

        ERR_CS_INVALID_PORT                             = 3201,
        ERR_CS_INVALID_RANGE                            = 3202,
        ERR_CS_INVALID_TIME                             = 3203,
        ERR_CS_INVALID_PASSWORD                         = 3204,
        ERR_CS_INVALID_PARTITION_SIZE                   = 3205,
        ERR_CS_NO_PARTITION                             = 3206,
        ERR_CS_INVALID_BLOCK_NUMBER                     = 3207,
        ERR_CS_MEMORY_ERROR                             = 3208,
        ERR_CS_INPUT_PORT_ERROR                         = 3209,
        ERR_CS_INVALID_DIAG                             = 3210,
        ERR_CS_UNIT_LOCKED                              = 3211,
        ERR_CS_INVALID_PARTITION_NUMBER                 = 3212,
        ERR_CS_UNKNOWN_STATUS2_ERROR                    = 3213,
        ERR_CS_INVALID_SECURITY                         = 3214,
        ERR_CS_INVALID_SITEID                           = 3215,
        ERR_CS_INVALID_PARTITION_TYPE                   = 3216,
        ERR_CS_INVALID_ADDRESS                          = 3217,

        /// <summary>
        /// The values carry straight on from 3217 past the blank line. So 3218–3236 are part of the
        /// same 3200-based numbering, and nothing separates them numerically from the members
        /// above.
        /// </summary>
        ERR_CS_COMMAND_ABORT                            = 3218,
        ERR_CS_ERROR_INPUT_PORT                         = 3219,
        ERR_CS_INVALID_UNITS                            = 3220,
        ERR_CS_INVALID_NUMBER                           = 3221, // invalid quantity or # of partitions
        ERR_CS_BAD_PARTITION_NUMBER                     = 3222,
        ERR_CS_DUP_PARTITION_NUMBER                     = 3223,
        ERR_CS_INVALID_PARTITION_DELETE                 = 3224,
        ERR_CS_PARTITION_OVERFLOW                       = 3225,
        ERR_CS_INVALID_LOGGING_TYPE                     = 3226,
        ERR_CS_INVALID_DATA_WIDTH                       = 3227,
        ERR_CS_INVALID_TIME_INTERVAL                    = 3228,
        ERR_CS_INVALID_PARTION_NUMBER                   = 3229,
        ERR_CS_INVALID_PORT_NUMBER                      = 3230,
        ERR_CS_ERR_CS_PARTITION_NOT_INIT                = 3231,
        ERR_CS_PORT_MISMATCH                            = 3232,
        ERR_CS_HIGH_LOW_NA                              = 3233,
        ERR_CS_DISABLE_NA                               = 3234,
        ERR_CS_INVALID_BANK_ALARM                       = 3235,
        ERR_CS_POLARITY_NA                              = 3236,

        /// <summary>
        /// The values 3237–3300 have no member, and the four primary device codes take 3301–3304.
        /// </summary>
        ERR_CS_BAD_PRIMARY_DEVICE_TYPE                  = 3301,
        ERR_CS_BAD_PRIMARY_DEVICE_SIZE                  = 3302,
        ERR_CS_BAD_PRIMARY_DEVICE_NUMERIC_VALUE_INDEX   =  3303,
        ERR_CS_PRIMARY_DEVICE_FAILED_TABLE              = 3304,

        /// <summary>
        /// 3401 is the only member between 3305 and 3450.
        /// </summary>
        ERR_CS_EMPTY_PORT_MAP                           = 3401, // request of LookUpPortMap

        /// <summary>
        /// The values 3451–3453 form a three-member run, and the next member,
        /// ERR_CS_INDEX_OUT_OF_RANGE, is at 3476.
        /// </summary>
        ERR_CS_PARTITION_ILLEGAL_DATA_WIDTH             = 3451,
        ERR_CS_BAD_PARTITION_NUMBER_PARAMETER           = 3452,
        ERR_CS_BAD_PARTITION_BLOCK_TIME_PARAMETER       = 3453,

        ERR_CS_INDEX_OUT_OF_RANGE                       = 3476,
        ERR_CS_LOGIC_EQUATION_WRONG_TIME_FORMAT         = 3477,

        /// <summary>
        /// The ERR_CS_TAPI codes form three runs. The first is 3501–3512. The second is 3548–3558,
        /// holding the LINEERR names and ERR_CS_TAPI_UNHANDLED_LINEERR. The third is 3580–3592,
        /// holding the DISCONNECTED names. The values 3513–3547 and 3559–3579 have no member.
        /// </summary>
        ERR_CS_TAPI_NO_DEVICES_INSTALLED                = 3501,
        ERR_CS_TAPI_CALL_BEING_HANDLED                  = 3502,
        ERR_CS_TAPI_NO_VOICE_SUPPORT                    = 3503,
        ERR_CS_TAPI_NO_MAKECALL_SUPPORT                 = 3504,
        ERR_CS_TAPI_NO_DATAMODEM_SUPPORT                = 3505,
        ERR_CS_TAPI_LINE_IN_USE                         = 3506,
        ERR_CS_TAPI_WAIT_FOR_REPLY_ABORTED              = 3507,
        ERR_CS_TAPI_MEMORY_ALLOC_FAILED                 = 3508,
        ERR_CS_TAPI_LINE_REPLY_FAILURE                  = 3509,
        ERR_CS_TAPI_UNKNOWN_CALLSTATE                   = 3510,
        ERR_CS_TAPI_CANNOT_REENTER_INIT                 = 3511,
        ERR_CS_TAPI_NO_PHONE_NUMBER                     = 3512,


        ERR_CS_TAPI_LINEERR_INIFILECORRUPT              = 3548,
        ERR_CS_TAPI_LINEERR_NODRIVER                    = 3549,
        ERR_CS_TAPI_LINEERR_NOMEM                       = 3550,
        ERR_CS_TAPI_LINEERR_OPERATIONFAILED             = 3551,
        ERR_CS_TAPI_LINEERR_RESOURCEUNAVAIL             = 3552,
        ERR_CS_TAPI_LINEERR_REINIT                      = 3553,
        /// <summary>
        /// ERR_CS_TAPI_UNHANDLED_LINEERR sits inside the LINEERR run at 3554 rather than at its
        /// end, so the run's last value, 3558, is ERR_CS_TAPI_LINEERR_UNINITIALIZED.
        /// </summary>
        ERR_CS_TAPI_UNHANDLED_LINEERR                   = 3554,
        ERR_CS_TAPI_LINEERR_NOMULTIPLEINSTANCE          = 3555,
        ERR_CS_TAPI_LINEERR_INVALCARD                   = 3556,
        ERR_CS_TAPI_LINEERR_INVALLOCATION               = 3557,
        ERR_CS_TAPI_LINEERR_UNINITIALIZED               = 3558,


        /// <summary>
        /// The DISCONNECTED run ends at 3592 with ERR_CS_TAPI_DISCONNECTED_BAD_REASON, the highest
        /// ERR_CS value. Nothing is defined from 3593 up to 3999.
        /// </summary>
        ERR_CS_TAPI_DISCONNECTED_UNKNOWN                = 3580,
        ERR_CS_TAPI_DISCONNECTED_REJECTED               = 3581,
        ERR_CS_TAPI_DISCONNECTED_LOCAL_PICKUP           = 3582,
        ERR_CS_TAPI_DISCONNECTED_FORWARDED              = 3583,
        ERR_CS_TAPI_DISCONNECTED_BUSY                   = 3584,
        ERR_CS_TAPI_DISCONNECTED_NO_ANSWER              = 3585,
        ERR_CS_TAPI_DISCONNECTED_BAD_ADDRESS            = 3586,
        ERR_CS_TAPI_DISCONNECTED_UNREACHABLE            = 3587,
        ERR_CS_TAPI_DISCONNECTED_CONGESTION             = 3588,
        ERR_CS_TAPI_DISCONNECTED_INCOMPATIBLE           = 3589,
        ERR_CS_TAPI_DISCONNECTED_UNAVAILABLE            = 3590,
        ERR_CS_TAPI_DISCONNECTED_NO_DIAL_TONE           = 3591,
        ERR_CS_TAPI_DISCONNECTED_BAD_REASON             = 3592,

        /// <summary>
        /// The ERR_SC block uses 4000–4012, 4020–4024, 4030–4032, 4040–4042, 4050–4051 and
        /// 4080–4082. Each run starts on its own tens value.
        /// </summary>
        ERR_SC_GENERAL_ERROR                            = 4000,
        ERR_SC_CANT_OPEN_SITE_FILE                      = 4001,
        ERR_SC_SITE_FILE_NOT_OPEN                       = 4002,
        ERR_SC_CANT_CLOSE_SITE_FILE                     = 4003,
        ERR_SC_BAD_SITE_FILE                            = 4004,
        ERR_SC_SITE_FILE_HAS_NO_DATA                    = 4005,
        ERR_SC_CANT_CONVERT_SITE_FILE                   = 4006,
        ERR_SC_CANT_SET_SELECTED_SITE_FILES             = 4007,
        ERR_SC_CANT_SET_ALL_SITE_FILES                  = 4008,
        ERR_SC_CANT_SET_ALL_SITE_FILE_INFO              = 4009,
        ERR_SC_CANT_MOVE_TO_RECORD                      = 4010,
        ERR_SC_CANT_GET_RECORD                          = 4011,
        ERR_SC_CANT_COUNT_NO_OF_DATA_RECORDS            = 4012,
        /// <summary>
        /// The convert codes 4021–4024 and the count codes 4040–4042 share record-kind names. PREC,
        /// XPREC and OPREC appear in both runs, while PREC2 has a convert code only, so the two
        /// runs do not line up by offset.
        /// </summary>
        ERR_SC_CANT_CONVERT_DATA_RECORD                 = 4020,
        ERR_SC_CANT_CONVERT_PREC_RECORDS                = 4021,
        ERR_SC_CANT_CONVERT_PREC2_RECORDS               = 4022,
        ERR_SC_CANT_CONVERT_XPREC_RECORDS               = 4023,
        ERR_SC_CANT_CONVERT_OPREC_RECORDS               = 4024,
        ERR_SC_INVALID_DATA_RECORD_TYPE                 = 4030,
        ERR_SC_CANT_SET_SITE_DESCRIPTION                = 4031,
        ERR_SC_CANT_SET_NO_OF_DRECS                     = 4032,
        ERR_SC_CANT_COUNT_PREC_DRECS                    = 4040,
        ERR_SC_CANT_COUNT_XPREC_DRECS                   = 4041,
        ERR_SC_CANT_COUNT_OPREC_DRECS                   = 4042,
        ERR_SC_CANT_FILL_LIST_CTRL_COLUMN_HEADER        = 4050,
        ERR_SC_CANT_FILL_LIST_CTRL_ITEMS                = 4051,
        /// <summary>
        /// These three codes close the ERR_SC block; 4083–4999 have no member.
        /// </summary>
        ERR_SC_CANT_GET_CURRENT_DIR                     = 4080,
        ERR_SC_CANT_OPEN_LOG_FILE                       = 4081,
        ERR_SC_CONVERSION_FAILED                        = 4082,

        /// <summary>
        /// The ERR_NS block begins with a single member at 5000, followed by 5010–5012 for message
        /// errors; 5001–5009 are unused.
        /// </summary>
        ERR_NS_IAM_IS_UNKNOWN_TYPE                      = 5000,
        ERR_NS_MESSAGE_ERROR_BAD_ADDRESS                = 5010,
        ERR_NS_MESSAGE_ERROR_NO_NODE_RESPONSE           = 5011,
        ERR_NS_MESSAGE_ERROR_SYS_PRO_QUEUE_FULL         = 5012,
        /// <summary>
        /// The values 5020–5045 form one unbroken run of 26 codes, every one named INVALID_
        /// followed by a field name.
        /// </summary>
        ERR_NS_INVALID_LOGICAL_STATE_FIELD              = 5020,
        ERR_NS_INVALID_ELNONO_OPER_RESULT_FIELD           = 5021,
        ERR_NS_INVALID_OUTPUT_TYPE_FIELD                = 5022,
        ERR_NS_INVALID_ADDRESS_TYPE_FIELD               = 5023,
        ERR_NS_INVALID_ADDRESS_MODE_FIELD               = 5024,
        ERR_NS_INVALID_DATA_VOLUME_FIELD                = 5025,
        ERR_NS_INVALID_FILE_STATUS_FIELD                = 5026,
        ERR_NS_INVALID_DISPLAY_MODE_FIELD               = 5027,
        ERR_NS_INVALID_DATABASE_DATA_TYPE_FIELD         = 5028,
        ERR_NS_INVALID_FORMULA_CONVERSION_FIELD         = 5029,
        ERR_NS_INVALID_CONTROL_OPERATION_FIELD          = 5030,
        ERR_NS_INVALID_NODE_INFO_REQUEST_TYPE_FIELD     = 5031,
        ERR_NS_INVALID_PROCESS_QUAL_PRIMARY_FIELD       = 5032,
        ERR_NS_INVALID_PROCESS_SUB_QUAL_FIELD           = 5033,
        ERR_NS_INVALID_MESSAGE_ERROR_FIELD              = 5034,
        ERR_NS_INVALID_SYS_PRO_INFO_FIELD               = 5035,
        ERR_NS_INVALID_FILE_OPERATION_FIELD             = 5036,
        ERR_NS_INVALID_FILE_RESULTS_FIELD               = 5037,
        ERR_NS_INVALID_RESPONSE_FORMAT_TYPE_FIELD       = 5038,
        ERR_NS_INVALID_ASYNCHRONOUS_STATUS_FIELD        = 5039,
        ERR_NS_INVALID_DB_REQUEST_TYPE_FIELD            = 5040,
        ERR_NS_INVALID_REQUEST_TIME_TYPE_FIELD          = 5041,
        ERR_NS_INVALID_DIAG_TYPE_FIELD                  = 5042,
        ERR_NS_INVALID_ID_TYPE_FIELD                    = 5043,
        ERR_NS_INVALID_SYS_PROC_STATE_FIELD             = 5044,
        ERR_NS_INVALID_NODE_STATE_FIELD                 = 5045,

        /// <summary>
        /// The remaining ERR_NS members sit in three short runs: 5100–5102, 5110–5114 and
        /// 5120–5123, with 5103–5109 and 5115–5119 unused. 5123, ERR_NS_INVALID_DOMAIN, is the
        /// block's highest value.
        /// </summary>
        ERR_NS_SLTA_OPEN_FAILED                         = 5100,
        ERR_NS_SLTA_CLOSE_FAILED                        = 5101,
        ERR_NS_DOMAIN_QUERY_FAILED                      = 5102,
        ERR_NS_MAXIMUM_ACTIVE_COMMANDS_IN_USE           = 5110,
        ERR_NS_UNABLE_TO_SET_VALID_LON_ADDRESS          = 5111,
        ERR_NS_NODETALK_ERROR_FOR_LONMSGSEND            = 5112,
        ERR_NS_UNABLE_TO_PERFORM_BYTE_SWAPPING          = 5113,
        ERR_NS_COMMAND_LIST_IS_CORRUPT                  = 5114,

        ERR_NS_TIMEOUT_WAITING_FOR_THREAD               = 5120,
        ERR_NS_DISPATCHER_THREAD_DOES_NOT_EXIST         = 5121,
        ERR_NS_NO_MEMORY_FOR_NETSVR_COMMAND             = 5122,
        ERR_NS_INVALID_DOMAIN                           = 5123,

        // CONVERSION ERROR CODES
        ERR_CV_OLDSITETABLE_OPENERROR                   = 6000,
        /// <summary>
        /// Most ERR_CV entries come in triples of OLD…_OPENERROR, NEW…_OPENERROR and …_DBERROR at
        /// consecutive values. Within a triple the NEW code is the OLD code plus 1 and the DBERROR
        /// code is the OLD code plus 2, as 6008, 6009 and 6010 for partitions. This first group has
        /// four members instead, with ERR_CV_MODULEDEVICE_OPENERROR at 6002 between the NEW code
        /// and ERR_CV_SITE_DBERROR.
        /// </summary>
        ERR_CV_NEWSITETABLE_OPENERROR                   = 6001,
        ERR_CV_MODULEDEVICE_OPENERROR                   = 6002,
        ERR_CV_SITE_DBERROR                             = 6003,


        /// <summary>
        /// The device group also has four members: ERR_CV_DEVICENUMBER_MISMATCH at 6007 follows its
        /// DBERROR code.
        /// </summary>
        ERR_CV_OLDDEVICE_OPENERROR                      = 6004,
        ERR_CV_NEWDEVICE_OPENERROR                      = 6005,
        ERR_CV_DEVICE_DBERROR                           = 6006,
        ERR_CV_DEVICENUMBER_MISMATCH                    = 6007,


        ERR_CV_OLDPARTITION_OPENERROR                   = 6008,
        ERR_CV_NEWPARTITION_OPENERROR                   = 6009,
        ERR_CV_PARTITION_DBERROR                        = 6010,

        ERR_CV_OLDDESCRIPTION_OPENERROR                 = 6011,
        ERR_CV_NEWDESCRIPTION_OPENERROR                 = 6012,
        ERR_CV_DESCRIPTION_DBERROR                      = 6013,

        ERR_CV_OLDDATASETS_OPENERROR                    = 6014,
        ERR_CV_NEWDATASETS_OPENERROR                    = 6015,
        ERR_CV_DATASETS_DBERROR                         = 6016,

        /// <summary>
        /// ERR_CV_SYSPROC_OPENERROR at 6017 has no OLD, NEW or DBERROR partners, and the triples
        /// resume at 6018.
        /// </summary>
        ERR_CV_SYSPROC_OPENERROR                        = 6017,

        ERR_CV_OLDPRIMARYDEVICE_OPENERROR               = 6018,
        ERR_CV_NEWPRIMARYDEVICE_OPENERROR               = 6019,
        ERR_CV_PRIMARYDEVICE_DBERROR                    = 6020,

        ERR_CV_OLDDATAPOINTSETS_OPENERROR               = 6021,
        ERR_CV_NEWDATAPOINTSETS_OPENERROR               = 6022,
        ERR_CV_DATAPOINTSETS_DBERROR                    = 6023,

        ERR_CV_OLDDATAPOINTS_OPENERROR                  = 6024,
        ERR_CV_NEWDATAPOINTS_OPENERROR                  = 6025,
        ERR_CV_DATAPOINTS_DBERROR                       = 6026,

        ERR_CV_OLDSCHEDULE_OPENERROR                    = 6027,
        ERR_CV_NEWSCHEDULE_OPENERROR                    = 6028,
        ERR_CV_SCHEDULE_DBERROR                         = 6029,

        ERR_CV_OLDSCHEDULEDITEM_OPENERROR               = 6030,
        ERR_CV_NEWSCHEDULEDITEM_OPENERROR               = 6031,
        ERR_CV_SCHEDULEDITEM_DBERROR                    = 6032,

        ERR_CV_OLDSESSIONS_OPENERROR                    = 6033,
        ERR_CV_NEWSESSIONS_OPENERROR                    = 6034,
        ERR_CV_SESSIONS_DBERROR                         = 6035,

        ERR_CV_OLDNODES_OPENERROR                       = 6036,
        ERR_CV_NEWNODES_OPENERROR                       = 6037,
        ERR_CV_NODES_DBERROR                            = 6038,

        ERR_CV_OLDGENQUANT_OPENERROR                    = 6039,
        ERR_CV_NEWGENQUANT_OPENERROR                    = 6040,
        ERR_CV_GENQUANT_DBERROR                         = 6041,

        ERR_CV_OLDISCOQUANT_OPENERROR                   = 6042,
        ERR_CV_NEWISCOQUANT_OPENERROR                   = 6043,
        ERR_CV_ISCOQUANT_DBERROR                        = 6044,

        ERR_CV_OLDDATAUNITS_OPENERROR                   = 6045,
        ERR_CV_NEWDATAUNITS_OPENERROR                   = 6046,
        ERR_CV_DATAUNITS_DBERROR                        = 6047,

        ERR_CV_OLDDATATYPES_OPENERROR                   = 6048,
        ERR_CV_NEWDATATYPES_OPENERROR                   = 6049,
        ERR_CV_DATATYPES_DBERROR                        = 6050,

        ERR_CV_OLDERRORCODES_OPENERROR                  = 6051,
        ERR_CV_NEWERRORCODES_OPENERROR                  = 6052,
        ERR_CV_ERRORCODES_DBERROR                       = 6053,

        ERR_CV_OLDEVENTTYPES_OPENERROR                  = 6054,
        ERR_CV_NEWEVENTTYPES_OPENERROR                  = 6055,
        ERR_CV_EVENTTYPES_DBERROR                       = 6056,

        /// <summary>
        /// 6057 and 6058 are single codes between triples, and the next triple starts at 6059.
        /// </summary>
        ERR_CV_PART_CTRERROR                            = 6057,
        ERR_CV_DATAPTS_CTRERROR                         = 6058,

        ERR_CV_OLDDATA_OPENERROR                        = 6059,
        ERR_CV_NEWDATA_OPENERROR                        = 6060,
        ERR_CV_DATA_DBERROR                             = 6061,

        ERR_CV_OLDORIGDATA_OPENERROR                    = 6062,
        ERR_CV_NEWORIGDATA_OPENERROR                    = 6063,
        ERR_CV_ORIGDATA_DBERROR                         = 6064,

        ERR_CV_OLDEVENT_OPENERROR                       = 6065,
        ERR_CV_NEWEVENT_OPENERROR                       = 6066,
        ERR_CV_EVENT_DBERROR                            = 6067,

        ERR_CV_OLDORIGEVENT_OPENERROR                   = 6068,
        ERR_CV_NEWORIGEVENT_OPENERROR                   = 6069,
        ERR_CV_ORIGEVENT_DBERROR                        = 6070,

        /// <summary>
        /// From 6071 on, the members are single codes again, one per value through 6074.
        /// </summary>
        ERR_CV_NODES_LISTERROR                          = 6071,

        ERR_CV_MAP_DBERROR                              = 6072,

        ERR_CV_CANT_CREATE_BACKUP_DIRECTORY             = 6073,
        /// <summary>
        /// At 6074 this is the highest value in the enum. The trailing comma after it is legal C#
        /// and lets a member be appended without editing this line. A member added after it with no
        /// explicit value would take 6075, one more than the previous value.
        /// </summary>
        ERR_CV_CANT_MOVE_TELNOVEX_FILES                 = 6074,
    }
}
