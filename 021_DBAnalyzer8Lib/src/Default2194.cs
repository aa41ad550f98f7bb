using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Default process set for a model 2194 device: the names, process IDs and qualifiers of
    /// ConfigManagementLib's default sysproc table for this model; the config files hold only the
    /// process name.
    /// </summary>
    public class Default2194 : DefaultDevice
    {
        public override string ModelNumber { get { return "2194"; } }

        public Default2194(long neuronID) : base(neuronID)
        {
            sysProcs_.Add(new SysProcInfo(1, ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Router\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(2, ENUM_PRIMARY_QUAL.TIME_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Time\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(3, ENUM_PRIMARY_QUAL.FILE_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Files\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(12, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLTAGE_SENSOR, "!SPN\n\"Input Voltage\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(15, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Modbus\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(20, ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"EquEval\"\n", "", ""));
        }
    }
}
