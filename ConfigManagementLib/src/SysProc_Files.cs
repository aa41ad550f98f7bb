using System;
using System.Text;
using LorsaNor;
using ConfigManagementSPALib;
using Utility;
using FLResources;

namespace ConfigManagementLib
{
	/// <summary>
	/// Represents a collection of System Process files.
	/// </summary>
	public class SysProc_Files : SysProcBase
	{
		/// <summary>
		/// Constructs an instance representing the system process for files.
		/// </summary>
		/// <param name="omegaSPID">	The Omega SPID for the System Process. </param>
		/// <param name="configFile">	The text for the configuration file, or null if not set (or for default). </param>
		/// <param name="calibFile">	The text for the calibration file, or null if not set (or for default). </param>
		/// <param name="auxDataFile">	The text for the auxiliary data file, or null if not set (or for default).</param>
		public SysProc_Files(short omegaSPID, string configFile, string calibFile, string auxDataFile)
			: base(omegaSPID, ENUM_PRIMARY_QUAL.FILE_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE,
				  configFile, calibFile, auxDataFile) { }


		/// <summary>
		///		COPY constructor
		/// </summary>
		/// <param name="src"> The source to copy.  </param>
		public SysProc_Files(SysProc_Files src) : base(src) { }

		/// <summary>
		/// Copy method to return a polymorphic clone of this instance.
		/// </summary>
		public override SysProcBase Clone()
		{
			// The copy constructor keeps the runtime type, so a SysProcBase caller gets back a
			// SysProc_Files.
			return new SysProc_Files(this);
		}

		/// <summary>
		/// As required by the base class, must override Hashcode which
		/// is simply a wrapper around the base class function.
		/// </summary>
		public override int GetHashCode()
		{
			return BaseHashCode();
		}

		/// <summary>
		/// Equivalence operator.
		/// </summary>
		public static bool operator ==(SysProc_Files a, SysProc_Files b)
		{
			return SysProcBase.BaseAreEqual(a, b);
		}

		/// <summary>
		/// Equivalence operator.
		/// </summary>
		public static bool operator !=(SysProc_Files a, SysProc_Files b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Equals method, as required when operator== is overridden.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is SysProc_Files))
				return false;
			return (this == (SysProc_Files)obj);
		}

		/// <summary>
		/// Compares to determine equality between physical and virtual instances.
		/// </summary>
		/// <param name="obj"> The other instance to compare.  Assumed to be virtual (or test) instance. </param>
		public override bool Equals_PhysicalVsVirtual(object obj)
		{
			// An instance of a different SysProcBase subclass never matches here, even with
			// matching file text.
			if (!(obj is SysProc_Files))
				return false;
			return (SysProcBase.BasesEqual_PhysicalVsVirtual(this, (SysProc_Files)obj));
		}

		/// <summary>
		/// Returns the localized name of the System Process type
		/// </summary>
		public override string SysProcName
		{
			get
			{
				// Because the EnglishSysProcName is derived based on the SPN Label in the config file, it can't be localized
				// through FLResources project.  So here we check if the English and return the translated text.
				if (EnglishSysProcName != "Files")
					return EnglishSysProcName;

				// Reached only while the SPN label is still the default "Files". A renamed label
				// is returned untouched, and an empty translation falls back to English.
				FLResourceManager resMngr = new FLResourceManager();
				String sysProcNameTr = resMngr.GetString("1_1_0_15133");
				return string.IsNullOrEmpty(sysProcNameTr) ? EnglishSysProcName : sysProcNameTr;
			}
		}

		/// <summary>
		/// Validate the config file.
		/// </summary>
		protected override void ValidateConfigFile()
		{
			ValidateSysProcFile val = new ValidateSysProcFile(configFile_);
			val.Required("!SPN");
			// FLC is the only section besides SPN. This class has no ChangeSPAIfMatch override, so
			// address retargeting is whatever the base class does.
			val.Optional("!FLC");
			val.End();
		}

		/// <summary>
		/// Validate the calib file.
		/// </summary>
		protected override void ValidateCalibFile()
		{
			ValidateSysProcFile val = new ValidateSysProcFile(calibFile_);
			val.End();		// no sections allowed in calib file.
		}

		/// <summary>
		/// Validate the aux file.
		/// </summary>
		protected override void ValidateAuxDataFile()
		{
			ValidateSysProcFile val = new ValidateSysProcFile(auxDataFile_);
			val.Optional("!SUBQUAL", "!DIAGNOSTIC", "!FILEIDS", "!CKSUM");
			val.End();
		}

		/// <summary>
		/// Get a default string for the configuration file.
		/// </summary>
		public override string DefaultConfigFile
		{
			get
			{
				// The default holds only SPN, so a new instance has no FLC section.
				return new SysProcSection_SPN("Files").ToString();
			}
		}

		/// <summary>
		/// Get a default string for the calibration file.
		/// </summary>
		public override string DefaultCalibFile
		{
			get
			{
				// Empty, matching ValidateCalibFile, which allows no sections.
				return "";
			}
		}
	}
}
