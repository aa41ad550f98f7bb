/*
 * Maps a primary qualifier, plus its sub qualifier where one is needed, to a single extended
 * system-process type. The one method is static and keeps no state, so the same pair of inputs
 * always gives the same result. The primary qualifier picks the branch. The sub qualifier is read
 * only in the time, sensor, data-push and actuator branches, and every other branch ignores it.
 * Anything unmatched falls back to SYS_PROC_TYPE_UNKNOWN at the outer level, or to
 * SYS_PROC_TYPE_GENERIC_SENSOR inside the sensor, data-push and actuator branches.
 */
using System;



namespace LorsaNor
{
    public static class SysProcUtil
    {
        /// <summary>
        /// Inside this class the simple name Convert refers to this method, so any use of the
        /// System.Convert helpers here has to be written with its full name.
        /// </summary>
        public static ENUM_SYS_PROC_TYPE_EX Convert(ENUM_PRIMARY_QUAL eProcessQualPrimary, ENUM_SUB_QUAL eProcessSubQual)
        {

            switch (eProcessQualPrimary)
            {
                case ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_ROUTER);
                case ENUM_PRIMARY_QUAL.SONDE_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_SONDE);
                case ENUM_PRIMARY_QUAL.ADFM_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_ADFM);
                case ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_MODBUS);
                case ENUM_PRIMARY_QUAL.FILE_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_FILE_SYSTEM);
                case ENUM_PRIMARY_QUAL.TIME_SYS_PRO:
                    // Example: (TIME_SYS_PRO, MASTER_PROCESS) gives RTC_MASTER and (TIME_SYS_PRO,
                    // SLAVE_PROCESS) gives RTC_SLAVE; any other sub qualifier, sensor kinds
                    // included, gives plain RTC.
                    if (eProcessSubQual == ENUM_SUB_QUAL.MASTER_PROCESS)
                        return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_RTC_MASTER);
                    else
                        if (eProcessSubQual == ENUM_SUB_QUAL.SLAVE_PROCESS)
                        return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_RTC_SLAVE);
                    else
                        return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_RTC);
                case ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO:
                    // Here only the sub qualifier decides the result; stacked case labels share
                    // the single return beneath them, and every group ends in a return.
                    switch (eProcessSubQual)
                    {
                        case ENUM_SUB_QUAL.LEVEL_SENSOR:
                            return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_LEVEL);
                        case ENUM_SUB_QUAL.VELOCITY_SENSOR:
                            return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_VELOCITY);
                        case ENUM_SUB_QUAL.FLOW_SENSOR:
                        // All three flow variants collapse into one FLOW type, so the result
                        // cannot tell them apart; a caller that needs the variant has to keep the
                        // sub qualifier.
                        case ENUM_SUB_QUAL.AV_FLOW_SENSOR:
                        case ENUM_SUB_QUAL.HA_HB_FLOW_SENSOR:
                            return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_FLOW);
                        case ENUM_SUB_QUAL.VOLUME_SENSOR:
                            return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_VOLUME);
                        case ENUM_SUB_QUAL.RAIN_GAUGE:
                            return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_RAINFALL);
                        case ENUM_SUB_QUAL.SAMPLER_EVENT:
                            return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_SAMPLER);
                        // All sixteen 4-20 output sub qualifiers map to one OUTPUT_CHANNEL type,
                        // and the channel number is not carried in the result.
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_1:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_2:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_3:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_4:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_5:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_6:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_7:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_8:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_9:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_10:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_11:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_12:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_13:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_14:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_15:
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_16:
                            return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_OUTPUT_CHANNEL);
                        // These labels share the default body, so each of them, and any sub
                        // qualifier not named in this switch, yields GENERIC_SENSOR; listing them
                        // does not change the result.
                        case ENUM_SUB_QUAL.PH_SENSOR:
                        case ENUM_SUB_QUAL.NODE_DATA_BASE:
                        case ENUM_SUB_QUAL.NETWORK_DATA_BASE:
                        case ENUM_SUB_QUAL.MASTER_PROCESS:
                        case ENUM_SUB_QUAL.SLAVE_PROCESS:
                        case ENUM_SUB_QUAL.VOLTAGE_SENSOR:
                        case ENUM_SUB_QUAL.DIALOUT_ALARM:
                        case ENUM_SUB_QUAL.FIXED_FLOW_PACING:
                        case ENUM_SUB_QUAL.PO4_P_CONC_SENSOR:
                        case ENUM_SUB_QUAL.NH4_N_CONC_SENSOR:
                        case ENUM_SUB_QUAL.NO3_N_CONC_SENSOR:
                        case ENUM_SUB_QUAL.SAC_SENSOR:
                        case ENUM_SUB_QUAL.COD_CONC_SENSOR:
                        case ENUM_SUB_QUAL.TOC_CONC_SENSOR:
                        case ENUM_SUB_QUAL.SLUDGE_VOLUME_SENSOR:
                        case ENUM_SUB_QUAL.TOTAL_SOLIDS_SENSOR:
                        case ENUM_SUB_QUAL.SLUDGE_INDEX_SENSOR:
                        case ENUM_SUB_QUAL.TURBIDITY_SENSOR:
                        case ENUM_SUB_QUAL.LOAD_SENSOR:
                        // BT 3.1.1, reports as Remote Power, n/a to FL3
                        // BT 5.0, Reports as PUSH Power, mapped to Remote Power in FL3
                        case ENUM_SUB_QUAL.WIRELESS_POWER:
                        case ENUM_SUB_QUAL.SAMPLER_ENABLE:
                        // BT 3.2 I/O Module, mapped to Data Push in FL3. Shouldn't
                        // actually be reporting in any module monitoring functionality,
                        // just logged as site info.
                        case ENUM_SUB_QUAL.PUSH_1XRTT:
                        default:
                            return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_GENERIC_SENSOR);
                    }
                // The data storage, console, retrieval, alarm and equation branches return a fixed
                // type whatever the sub qualifier is.
                case ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_DATA_STORAGE);
                case ENUM_PRIMARY_QUAL.CONSOLE_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_CONSOLE);
                case ENUM_PRIMARY_QUAL.RETRIEVAL_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_RETRIEVAL);
                // DIALOUT_ALARM as a sub qualifier under SENSOR_SYS_PRO gives GENERIC_SENSOR; only
                // this primary qualifier yields DIALOUT_ALARMS.
                case ENUM_PRIMARY_QUAL.ALARM_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_DIALOUT_ALARMS);
                case ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_EQUATION_EVAL);
                case ENUM_PRIMARY_QUAL.DPUSH_SYS_PRO:
                    // The same sub qualifier can give different results in different branches:
                    // (DPUSH_SYS_PRO, PUSH_1XRTT) gives DATA_PUSH, but (SENSOR_SYS_PRO,
                    // PUSH_1XRTT) gives GENERIC_SENSOR. Any other sub qualifier here also gives
                    // GENERIC_SENSOR.
                    if (eProcessSubQual == ENUM_SUB_QUAL.PUSH_1XRTT)
                    {
                        return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_DATA_PUSH);
                    }
                    else
                    {
                        return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_GENERIC_SENSOR);
                    }
                case ENUM_PRIMARY_QUAL.ACTUATOR_SYS_PRO:
                    // Only WIRELESS_POWER yields WPC here, while under SENSOR_SYS_PRO the same sub
                    // qualifier gives GENERIC_SENSOR; any other actuator sub qualifier also falls
                    // back to GENERIC_SENSOR.
                    if (eProcessSubQual == ENUM_SUB_QUAL.WIRELESS_POWER)
                    {
                        return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_WPC);
                    }
                    else
                    {
                        return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_GENERIC_SENSOR);
                    }
                // BT 4.0 Modem system process (PPP/WiFi)
                case ENUM_PRIMARY_QUAL.MODEM_SYS_PRO:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_MODEM);
                // Any primary qualifier without a case above, including numeric values outside the
                // enum's named members, yields UNKNOWN instead of throwing.
                default:
                    return (ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_UNKNOWN);
            }
        }
    }
}
