using System;
using System.Collections.Generic;
using LorsaNor;

namespace ConfigManagementLib
{
    public class SysProcFactory
    {
        /// <summary>
        /// -1 means the range is unset; then proxy status depends only on a !SPSTATE section.
        /// </summary>
        private int minProxySPID_ = -1;
        private int maxProxySPID_ = -1;

        public void SetProxyRange(int minProxySPID, int maxProxySPID)
        {
            minProxySPID_ = minProxySPID;
            maxProxySPID_ = maxProxySPID;
        }

        private bool IsProxy(Dictionary<string, SysProcSectionBase> sections, int omegaSPID)
        {
            // If the proxy range is not set, check for a !SPSTATE
            if (minProxySPID_ != -1 && maxProxySPID_ != -1)
            {
                return omegaSPID >= minProxySPID_ && omegaSPID <= maxProxySPID_;
            }
            return sections.ContainsKey("!SPSTATE");
        }

        public SysProcBase Create(Int16 omegaSPID, ENUM_PRIMARY_QUAL primaryQual, ENUM_SUB_QUAL subQual, string configFile, string calibFile, string auxDataFile)
        {
            // Trim empty strings
            if (!String.IsNullOrEmpty(configFile) && String.IsNullOrEmpty(configFile.Trim()))
            {
                // Text made only of whitespace becomes "" so the parser returns an empty
                // dictionary for it.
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
                // Ensures the text ends with a line feed (0xA), e.g. "!SPN x" becomes "!SPN x\n",
                // so the last section sees its terminator.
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
                // Only some types receive the proxy range; the rest keep the default proxyByRange_
                // of false and rely on !SPSTATE alone.
                case ENUM_PRIMARY_QUAL.ROUTER: return new SysProc_Router(omegaSPID, configFile, calibFile, auxDataFile);

                // Sensors 
                case ENUM_PRIMARY_QUAL.LEVEL: return new SysProc_Sonde(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.ADFM: return new SysProc_ADFM(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.MODBUS: return new SysProc_Modbus(omegaSPID, configFile, calibFile, auxDataFile);

                case ENUM_PRIMARY_QUAL.FILES: return new SysProc_Files(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.TIME: return new SysProc_Time(omegaSPID, subQual, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.DATASTORAGE: return new SysProc_DataStorage(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.CONSOLE: return new SysProc_Console(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.RETREIVE: return new SysProc_Retrieval(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.DIALOUT: return new SysProc_DialOutAlarms(omegaSPID, configFile, calibFile, auxDataFile);
                case ENUM_PRIMARY_QUAL.EVAL: return new SysProc_EquationEval(omegaSPID, configFile, calibFile, auxDataFile);

                case ENUM_PRIMARY_QUAL.SENSOR:
                    // DATAPU under SENSOR, and WPWRCN under POWER, get dedicated classes; every
                    // other sub-qualifier of these falls back to the generic sensor.
                    if (subQual == ENUM_SUB_QUAL.DATAPU) return new SysProc_DataPush(omegaSPID, configFile, calibFile, auxDataFile);
                    return new SysProc_Sensor(omegaSPID, subQual, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                case ENUM_PRIMARY_QUAL.POWER:
                    if (subQual == ENUM_SUB_QUAL.WPWRCN) return new SysProc_WirelessPowerControl(omegaSPID, configFile, calibFile, auxDataFile);
                    return new SysProc_Sensor(omegaSPID, subQual, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);

                    

                // Rather than have separate sysprocs for each, each type will determine how to apply the configuration
                case ENUM_PRIMARY_QUAL.ANALOG:
                    switch (subQual)
                    {
                        
                        case ENUM_SUB_QUAL.CUSTOM: return new SysProc_Level(omegaSPID, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.VELOC: return new SysProc_Velocity(omegaSPID, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.OPENCH:
                        case ENUM_SUB_QUAL.PIPECH:
                        case ENUM_SUB_QUAL.TBRKFL:  
                            return new SysProc_Flow(omegaSPID, subQual, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.ENCROS: return new SysProc_Volume(omegaSPID, configFile, calibFile, auxDataFile,  minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.RAIN: return new SysProc_Rainfall(omegaSPID, configFile, calibFile, auxDataFile,  minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.SAMPLR: return new SysProc_Sampler(omegaSPID, configFile, calibFile, auxDataFile,  minProxySPID_, maxProxySPID_);
                        case ENUM_SUB_QUAL.CINT: // Current loop
                        case ENUM_SUB_QUAL.CLMON:
                        case ENUM_SUB_QUAL.CLCON:
                        case ENUM_SUB_QUAL.CLINT:
                        case ENUM_SUB_QUAL.CLDEL:
                        case ENUM_SUB_QUAL.CLASS:
                        case ENUM_SUB_QUAL.CLSTM:
                        case ENUM_SUB_QUAL.AVG:
                        case ENUM_SUB_QUAL.MAX:
                        case ENUM_SUB_QUAL.MIN:
                        case ENUM_SUB_QUAL.SDM:
                        case ENUM_SUB_QUAL.MED:
                        case ENUM_SUB_QUAL.FIRST:
                        case ENUM_SUB_QUAL.LAST:
                        case ENUM_SUB_QUAL.SUB1:
                        case ENUM_SUB_QUAL.SUB2:
                            return new SysProc_AnalogOutput(omegaSPID, subQual, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                        // Any ANALOG sub-qualifier not listed above is built as a generic sensor
                        // rather than an unknown process.
                        default: 
                            // This is an old configuration - use the generic_sensor sysproc
                             return new SysProc_Sensor(omegaSPID, subQual, configFile, calibFile, auxDataFile, minProxySPID_, maxProxySPID_);
                    }
                default:
                    // Unrecognised primary qualifiers keep both qualifiers, so the process type is
                    // preserved.
                    return new SysProc_Unknown(omegaSPID, primaryQual, subQual, configFile, calibFile, auxDataFile);
            }
        }
    }
}
