/*
 * Describes one system processor of the ADFM primary qualifier with no sub-type. It supplies its
 * display name, the sections each of its three files may hold, a default config file, copying,
 * equality and typed access to config values. Each Validate method lists the section tags its file
 * accepts and then calls End. The default config text is built from section objects appended in a
 * fixed order. Each property getter and setter fetches the matching config section by type through
 * GetConfigSection and reads or writes one field on it.
 */
using System.Linq;
using System.Text;
using FLResources;
using Utility;
using LorsaNor;
using ConfigManagementSPALib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib {
    public class SysProc_ADFM : SysProcBase {
        public SysProc_ADFM(short omegaSPID, string configFile, string calibFile, string auxDataFile)
            : base(omegaSPID, ENUM_PRIMARY_QUAL.ADFM_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE, configFile,
                   calibFile, auxDataFile) {
        }

        public SysProc_ADFM(SysProc_ADFM s)
            : base(s) {
        }

        /// <summary>
        /// The English name is returned unchanged whenever it is anything other than "ADFM". Only
        /// that default name is swapped for the resource string, and a null or empty lookup result
        /// falls back to the English name.
        /// </summary>
        public override string SysProcName {
            get {
                if (EnglishSysProcName != "ADFM") {
                    return EnglishSysProcName;
                }
                FLResourceManager rm = new FLResourceManager();
                string s = rm.GetString("0_1_0_15149");
                if (string.IsNullOrEmpty(s)) {
                    return EnglishSysProcName;
                }
                return s;
            }
        }

        /// <summary>
        /// Only the SPN section is required. The three ADFM sections may each be left out, and End
        /// comes after every accepted tag has been listed.
        /// </summary>
        protected override void ValidateConfigFile() {
            ValidateSysProcFile config = new ValidateSysProcFile(configFile_);
            config.Required("!SPN");
            config.Optional("!ADFM_STATE", "!ADFM_COM", "!ADFM_PUSH");
            config.End();
        }

        /// <summary>
        /// The calib file accepts no section tags at all before End.
        /// </summary>
        protected override void ValidateCalibFile() {
            ValidateSysProcFile calib = new ValidateSysProcFile(calibFile_);
            calib.End();
        }

        protected override void ValidateAuxDataFile() {
            ValidateSysProcFile auxData = new ValidateSysProcFile(auxDataFile_);
            auxData.Optional("!SUBQUAL",
                "!DIAGNOSTIC", "!FILEIDS", "!CKSUM");
            auxData.End();
        }

        /// <summary>
        /// Appends the ToString output of four sections in the order SPN, STATE, PUSH, COM. State
        /// and push start as false, and the port is set to 9600 baud, eight data bits, no parity
        /// and one stop bit.
        /// </summary>
        public override string DefaultConfigFile {
            get {
                SysProcSection_SPN spnSection = new SysProcSection_SPN("ADFM");
                SysProcSection_ADFM_STATE stateSection = new SysProcSection_ADFM_STATE(false);
                SysProcSection_ADFM_PUSH pushSection = new SysProcSection_ADFM_PUSH(false);
                SysProcSection_ADFM_COM comSection = new SysProcSection_ADFM_COM(9600, COM_BITS.EIGHT,
                    COM_PARITY.NONE, COM_STOP.ONE);

                StringBuilder sb = new StringBuilder();
                sb.Append(spnSection.ToString());
                sb.Append(stateSection.ToString());
                sb.Append(pushSection.ToString());
                sb.Append(comSection.ToString());
                return sb.ToString();
            }
        }

        public override string DefaultCalibFile {
            get {
                return "";
            }
        }
        public override SysProcBase Clone() {
            return new SysProc_ADFM(this);
        }

        /// <summary>
        /// The hash and the == operator both go through base helpers, which keeps GetHashCode, ==
        /// and Equals tied to the base's notion of equality.
        /// </summary>
        public override int GetHashCode() {
            return BaseHashCode();
        }

        public static bool operator ==(SysProc_ADFM a, SysProc_ADFM b) {
            return SysProcBase.BaseAreEqual(a, b);
        }

        public static bool operator !=(SysProc_ADFM a, SysProc_ADFM b) {
            return !(a == b);
        }

        /// <summary>
        /// Null, or any object that is not a SysProc_Console's sibling type SysProc_ADFM, gives
        /// false before the cast. Otherwise == decides through the base helper.
        /// </summary>
        public override bool Equals(object obj) {
            if (!(obj is SysProc_ADFM)) {
                return false;
            }
            return this == (SysProc_ADFM)obj;
        }

        /// <summary>
        /// Don't use == here! We want a different result!
        /// </summary>
        public override bool Equals_PhysicalVsVirtual(object obj) {
            if (!(obj is SysProc_ADFM)) {
                return false;
            }
            return SysProcBase.BasesEqual_PhysicalVsVirtual(this, (SysProc_ADFM)obj);
        }

        #region Properties from the Config File

        /// <summary>
        /// Each property below fetches its section by type on every access and passes true in both
        /// getter and setter. The four COM properties all read and write the one COM section type.
        /// </summary>
        public bool State {
            get { return GetConfigSection<SysProcSection_ADFM_STATE>(true).State; }
            set { GetConfigSection<SysProcSection_ADFM_STATE>(true).State = value; }
        }

        public int BaudRate {
            get { return GetConfigSection<SysProcSection_ADFM_COM>(true).BaudRate; }
            set { GetConfigSection<SysProcSection_ADFM_COM>(true).BaudRate = value; }
        }

        public COM_BITS ComBits {
            get { return GetConfigSection<SysProcSection_ADFM_COM>(true).ComBits; }
            set { GetConfigSection<SysProcSection_ADFM_COM>(true).ComBits = value; }
        }

        public COM_PARITY ComParity {
            get { return GetConfigSection<SysProcSection_ADFM_COM>(true).ComParity; }
            set { GetConfigSection<SysProcSection_ADFM_COM>(true).ComParity = value; }
        }

        public COM_STOP ComStop {
            get { return GetConfigSection<SysProcSection_ADFM_COM>(true).ComStop; }
            set { GetConfigSection<SysProcSection_ADFM_COM>(true).ComStop = value; }
        }

        public bool Push {
            get { return GetConfigSection<SysProcSection_ADFM_PUSH>(true).Push; }
            set { GetConfigSection<SysProcSection_ADFM_PUSH>(true).Push = value; }
        }

        #endregion
    }
}
