using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Default process set for a model 2150 device: the names, process IDs and qualifiers of
    /// ConfigManagementLib's default sysproc table for this model; the config files hold only the
    /// process name.
    /// </summary>
    public class Default2150 : DefaultDevice
    {
        public override string ModelNumber { get { return "2150"; } }

        public Default2150(long neuronID) : base(neuronID)
        {
            sysProcs_.Add(new SysProcInfo(1, ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Router\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(2, ENUM_PRIMARY_QUAL.TIME_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Time\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(3, ENUM_PRIMARY_QUAL.FILE_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Files\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(4, ENUM_PRIMARY_QUAL.DATA_BASE_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Data Storage\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(5, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.LEVEL_SENSOR, "!SPN\n\"Level\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(6, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VELOCITY_SENSOR, "!SPN\n\"Velocity\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(7, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.FLOW_SENSOR, "!SPN\n\"Flow Rate\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(9, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLUME_SENSOR, "!SPN\n\"Total Flow\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(12, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLTAGE_SENSOR, "!SPN\n\"Input Voltage\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(13, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.TEMP_SENSOR, "!SPN\n\"Temperature\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(16, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.RAIN_GAUGE, "!SPN\n\"Rainfall\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(8, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.FLOW_SENSOR, "!SPN\n\"Flow Rate 2\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(10, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.VOLUME_SENSOR, "!SPN\n\"Total Flow 2\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(19, ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"EquEval\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(15, ENUM_PRIMARY_QUAL.MODBUS_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, "!SPN\n\"Modbus\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(22, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER, "!SPN\n\"Velocity Signal\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(24, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER, "!SPN\n\"Velocity Spectrum\"\n", "", ""));
            sysProcs_.Add(new SysProcInfo(60, ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, ENUM_SUB_QUAL.WIRELESS_POWER, "!SPN\n\"Vel Spectrum Ratio\"\n", "", ""));
        }
    }
}
