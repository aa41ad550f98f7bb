/*
 * Describes a velocity sensor as a SysProc_Sensor whose settings are text sections spread over a
 * config, a calib and an aux data file. The constructors either take existing file text or, in the
 * factory form, build a config from name, state, type and source sections, with empty calib and
 * aux text. Each validation override runs the base checks first, then lists the sections this type
 * accepts in that file. Typed properties read and write single sections, and ChangeSPAIfMatch uses
 * them to rewrite the level and temperature addresses after the base has remapped its own.
 */
using System;
using FLResources;

using ConfigManagementSPALib;
using BrasaVia;

namespace ConfigManagementLib
{
    public class SysProc_Velocity : SysProc_Sensor
    {
        /// <summary>
        /// Passes the file texts and proxy range straight to the sensor base, fixing the
        /// sub-qualifier to VELOCITY_SENSOR.
        /// </summary>
        public SysProc_Velocity(short omegaSPID, string configFile, string calibFile, string auxDataFile, int proxyMin, int proxyMax) :
            base(omegaSPID, LorsaNor.ENUM_SUB_QUAL.VELOCITY_SENSOR, configFile, calibFile, auxDataFile, proxyMin, proxyMax)
        {
        }

        /// <summary>
        /// Copy constructor; Clone relies on it to produce an instance of the same concrete type.
        /// </summary>
        public SysProc_Velocity(SysProc_Velocity s) :
            base(s)
        {
        }

        //-------------------------------------FACTORY------------------------------------------\\

        public SysProc_Velocity(short omegaSPID, string sensorName, SysProcAddress modbusSPA, int deviceID, int deviceIndex) :
            base(omegaSPID, LorsaNor.ENUM_SUB_QUAL.VELOCITY_SENSOR,
                 new SysProcSection_SPN(string.IsNullOrEmpty(sensorName) ? "Velocity" : sensorName).ToString() +
                 new SysProcSection_SPSTATE(true).ToString() +
                 new SysProcSection_PTYPE(LorsaNor.ENUM_SUB_QUAL.VELOCITY_SENSOR).ToString() +
                 new SysProcSection_SOURCE(0, modbusSPA, "DEVICE", deviceID, deviceIndex).ToString(), // config file
                 "", // calib file
                 "") // aux data file
        {
        }

        //------------------------------IMPLEMENT ABSTRACT METHODS------------------------------\\

        public override string SysProcName
        {
            // Only two English names are localized: any name starting with "ADFM" (for example
            // "ADFM Velocity") maps to FLStrings.ADFM_VELOCITY, and exactly "Velocity" maps to a
            // resource lookup. Every other name, such as "Velocity 2", is returned unchanged. The
            // prefix test runs first, so it wins over the exact match.
            get
            {
                string ret = "";
                if (EnglishSysProcName.StartsWith("ADFM")) ret = FLStrings.ADFM_VELOCITY;
                else if (EnglishSysProcName == "Velocity") ret = new FLResourceManager().GetString("1_1_0_15127");
                else return EnglishSysProcName;

                // A null or empty translation falls back to the English name, so the result is
                // never empty just because a resource is missing.
                if (string.IsNullOrEmpty(ret)) return EnglishSysProcName;
                return ret;
            }
        }

        /// <summary>
        /// Re-entry guard. If ValidateConfigFile is reached again while it is already running, that
        /// inner call returns at once instead of validating again.
        /// </summary>
        bool validating = false;
        protected override void ValidateConfigFile()
        {
            if (validating) return;
            validating = true;
            try
            {
                // Base sections are checked before the velocity-specific list is built on a fresh
                // validator over the same config text.
                base.ValidateConfigFile();

                ValidateSysProcFile valObj = new ValidateSysProcFile(configFile_);
                valObj.Required("!SPN");
                valObj.Optional("!LIMITS", "!ZFE");

                valObj.Optional("!PPROP", "!OUTPUT1", "!OUTPUT2", "!OUTPUT3", "!OUTPUT4",
                                "!DU", "!BC", "!VRSRC", "!VELI", "!POSONLY", "!MPOINT", "!AVCOEFF",
                                "!RLOCK", "!FLA", "!LFDV", "!RDM", "!SLOPE", "!CH_SLOPE", "!HEATER", "!FOCUS",
                                "!MV", "!PEAK", "!LEVEL");

                // ValidateIfProxy works on this same validator object, so it has to run before
                // End.
                ValidateIfProxy(ref valObj);
                valObj.End();
            }
            finally
            {
                // The finally block clears the guard even when a check throws, so later validation
                // calls are not skipped for good.
                validating = false;
            }
        }

        protected override void ValidateCalibFile()
        {
            base.ValidateCalibFile();

            ValidateSysProcFile valObj = new ValidateSysProcFile(calibFile_);
            // ZLO is the only calib section added here; it backs ZeroLevelOffset and is the
            // section DefaultCalibFile appends.
            valObj.Optional("!ZLO");
            valObj.End();
        }

        protected override void ValidateAuxDataFile()
        {
            base.ValidateAuxDataFile();

            ValidateSysProcFile valObj = new ValidateSysProcFile(auxDataFile_);
            // Besides the common aux sections, this list also allows MPOINTCACHE and FLACACHE.
            valObj.Optional("!SUBQUAL", "!DIAGNOSTIC", "!FILEIDS", "!LR", "!CKSUM", "!MPOINTCACHE", "!FLACACHE");
            valObj.End();
        }


        public override string DefaultConfigFile
        {
            get
            {
                // SPN("Velocity") comes first, then the base default, then LIMITS and ZFE. SPN is
                // the one section ValidateConfigFile requires, and LIMITS and ZFE are on its
                // optional list, so the default text stays inside what validation accepts.
                return new SysProcSection_SPN("Velocity").ToString() +
                       base.DefaultConfigFile +
                       new SysProcSection_LIMITS().ToString() +
                       new SysProcSection_ZFE().ToString();
            }
        }

        public override string DefaultCalibFile
        {
            get
            {
                return base.DefaultCalibFile +
                       new SysProcSection_ZLO().ToString();
            }
        }

        public override SysProcBase Clone()
        {
            return new SysProc_Velocity(this) as SysProcBase;
        }
        /// <summary>
        /// The hash comes from the same base state that == compares through BaseAreEqual, so
        /// objects that compare equal also hash alike.
        /// </summary>
        public override int GetHashCode() { return BaseHashCode(); }
        public static bool operator ==(SysProc_Velocity a, SysProc_Velocity b) { return BaseAreEqual(a, b); }
        public static bool operator !=(SysProc_Velocity a, SysProc_Velocity b) { return !(a == b); }
        public override bool Equals(object obj)
        {
            // The is test returns false for null and for unrelated types, so Equals never casts a
            // value it cannot use.
            if (!(obj is SysProc_Velocity)) return false;
            return this == ((SysProc_Velocity)obj);
        }

        public override bool Equals_PhysicalVsVirtual(object obj)
        {
            if (!(obj is SysProc_Velocity)) return false;
            return BasesEqual_PhysicalVsVirtual(this, ((SysProc_Velocity)obj));
        }
        public DataItem LowerLimit
        {
            // LIMITS and ZFE pass true in both getter and setter. The VRSRC, VELI, POSONLY, BC and
            // ZLO properties below pass true when reading but false when writing.
            get { return GetConfigSection<SysProcSection_LIMITS>(true).LowerLimit; }
            set { GetConfigSection<SysProcSection_LIMITS>(true).LowerLimit = value; }
        }
        public DataItem UpperLimit
        {
            get { return GetConfigSection<SysProcSection_LIMITS>(true).UpperLimit; }
            set { GetConfigSection<SysProcSection_LIMITS>(true).UpperLimit = value; }
        }
        public bool ZeroFlowOnError
        {
            get { return GetConfigSection<SysProcSection_ZFE>(true).Flag; }
            set { GetConfigSection<SysProcSection_ZFE>(true).Flag = value; }
        }

        public bool VelocityResource
        {
            get { return GetConfigSection<SysProcSection_VRSRC>(true).Flag; }
            set { GetConfigSection<SysProcSection_VRSRC>(false).Flag = value; }
        }

        public SysProcAddress LevelSPA
        {
            get { return GetConfigSection<SysProcSection_VELI>(true).LevelSPA; }
            set { GetConfigSection<SysProcSection_VELI>(false).LevelSPA = value; }
        }
        public int LevelInterval
        {
            get { return GetConfigSection<SysProcSection_VELI>(true).LevelInterval; }
            set { GetConfigSection<SysProcSection_VELI>(false).LevelInterval = value; }
        }
        public SysProcAddress TemperatureSPA
        {
            get { return GetConfigSection<SysProcSection_VELI>(true).TemperatureSPA; }
            set { GetConfigSection<SysProcSection_VELI>(false).TemperatureSPA = value; }
        }
        public int TemperatureInterval
        {
            get { return GetConfigSection<SysProcSection_VELI>(true).TemperatureInterval; }
            set { GetConfigSection<SysProcSection_VELI>(false).TemperatureInterval = value; }
        }
        public bool PositiveVelocityOnly
        {
            get { return GetConfigSection<SysProcSection_POSONLY>(true).Flag; }
            set { GetConfigSection<SysProcSection_POSONLY>(false).Flag = value; }
        }
        public int BCLevel
        {
            get { return GetConfigSection<SysProcSection_BC>(true).BCLevel; }
            set { GetConfigSection<SysProcSection_BC>(false).BCLevel = value; }
        }
        public DataItem ZeroLevelOffset
        {
            // This value lives in the calib file, not the config file, so it is reached through
            // GetCalibSection.
            get { return GetCalibSection<SysProcSection_ZLO>(true).Value; }
            set { GetCalibSection<SysProcSection_ZLO>(false).Value = value; }
        }
        /// <summary>
        /// The base remaps its own addresses first; then the level and temperature addresses held
        /// in VELI are remapped here, when the process has a VELI section.
        /// </summary>
        public override void ChangeSPAIfMatch(SysProcAddress srcSPA, SysProcAddress destSPA, bool changeAuxData)
        {
            base.ChangeSPAIfMatch(srcSPA, destSPA, changeAuxData);
            // Without a VELI section there are no level or temperature addresses to remap, so
            // nothing more is done.
            if (!ConfigSectionExists<SysProcSection_VELI>()) return;

            // A property cannot be passed by ref, so each address is copied to a local, handed to
            // the ref overload, and written back through its setter.
            SysProcAddress LevelSPA_tmp = LevelSPA;
            ChangeSPAIfMatch(ref LevelSPA_tmp, srcSPA, destSPA);
            LevelSPA = LevelSPA_tmp;

            SysProcAddress TemperatureSPA_tmp = TemperatureSPA;
            ChangeSPAIfMatch(ref TemperatureSPA_tmp, srcSPA, destSPA);
            TemperatureSPA = TemperatureSPA_tmp;
        }
    }
}
