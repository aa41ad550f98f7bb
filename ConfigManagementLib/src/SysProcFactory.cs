/*
 * Builds the SysProcBase subclass that matches a primary and sub qualifier pair from the three
 * file texts. Create first normalizes each text: whitespace-only text becomes empty, and other
 * non-empty text gets a trailing newline. It then switches on primaryQual, and for sensor,
 * data-push and actuator qualifiers also on subQual. The range stored by SetProxyRange goes only
 * to the subclasses whose constructors accept it. Primary qualifiers with no case give
 * SysProc_Unknown.
 */
using System;
using System.Collections.Generic;
using LorsaNor;

namespace ConfigManagementLib
{
    public class SysProcFactory
    {
        /// <summary>
        /// -1 marks a bound as unset; both bounds start unset until SetProxyRange is called.
        /// </summary>
        private int minProxySPID_ = -1;
        private int maxProxySPID_ = -1;

        public void SetProxyRange(int minProxySPID, int maxProxySPID)
        {
            minProxySPID_ = minProxySPID;
            maxProxySPID_ = maxProxySPID;
        }

        /// <summary>
        /// When both bounds are set, the range alone decides: with 100 to 199, id 150 is a proxy
        /// and id 50 is not, even if a !SPSTATE section exists. SysProcBase.IsProxy instead ORs the
        /// two tests.
        /// </summary>
        private bool IsProxy(Dictionary<string, SysProcSectionBase> sections, int omegaSPID)
        {
            // If the proxy range is not set, check for a !SPSTATE
            if (minProxySPID_ != -1 && maxProxySPID_ != -1)
            {
                return omegaSPID >= minProxySPID_ && omegaSPID <= maxProxySPID_;
            }
            return sections.ContainsKey("!SPSTATE");
        }

        /// <summary>
        /// Null texts are passed on as null; both normalizing steps skip them.
        /// </summary>
        public SysProcBase Create(Int16 omegaSPID, ENUM_PRIMARY_QUAL primaryQual, ENUM_SUB_QUAL subQual, string configFile, string calibFile, string auxDataFile)
        {
            // Trim empty strings
            if (!String.IsNullOrEmpty(configFile) && String.IsNullOrEmpty(configFile.Trim()))
            {
                configFile = "";
            }
            if (!String.IsNullOrEmpty(calibFile) && String.IsNullOrEmpty(calibFile.Trim()))
            {
                calibFile = "";
            }
            if (!String.IsNullOrEmpty(auxDataFile) && String.IsNullOrEmpty(auxDataFile.Trim()))
            {
                auxDataFile = "";
            }

            // Making sure the return isn't missing
            if (!String.IsNullOrEmpty(configFile) && configFile[configFile.Length - 1] != 0xA)
            {
                configFile += "\n";
            }
            if (!String.IsNullOrEmpty(calibFile) && calibFile[calibFile.Length - 1] != 0xA)
            {
                calibFile += "\n";
            }
            if (!String.IsNullOrEmpty(auxDataFile) && auxDataFile[auxDataFile.Length - 1] != 0xA)
            {
                auxDataFile += "\n";
            }

            switch (primaryQual)
            {
                // Router, sonde, ADFM, Modbus and the other fixed cases below take no proxy range,
                // so their proxy flag comes only from a !SPSTATE section.
                case ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO: return new SysProc_Router(omegaSPID, configFile, calibFile, auxDataFile);

                // Sensors 
                case ENUM_PRIMARY_QUAL.SONDE_SYS_PRO: return new SysProc_Sonde(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.ADFM_SYS_PRO: return new SysProc_ADFM(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO: return new SysProc_Modbus(omegaSPID, configFile, calibFile, auxDataFile);

                case ENUM_PRIMARY_QUAL.FILE_SYS_PRO: return new SysProc_Files(omegaSPID, configFile, calibFile, auxDataFile);
                // Time processes also receive the sub qualifier; most others in this group do not.
                case ENUM_PRIMARY_QUAL.TIME_SYS_PRO: return new SysProc_Time(omegaSPID, subQual, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO: return new SysProc_DataStorage(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.CONSOLE_SYS_PRO: return new SysProc_Console(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.RETRIEVAL_SYS_PRO: return new SysProc_Retrieval(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.ALARM_SYS_PRO: return new SysProc_DialOutAlarms(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO: return new SysProc_EquationEval(omegaSPID, configFile, calibFile, auxDataFile);

                case ENUM_PRIMARY_QUAL.DPUSH_SYS_PRO:
                    // PUSH_1XRTT under DPUSH, and WIRELESS_POWER under ACTUATOR, get dedicated classes; every
                    // other sub-qualifier of these falls back to the generic sensor.
                    if (subQual == ENUM_SUB_QUAL.PUSH_1XRTT) return new SysProc_DataPush(omegaSPID, configFile, calibFile, auxDataFile);
                    // The generic sensor receives the sub qualifier and the proxy range.
                    return new SysProc_Sensor(omegaSPID, subQual, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                case ENUM_PRIMARY_QUAL.ACTUATOR_SYS_PRO:
                    if (subQual == ENUM_SUB_QUAL.WIRELESS_POWER) return new SysProc_WirelessPowerControl(omegaSPID, configFile, calibFile, auxDataFile);
                    return new SysProc_Sensor(omegaSPID, subQual, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);

                    

                // Rather than have separate sysprocs for each, each type will determine how to apply the configuration
                case ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO:
                    // Sub qualifiers with no case of their own fall to the default and still build
                    // a generic sensor, not SysProc_Unknown.
                    switch (subQual)
                    {
                        
                        case ENUM_SUB_QUAL.LEVEL_SENSOR: return new SysProc_Level(omegaSPID, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.VELOCITY_SENSOR: return new SysProc_Velocity(omegaSPID, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                        // The three flow kinds share one class, which is given subQual to tell
                        // them apart.
                        case ENUM_SUB_QUAL.FLOW_SENSOR:
                        case ENUM_SUB_QUAL.AV_FLOW_SENSOR:
                        case ENUM_SUB_QUAL.HA_HB_FLOW_SENSOR:  
                            return new SysProc_Flow(omegaSPID, subQual, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.VOLUME_SENSOR: return new SysProc_Volume(omegaSPID, configFile, calibFile, auxDataFile,  minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.RAIN_GAUGE: return new SysProc_Rainfall(omegaSPID, configFile, calibFile, auxDataFile,  minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.SAMPLER_EVENT: return new SysProc_Sampler(omegaSPID, configFile, calibFile, auxDataFile,  minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.ANALOG_4_20_OUT_1: // Current loop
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
                            // All sixteen output channels share one class; the channel is carried
                            // by subQual.
                            return new SysProc_AnalogOutput(omegaSPID, subQual, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                        default: 
                            // This is an old configuration - use the generic_sensor sysproc
                             return new SysProc_Sensor(omegaSPID, subQual, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                    }
                default:
                    // Keeps both qualifiers, so an unrecognized process can still be rebuilt with
                    // the same identity.
                    return new SysProc_Unknown(omegaSPID, primaryQual, subQual, configFile, calibFile, auxDataFile);
            }
        }
    }
}
