/*
 * Models a level sensor system process on top of SysProc_Sensor. It is built either from config,
 * calib and aux data file text, or from section objects whose ToString output is joined into
 * config text. Validation runs the base checks first and then this type's own section lists, and a
 * flag stops ValidateConfigFile from running again while it is already in progress. Each typed
 * property reads or writes one section of the config or calib file through GetConfigSection or
 * GetCalibSection. The blanking, purge and adjustment setters first record a matching PPROP
 * property with SetProperty.
 */
using System;
using System.Text;
using ConfigManagementSPALib;
using FLResources;
using LorsaNor;
using BrasaVia;

namespace ConfigManagementLib
{
	public class SysProc_Level : SysProc_Sensor
	{
		/// <summary>
		/// Set only while ValidateConfigFile runs, so a nested call into the override during the
		/// base validation returns at once instead of validating again.
		/// </summary>
		private bool validating = false;

		#region Constructors
		public SysProc_Level(Int16 omegaSPID, string configFile, string calibFile, string auxDataFile, int proxyMin, int proxyMax)
			: base(omegaSPID, ENUM_SUB_QUAL.LEVEL_SENSOR, configFile, calibFile, auxDataFile, proxyMin, proxyMax) { }

		public SysProc_Level(SysProc_Level s)
			: base(s) { }

		/// <summary>
		/// Builds the config text from SPN, SPSTATE, PTYPE, SOURCE and PPROP sections, and a null
		/// or empty sensorName falls back to "Level". The calib and aux data files start empty, and
		/// this overload passes no proxy range to the base.
		/// </summary>
		public SysProc_Level(Int16 omegaSPID, string sensorName, SysProcAddress modbusSPA, int deviceID, int deviceIndex)
			: base(omegaSPID, ENUM_SUB_QUAL.LEVEL_SENSOR,
				new SysProcSection_SPN(string.IsNullOrEmpty(sensorName) ? "Level" : sensorName).ToString() +
				new SysProcSection_SPSTATE(true).ToString() +
				new SysProcSection_PTYPE(ENUM_SUB_QUAL.LEVEL_SENSOR).ToString() +
				new SysProcSection_SOURCE(0, modbusSPA, "DEVICE", deviceID, deviceIndex).ToString() +
				new SysProcSection_PPROP(SysProcSection_PPROP.ParameterProperty.NONE).ToString(),
				"", "") { }
		#endregion

		#region Abstracts
		public override string SysProcName
		{
			get
			{
				string name = "";

				// Only names starting with ADFM, exactly "Level" or exactly "Level 2" get a
				// resource string. Any other name, such as "Level 3", leaves name empty and falls
				// through to the English name below.
				if (EnglishSysProcName.StartsWith("ADFM"))
				{	// ADFM now legacy - but leave in
					name = FLStrings.ADFM_DEPTH;
				}
				else
				{
					FLResourceManager FLRes = new FLResourceManager();
					if (EnglishSysProcName == "Level")
					{
						name = FLRes.GetString("1_1_0_15126"); // Level
					}
					else if (EnglishSysProcName == "Level 2")
					{
						name = FLRes.GetString("1_1_0_62509"); // Level 2
					}
				}

				if (string.IsNullOrEmpty(name))
				{	// not there - use English
					return EnglishSysProcName;
				}
				return name;
			}
		}
		#endregion

		#region Wizard
		public SysProc_Level(Int16 omegaSPID, int proxyMin, int proxyMax) : 
			base(omegaSPID, ENUM_SUB_QUAL.LEVEL_SENSOR, 
			new SysProcSection_SPN("Level").ToString() + new SysProcSection_LIMITS().ToString(), 
			"", "", // wizard can't produce these normally

			proxyMin, proxyMax)
		{
		}
		#endregion

		protected override void ValidateConfigFile()
		{
			if (validating) return;

			validating = true;

			// Base checks run first, and the flag stays set across this call so any re-entry
			// returns early.
			base.ValidateConfigFile();

			ValidateSysProcFile config = new ValidateSysProcFile(configFile_);
			string[] requiredSecs = { "!SPN" };
			config.Required(requiredSecs);
			config.Optional(new string[] { "!LIMITS" });
			config.Optional(new string[] { "!PPROP", "!OUTPUT1", "!OUTPUT2", "!OUTPUT3", "!OUTPUT4", "!DU", "!LL", "!BLANK", "!PURGE", "!ZFE", "!RLOCK", "!BC" });
			// Adds the proxy-related checks to the same validator before End is called on it.
			ValidateIfProxy(ref config);
			config.End();

			validating = false;
		}

		protected override void ValidateCalibFile()
		{
			base.ValidateCalibFile();

			ValidateSysProcFile calib = new ValidateSysProcFile(calibFile_);
			calib.Optional(new string[] { "!TLA", "!EXTLA" });
			calib.End();
		}

		protected override void ValidateAuxDataFile()
		{
			base.ValidateAuxDataFile();

			ValidateSysProcFile auxData = new ValidateSysProcFile(auxDataFile_);
			auxData.Optional(new string[] { "!SUBQUAL", 
				"!DIAGNOSTIC", "!FILEIDS", "!LR", "!CKSUM" });
			auxData.End();

		}

		#region Default
		public override string DefaultConfigFile
		{
			get
			{
				// The SPN section named "Level" goes in front of whatever sections the sensor base
				// supplies by default. "Level" is also the exact English name that SysProcName
				// localizes.
				return new SysProcSection_SPN("Level").ToString() + base.DefaultConfigFile;

			}
		}

		public override string DefaultCalibFile
		{
			get
			{
				return base.DefaultCalibFile;
			}
		}
		#endregion

		public override SysProcBase Clone()
		{
			return new SysProc_Level(this);
		}

		#region Hash and equals
		public override int GetHashCode()
		{
			return BaseHashCode();
		}

		public static bool operator ==(SysProc_Level a, SysProc_Level b)
		{
			return SysProcBase.BaseAreEqual(a, b);
		}

		public static bool operator !=(SysProc_Level a, SysProc_Level b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Only a SysProc_Level, or a type derived from it, can compare equal; the content
		/// comparison itself is done by BaseAreEqual through the == operator.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is SysProc_Level))
				return false;
			return this == (SysProc_Level)obj;
		}

		public override bool Equals_PhysicalVsVirtual(object obj)
		{
			if (!(obj is SysProc_Level))
				return false;
			return SysProcBase.BasesEqual_PhysicalVsVirtual(this, (SysProc_Level)obj);
		}
		#endregion

		/// <summary>
		/// Both accessors ask for the !LIMITS config section with true, unlike the BC and LL
		/// setters, which pass false.
		/// </summary>
		public DataItem LowerLimit
		{
			get
			{
				SysProcSection_LIMITS section = GetConfigSection<SysProcSection_LIMITS>(true);
				return section.LowerLimit;
			}
			set
			{
				SysProcSection_LIMITS section = GetConfigSection<SysProcSection_LIMITS>(true);
				section.LowerLimit = value;
			}
		}

		public DataItem UpperLimit
		{
			get
			{
				SysProcSection_LIMITS section = GetConfigSection<SysProcSection_LIMITS>(true);
				return section.UpperLimit;
			}
			set
			{
				SysProcSection_LIMITS section = GetConfigSection<SysProcSection_LIMITS>(true);
				section.UpperLimit = value;
			}

		}

		public int BCLevel
		{
			get
			{
				SysProcSection_BC section = GetConfigSection<SysProcSection_BC>(true);
				return section.BCLevel;
			}
			set
			{
				SysProcSection_BC section = GetConfigSection<SysProcSection_BC>(false);
				section.BCLevel = value;
			}
		}

		public double LLMin
		{
			get
			{
				SysProcSection_LL section = GetConfigSection<SysProcSection_LL>(true);
				return section.LLMin;
			}
			set
			{
				SysProcSection_LL section = GetConfigSection<SysProcSection_LL>(false);
				section.LLMin = value;
			}
		}

		public double LLMax
		{
			get
			{
				SysProcSection_LL section = GetConfigSection<SysProcSection_LL>(true);
				return section.LLMax;
			}
			set
			{
				SysProcSection_LL section = GetConfigSection<SysProcSection_LL>(false);
				section.LLMax = value;
			}
		}

		/// <summary>
		/// Time and LevelOffset live in the !TLA calib section, and each setter records
		/// SS_PROP_ADJ_LEVEL through SetProperty before writing the value.
		/// </summary>
		public DateTime Time
		{
			get
			{
				SysProcSection_TLA section = GetCalibSection<SysProcSection_TLA>(true);
				return section.Time;
			}
			set
			{
				SetProperty(SysProcSection_PPROP.ParameterProperty.SS_PROP_ADJ_LEVEL);
				SysProcSection_TLA section = GetCalibSection<SysProcSection_TLA>(true);
				section.Time = value;
			}
		}

		public DataItem LevelOffset
		{
			get
			{
				SysProcSection_TLA section = GetCalibSection<SysProcSection_TLA>(true);
				return section.LevelOffset;
			}
			set
			{
				SetProperty(SysProcSection_PPROP.ParameterProperty.SS_PROP_ADJ_LEVEL);
				SysProcSection_TLA section = GetCalibSection<SysProcSection_TLA>(true);
				section.LevelOffset = value;
			}
		}

		public double MinimumBlankingDistance
		{
			get
			{
				SysProcSection_BLANK section = GetConfigSection<SysProcSection_BLANK>(true);
				return section.MinimumBlankingDistance;
			}
			set
			{
				// Records SS_PROP_BLANK_DIST before changing the !BLANK section.
				// MaximumBlankingDistance does the same, so either setter marks the property.
				SetProperty(SysProcSection_PPROP.ParameterProperty.SS_PROP_BLANK_DIST);

				SysProcSection_BLANK section = GetConfigSection<SysProcSection_BLANK>(false);
				section.MinimumBlankingDistance = value;
			}
		}

		public double MaximumBlankingDistance
		{
			get
			{
				SysProcSection_BLANK section = GetConfigSection<SysProcSection_BLANK>(true);
				return section.MaximumBlankingDistance;
			}
			set
			{
				SetProperty(SysProcSection_PPROP.ParameterProperty.SS_PROP_BLANK_DIST);

				SysProcSection_BLANK section = GetConfigSection<SysProcSection_BLANK>(false);
				section.MaximumBlankingDistance = value;
			}
		}

		public UInt16 PurgeInterval
		{
			get
			{
				SysProcSection_PURGE section = GetConfigSection<SysProcSection_PURGE>(true);
				return section.PurgeInterval;
			}
			set
			{
				// Records SS_PROP_PURGE before the !PURGE section value changes.
				SetProperty(SysProcSection_PPROP.ParameterProperty.SS_PROP_PURGE);

				SysProcSection_PURGE section = GetConfigSection<SysProcSection_PURGE>(false);
				section.PurgeInterval = value;
			}
		}
	}
}
