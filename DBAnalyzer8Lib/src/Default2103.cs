/*
 * Supplies the default configuration of a 2103 unit as a DefaultDevice: fixed domain, subnet, node
 * and model number, plus ten system-process entries built in the constructor. It shares domain 31
 * with Default2101 but uses subnet 2 and node 3.
 */
using System.Collections.Generic;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    public class Default2103 : DefaultDevice
    {        
        /// <summary>
        /// Constant overrides, independent of the neuron ID passed to the constructor.
        /// </summary>
        public override short Domain
        {
            get { return 31; }
        }

        public override short Subnet
        {
            get { return 2; }
        }

        public override short Node
        {
            get { return 3; }
        }

        override public string ModelNumber
        {
            get { return "2103"; }
        }

        /// <summary>
        /// Appends ten entries numbered 1, 2, 3, 12, 14 and 15 to 19, in ascending order. Numbers
        /// are per model: 14 is an alarm entry here but a console entry in Default2101, and 15 is
        /// Modbus here but data retrieval there. Sensor entries 12 and 19 differ by sub qualifier
        /// (VOLTAGE_SENSOR versus WIRELESS_POWER), while entry 17 shares WIRELESS_POWER under the
        /// actuator qualifier. The third text block is empty in every entry.
        /// </summary>
        public Default2103(long neuronID) : base(neuronID)
        {
            sysProcs_.Add(new SysProcInfo(1, ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SN\n\"2100 Series Site\"\n!NN\n\"2103 Modem Module\"\n!SPN\n\"Router\"\n!SCH\n1,01/01/2006,01:00:00,01/01/2006,01:01:00,60\n", "!NURON\n0,3,2,3,4,0\n", ""));
            sysProcs_.Add(new SysProcInfo(2, ENUM_PRIMARY_QUAL.TIME_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Time\"\n", "!TCD\n0,0,0\n", ""));
            sysProcs_.Add(new SysProcInfo(3, ENUM_PRIMARY_QUAL.FILE_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Files\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(12, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLTAGE_SENSOR, "!SPN\n\"Input Voltage\"\n!DU\n\"volts\",0\n!LIMITS\n8,7.0,3,2,1,0,\"volts\",8,16.0,3,2,1,0,\"volts\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(14, ENUM_PRIMARY_QUAL.ALARM_SYS_PRO, ENUM_SUB_QUAL.DIALOUT_ALARM, "!SPN\n\"Alarm\"\n!PGR\n0,\"Pager List\",10,5\n\"\",\"\",\"7E1\",\"\",\"\"\n\"\",\"\",\"7E1\",\"\",\"\"\n\"\",\"\",\"7E1\",\"\",\"\"\n\"\",\"\",\"7E1\",\"\",\"\"\n\"\",\"\",\"7E1\",\"\",\"\"\n!CND\n\"A\",\">=\",0.31.2.1.5.0.0.0,8,0.500,\"Hyst\",8,0.050,900\n!EQU\n0,\"A=\",\"Auto\",\"Auto\"\n!ALM\n0,\"Alarm\",\"A\",\"G\",\"S\",0,\"Txt\",\"\",0\n", "", ""));
            sysProcs_.Add(new SysProcInfo(15, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Modbus\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(16, ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"EquEval\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(17, ENUM_PRIMARY_QUAL.ACTUATOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER, "!SPN\n\"Wireless Power\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(18, ENUM_PRIMARY_QUAL.DPUSH_SYS_PRO, ENUM_SUB_QUAL.PUSH_1XRTT, "!SPN\n\"Data Push\"\n", "!NET\n\"???\"\n\n", ""));
            sysProcs_.Add(new SysProcInfo(19, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER, "!SPN\n\"Wireless Signal\"\n!DU\n\"%\",0\n!LIMITS\n8,0.0,3,2,1,0,\"%\",8,100.0,3,2,1,0,\"%\"\n", "", ""));
        }
    }
}
