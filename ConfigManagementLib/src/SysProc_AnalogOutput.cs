/*
 * Describes an analog output system processor, a sensor variant whose sub-qualifier selects one of
 * three channels. It supplies its localized name, the allowed sections of its three files,
 * copying, equality and typed access to config values. Each Validate method runs the base check
 * first and then checks its own list of tags, ending with End. The default files come unchanged
 * from the sensor base. ChangeSPAIfMatch extends the base address rewrite to the sensor input
 * address held in the SENSORINPUT section.
 */
using System.Linq;
using System.Text;
using FLResources;
using Utility;
using LorsaNor;
using ConfigManagementSPALib;

namespace ConfigManagementLib {
    public class SysProc_AnalogOutput : SysProc_Sensor {

        public SysProc_AnalogOutput(short omegaSPID, ENUM_SUB_QUAL subQual, string configFile,
            string calibFile, string auxDataFile, int proxyMin, int proxyMax) : base(omegaSPID, subQual, configFile,
               calibFile, auxDataFile, proxyMin, proxyMax) {
        }

        public SysProc_AnalogOutput(SysProc_AnalogOutput s)
            : base(s) {
        }

        /// <summary>
        /// Only the three default names "Channel 1" to "Channel 3" are localized. The resource key
        /// is chosen by SubQual, not by which name matched, so a processor named "Channel 1" with
        /// sub-qualifier ANALOG_4_20_OUT_2 gets the OUT_2 string. Any other sub-qualifier leaves s
        /// empty, so the English name is returned.
        /// </summary>
        public override string SysProcName {
            get {
                if (EnglishSysProcName != "Channel 1" && EnglishSysProcName != "Channel 2" 
                    && EnglishSysProcName != "Channel 3") {
                    return EnglishSysProcName;
                }
                FLResourceManager rm = new FLResourceManager();
                string s = "";
                switch (SubQual) {
                    case ENUM_SUB_QUAL.ANALOG_4_20_OUT_1:
                        s = rm.GetString("1_1_0_15140");
                        break;
                    case ENUM_SUB_QUAL.ANALOG_4_20_OUT_2:
                        s = rm.GetString("1_1_0_15141");
                        break;
                    case ENUM_SUB_QUAL.ANALOG_4_20_OUT_3:
                        s = rm.GetString("1_1_0_15142");
                        break;
                }
                if (string.IsNullOrEmpty(s)) {
                    return EnglishSysProcName;
                }
                return s;
            }
        }

        /// <summary>
        /// The sensor base validation runs first, and the accepted tags here are spread over
        /// several calls. ValidateIfProxy receives the validator by ref, so it may work on or
        /// replace it before End is called.
        /// </summary>
        protected override void ValidateConfigFile() {
            base.ValidateConfigFile();
            ValidateSysProcFile config = new ValidateSysProcFile(configFile_);
            config.Required("!SPN");
            config.Optional("!SENSORINPUT", "!DRR");
            config.Optional("!LIMITS");
            config.Optional("!OUTPUT1", "!OUTPUT2", "!OUTPUT3", "!OUTPUT4"
                , "!OCN", "!DU", "!BC"
                );
            ValidateIfProxy(ref config);
            config.End();
        }

        /// <summary>
        /// The calib file of this type accepts no tags of its own after the base check.
        /// </summary>
        protected override void ValidateCalibFile() {
            base.ValidateCalibFile();
            ValidateSysProcFile calib = new ValidateSysProcFile(calibFile_);
            calib.End();
        }

        protected override void ValidateAuxDataFile() {
            base.ValidateAuxDataFile(); //base first so it can read the qual
            ValidateSysProcFile auxData = new ValidateSysProcFile(auxDataFile_);
            auxData.Optional("!SUBQUAL", "!DIAGNOSTIC", "!FILEIDS", "!LR",
                "!CKSUM");
            auxData.End();
        }

        /// <summary>
        /// Both default files come straight from the sensor base.
        /// </summary>
        public override string DefaultConfigFile {
            get {
                return base.DefaultConfigFile;
            }
        }

        public override string DefaultCalibFile {
            get {
                return base.DefaultCalibFile;
            }
        }

        /// <summary>
        /// The copy constructor passes straight to the sensor base copy constructor.
        /// </summary>
        public override SysProcBase Clone() {
            return new SysProc_AnalogOutput(this);
        }

        public override int GetHashCode() {
            return BaseHashCode();
        }

        public static bool operator ==(SysProc_AnalogOutput a, SysProc_AnalogOutput b) {
            return SysProcBase.BaseAreEqual(a, b);
        }

        public static bool operator !=(SysProc_AnalogOutput a, SysProc_AnalogOutput b) {
            return !(a == b);
        }

        /// <summary>
        /// Null, or any object that is not a SysProc_AnalogOutput, gives false. Otherwise ==
        /// decides through BaseAreEqual.
        /// </summary>
        public override bool Equals(object obj) {
            if (!(obj is SysProc_AnalogOutput)) {
                return false;
            }
            return this == (SysProc_AnalogOutput)obj;
        }

        /// <summary>
        /// Don't use == here! We want a different result!
        /// </summary>
        public override bool Equals_PhysicalVsVirtual(object obj) {
            if (!(obj is SysProc_AnalogOutput)) {
                return false;
            }
            return SysProcBase.BasesEqual_PhysicalVsVirtual(this, (SysProc_AnalogOutput)obj);
        }

        #region Properties from the Config File

        /// <summary>
        /// SPA and both limits read and write the SENSORINPUT section, while ReportRate uses the
        /// DRR section.
        /// </summary>
        public SysProcAddress SPA {
            get { return GetConfigSection<SysProcSection_SENSORINPUT>(true).SPA; }
            set { GetConfigSection<SysProcSection_SENSORINPUT>(true).SPA = value; }
        }

        public double LowLimit {
            get { return GetConfigSection<SysProcSection_SENSORINPUT>(true).LowLimit; }
            set { GetConfigSection<SysProcSection_SENSORINPUT>(true).LowLimit = value; }
        }

        public double HighLimit {
            get { return GetConfigSection<SysProcSection_SENSORINPUT>(true).HighLimit; }
            set { GetConfigSection<SysProcSection_SENSORINPUT>(true).HighLimit = value; }
        }

        public int ReportRate {
            get { return GetConfigSection<SysProcSection_DRR>(true).ReportRate; }
            set { GetConfigSection<SysProcSection_DRR>(true).ReportRate = value; }
        }

        /// <summary>
        /// The getter passes true and the setter passes false to GetConfigSection, as BCLevel below
        /// also does.
        /// </summary>
        public string OCName {
            get {
                return GetConfigSection<SysProcSection_OCN>(true).OCName;
            }

            set {
                GetConfigSection<SysProcSection_OCN>(false).OCName = value;
            }
        }

        public int BCLevel {
            get {
                return GetConfigSection<SysProcSection_BC>(true).BCLevel;
            }

            set {
                GetConfigSection<SysProcSection_BC>(false).BCLevel = value;
            }
        }


        #endregion


        #region SPA Updating

        /// <summary>
        /// changeAuxData is only passed to the base. The sensor input address below, when there
        /// is a SENSORINPUT section, is updated whatever its value.
        /// </summary>
        public override void ChangeSPAIfMatch(SysProcAddress srcSPA, SysProcAddress destSPA,
            bool changeAuxData) {
            // The base update runs first. The sensor input step is skipped when no SENSORINPUT
            // section exists, so the SPA property is never read on processors without one.
            base.ChangeSPAIfMatch(srcSPA, destSPA, changeAuxData);
            if (!ConfigSectionExists<SysProcSection_SENSORINPUT>()) return;
            // A property cannot be passed by ref in C#, so the address is copied to a local and
            // handed to the ref overload. It is then written back through the setter whether or
            // not it changed.
            SysProcAddress tempSPA = SPA;
            ChangeSPAIfMatch(ref tempSPA, srcSPA, destSPA);
            SPA = tempSPA;
        }

        #endregion
    }
}
