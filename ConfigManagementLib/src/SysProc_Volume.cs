/*
 * Describes a volume (total flow) sensor built on SysProc_Sensor, with the same constructor,
 * validation and equality pattern as the other sensor processes. Validation lets the config carry
 * VI and ROV sections, and typed properties expose them as the measured address and interval plus
 * rollover settings. ChangeSPAIfMatch extends the base remapping to the VI address.
 */
using BrasaVia;
using FLResources;

using ConfigManagementSPALib;

namespace ConfigManagementLib
{
    public class SysProc_Volume : SysProc_Sensor
    {
        /// <summary>
        /// Forwards everything to the sensor base with the sub-qualifier fixed to VOLUME_SENSOR.
        /// </summary>
        public SysProc_Volume(short omegaSPID, string configFile, string calibFile, string auxDataFile, int proxyMin, int proxyMax) :
            base(omegaSPID, LorsaNor.ENUM_SUB_QUAL.VOLUME_SENSOR, configFile, calibFile, auxDataFile, proxyMin, proxyMax)
        {
        }

        public SysProc_Volume(SysProc_Volume s) :
            base(s)
        {
        }

        public override string SysProcName
        {
            get
            {
                // Only "Total Flow" and "Total Flow 2" get translated; any other name returns at
                // once unchanged.
                if (EnglishSysProcName != "Total Flow" && EnglishSysProcName != "Total Flow 2") return EnglishSysProcName;

                FLResourceManager stringMgr = new FLResourceManager();
                string ret = "";
                if (EnglishSysProcName == "Total Flow") ret = stringMgr.GetString("1_1_0_15137");
                else if (EnglishSysProcName == "Total Flow 2") ret = stringMgr.GetString("1_1_0_15138");
                // A missing or empty resource string falls back to the English name.
                if (string.IsNullOrEmpty(ret)) return EnglishSysProcName;
                return ret;
            }
        }

        protected override void ValidateConfigFile()
        {
            // Base checks run first, then the volume-specific section list is built on a fresh
            // validator.
            base.ValidateConfigFile();

            ValidateSysProcFile valObj = new ValidateSysProcFile(configFile_);
            valObj.Required("!SPN");
            // VI backs SPA and MinimumMeasurementInterval, and ROV backs RolloverValue, Positive,
            // Negative and MaximumUpdateInterval.
            valObj.Optional("!LIMITS", "!VI", "!ROV");
            valObj.Optional("!OUTPUT1", "!OUTPUT2", "!OUTPUT3", "!OUTPUT4",
                            "!DU", "!BC");
            // Proxy handling shares this validator, so it runs before End.
            ValidateIfProxy(ref valObj);
            valObj.End();
        }

        protected override void ValidateCalibFile()
        {
            base.ValidateCalibFile();

            ValidateSysProcFile valObj = new ValidateSysProcFile(calibFile_);
            // No sections are listed for the calib file beyond what the base allows, matching
            // DefaultCalibFile, which adds nothing.
            valObj.End();
        }
        protected override void ValidateAuxDataFile()
        {
            base.ValidateAuxDataFile();

            ValidateSysProcFile valObj = new ValidateSysProcFile(auxDataFile_);
            valObj.Optional("!SUBQUAL", "!DIAGNOSTIC", "!FILEIDS", "!LR", "!CKSUM");
            valObj.End();
        }


        public override string DefaultConfigFile
        {
            get
            {
                // Prepends the one required section, SPN("Total Flow"), which is also a name
                // SysProcName translates.
                return new SysProcSection_SPN("Total Flow").ToString() + base.DefaultConfigFile;
            }
        }
        public override string DefaultCalibFile
        {
            get { return base.DefaultCalibFile; }
        }

        public override SysProcBase Clone()
        {
            // Relies on the copy constructor so the clone keeps the concrete volume type.
            return new SysProc_Volume(this) as SysProcBase;
        }
        /// <summary>
        /// Hashing uses the same base state as ==, keeping equal objects' hashes equal.
        /// </summary>
        public override int GetHashCode() { return BaseHashCode(); }
        public static bool operator ==(SysProc_Volume a, SysProc_Volume b) { return BaseAreEqual(a, b); }
        public static bool operator !=(SysProc_Volume a, SysProc_Volume b) { return !(a == b); }
        public override bool Equals(object obj)
        {
            // Null and any object that is not a SysProc_Volume compare unequal.
            if (!(obj is SysProc_Volume)) return false;
            return this == ((SysProc_Volume)obj);
        }
        public override bool Equals_PhysicalVsVirtual(object obj)
        {
            if (!(obj is SysProc_Volume)) return false;
            return BasesEqual_PhysicalVsVirtual(this, ((SysProc_Volume)obj));
        }
        public DataItem LowerLimit
        {
            get { return GetConfigSection<SysProcSection_LIMITS>(true).LowerLimit; }
            set { GetConfigSection<SysProcSection_LIMITS>(true).LowerLimit = value; }
        }
        public DataItem UpperLimit
        {
            get { return GetConfigSection<SysProcSection_LIMITS>(true).UpperLimit; }
            set { GetConfigSection<SysProcSection_LIMITS>(true).UpperLimit = value; }
        }
        public SysProcAddress SPA
        {
            // This is the one VI address ChangeSPAIfMatch may rewrite.
            get { return GetConfigSection<SysProcSection_VI>(true).SPA; }
            set { GetConfigSection<SysProcSection_VI>(true).SPA = value; }
        }
        public double MinimumMeasurementInterval
        {
            get { return GetConfigSection<SysProcSection_VI>(true).MinimumMeasurementInterval; }
            set { GetConfigSection<SysProcSection_VI>(true).MinimumMeasurementInterval = value; }
        }
        public DataItem RolloverValue
        {
            get { return GetConfigSection<SysProcSection_ROV>(true).RolloverValue; }
            set { GetConfigSection<SysProcSection_ROV>(true).RolloverValue = value; }
        }
        public bool Positive
        {
            get { return GetConfigSection<SysProcSection_ROV>(true).Positive; }
            set { GetConfigSection<SysProcSection_ROV>(true).Positive = value; }
        }
        public bool Negative
        {
            get { return GetConfigSection<SysProcSection_ROV>(true).Negative; }
            set { GetConfigSection<SysProcSection_ROV>(true).Negative = value; }
        }
        public double MaximumUpdateInterval
        {
            get { return GetConfigSection<SysProcSection_ROV>(true).MaximumUpdateInterval; }
            set { GetConfigSection<SysProcSection_ROV>(true).MaximumUpdateInterval = value; }
        }
        public int BCLevel
        {
            get { return GetConfigSection<SysProcSection_BC>(true).BCLevel; }
            // Unlike the LIMITS, VI and ROV properties, this setter passes false while its getter
            // passes true.
            set { GetConfigSection<SysProcSection_BC>(false).BCLevel = value; }
        }
        /// <summary>
        /// After the base remaps its addresses, the VI address is remapped as well, when there is
        /// a VI section.
        /// </summary>
        public override void ChangeSPAIfMatch(SysProcAddress srcSPA, SysProcAddress destSPA, bool changeAuxData)
        {
            base.ChangeSPAIfMatch(srcSPA, destSPA, changeAuxData);
            // Without a VI section there is no address to remap, so the method stops after the
            // base step.
            if (!ConfigSectionExists<SysProcSection_VI>()) return;

            // The property is copied to a local because it cannot be passed by ref, then written
            // back through its setter.
            SysProcAddress SPA_tmp = SPA;
            ChangeSPAIfMatch(ref SPA_tmp, srcSPA, destSPA);
            SPA = SPA_tmp;
        }
    }
}
