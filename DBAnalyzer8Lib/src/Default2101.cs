/*
 * Supplies the default configuration of a 2101 unit as a DefaultDevice: fixed domain, subnet and
 * node numbers, the model string, and a list of system-process entries built in the constructor.
 */
using System;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    public class Default2101 : DefaultDevice
    {        
        /// <summary>
        /// Constant overrides; each returns the same value whatever neuron ID the instance was
        /// built with.
        /// </summary>
        public override short Domain
        {
            get { return 31; }
        }

        public override short Subnet
        {
            get { return 11; }
        }

        public override short Node
        {
            get { return 5; }
        }

        override public string ModelNumber
        {
            get { return "2101"; }
        }

        /// <summary>
        /// Passes the neuron ID to the base and appends seven entries to the inherited sysProcs_
        /// list. Each gives a number, primary and sub qualifiers and three text blocks, the last
        /// empty in every entry here. Entries are added as 1, 2, 3, 14, 12, 15, 16, so list order
        /// does not follow the numbers.
        /// </summary>
        public Default2101(long neuronID) : base(neuronID)
        {
            sysProcs_.Add(new SysProcInfo(1, ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SN\n\"Field Wizard Site\"\n!NN\n\"Field Wizard\"\n!SPN\n\"Router\"\n!WP\n19200,120,5,3,70,15\n", "!NURON\n0,3,2,3,4,0\n", ""));
            sysProcs_.Add(new SysProcInfo(2, ENUM_PRIMARY_QUAL.TIME_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Time\"\n", "!TCD\n0,0,0\n", ""));
            sysProcs_.Add(new SysProcInfo(3, ENUM_PRIMARY_QUAL.FILE_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Files\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(14, ENUM_PRIMARY_QUAL.CONSOLE_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Console\"\n!LITEMD\n0\n", "!LCDBIAS\n4100\n", ""));
            sysProcs_.Add(new SysProcInfo(12, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLTAGE_SENSOR, "!SPN\n\"Input Voltage\"\n!DU\n\"volts\",0\n!LIMITS\n8,7.0,3,2,1,0,\"volts\",8,16.0,3,2,1,0,\"volts\"\n!OUTPUT1\n0.0.0.0.4.0.0.0\n86400,86400\n0,0\n0,\n", "", ""));
            sysProcs_.Add(new SysProcInfo(15, ENUM_PRIMARY_QUAL.RETRIEVAL_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Data Retrieval\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(16, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Modbus\"\n", "", ""));
        }
    }
}
