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
	public class SysProc_EquationEval : SysProcBase
	{
		/// <summary>
		/// Constructs an instance representing the system process for evaluations.
		/// </summary>
		/// <param name="omegaSPID">	The Omega SPID for the System Process. </param>
		/// <param name="configFile">	The text for the configuration file, or null if not set (or for default). </param>
		/// <param name="calibFile">	The text for the calibration file, or null if not set (or for default). </param>
		/// <param name="auxDataFile">	The text for the auxiliary data file, or null if not set (or for default).</param>
		public SysProc_EquationEval(short omegaSPID, string configFile, string calibFile, string auxDataFile)
			: base(omegaSPID, ENUM_PRIMARY_QUAL.EQUEVAL_SYS_PRO, ENUM_SUB_QUAL.NO_SUB_TYPE,
				  configFile, calibFile, auxDataFile) {}


		/// <summary>
		///		COPY constructor
		/// </summary>
		/// <param name="src"> The source to copy.  </param>
		public SysProc_EquationEval(SysProc_EquationEval src) : base(src) { }

		/// <summary>
		/// Copy method to return a polymorphic clone of this instance.
		/// </summary>
		public override SysProcBase Clone()
		{
			// The copy constructor keeps the runtime type, so a SysProcBase caller gets back a
			// SysProc_EquationEval.
			return new SysProc_EquationEval(this);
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
		public static bool operator ==(SysProc_EquationEval a, SysProc_EquationEval b)
		{
			return SysProcBase.BaseAreEqual(a, b);
		}

		/// <summary>
		/// Equivalence operator.
		/// </summary>
		public static bool operator !=(SysProc_EquationEval a, SysProc_EquationEval b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Equals method, as required when operator== is overridden.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is SysProc_EquationEval))
				return false;
			return (this == (SysProc_EquationEval)obj);
		}

		/// <summary>
		/// Compares to determine equality between physical and virtual instances.
		/// </summary>
		/// <param name="obj"> The other instance to compare.  Assumed to be virtual (or test) instance. </param>
		public override bool Equals_PhysicalVsVirtual(object obj)
		{
			if (!(obj is SysProc_EquationEval))
				return false;
			return (SysProcBase.BasesEqual_PhysicalVsVirtual(this, (SysProc_EquationEval)obj));
		}


		#region Config Section Accessors

		/// <summary>
		/// Checks whether this section is used.  Does not throw exception.
		/// </summary>
		public bool HasEQUE
		{
			get { return configFile_.ContainsKey("!EQUE"); }
		}

		/// <summary>
		/// Get/Set the equations list.
		/// </summary>
		public ModifiedList<Equation> Equations
		{
			get { return GetConfigSection<SysProcSection_EQUE>(true).Equations; }
			set { GetConfigSection<SysProcSection_EQUE>(false).Equations = value; }
		}

		/// <summary>
		/// Checks whether this section is used.  Does not throw exception.
		/// </summary>
		public bool HasCNDE
		{
			get { return configFile_.ContainsKey("!CNDE"); }
		}

		/// <summary>
		/// Get/Set the CondDefs list.
		/// </summary>
		public ModifiedList<CondDef> CondDefs
		{
			get { return GetConfigSection<SysProcSection_CNDE>(true).CondDefs; }
			set { GetConfigSection<SysProcSection_CNDE>(false).CondDefs = value; }
		}
		#endregion

		/// <summary>
		/// Both sections are optional and absent from the default config. Their getters treat a
		/// missing section as an error, so each loop is guarded by its Has check.
		/// </summary>
		public override void ChangeSPAIfMatch(SysProcAddress srcSPA, SysProcAddress destSPA, bool changeAuxData)
		{
			base.ChangeSPAIfMatch(srcSPA, destSPA, changeAuxData);
			if (HasEQUE) 
			{
				foreach (Equation eq in Equations)
				{
					foreach (EquationSPA eqSPA in eq.SPAList)
					{
						// The foreach variable cannot be passed by ref, so the address goes
						// through a local and is written back. Assigning eqSPA.SPA inside foreach
						// compiles only because EquationSPA is a class, so the element in the list
						// is updated in place.
						SysProcAddress spa = eqSPA.SPA;
						ChangeSPAIfMatch(ref spa, srcSPA, destSPA);
						eqSPA.SPA = spa;
					}
				}
			}
			if (HasCNDE)
			{
				foreach (CondDef cNDE in CondDefs)
				{
					// The same copy, update and write-back is applied to each condition
					// definition's sensor address.
					SysProcAddress cSPA = cNDE.Sensor;
					ChangeSPAIfMatch(ref cSPA, srcSPA, destSPA);
					cNDE.Sensor = cSPA;
				}
			}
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
				if (EnglishSysProcName != "EquEval")
					return EnglishSysProcName;

				// Reached only while the label is still "EquEval", the default from
				// DefaultConfigFile. A null or empty translation falls back to the English name.
				FLResourceManager resMngr = new FLResourceManager();
				String sysProcNameTr = resMngr.GetString("1_1_0_15145");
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
			// Beyond the required SPN, only EQUE and CNDE may appear. A new section type must be
			// added here to pass validation.
			val.Optional("!EQUE", "!CNDE");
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
				// The default holds only SPN, so HasEQUE and HasCNDE are both false until those
				// sections are set.
				return (new SysProcSection_SPN("EquEval")).ToString();
			}
		}

		/// <summary>
		/// Get a default string for the calibration file.
		/// </summary>
		public override string DefaultCalibFile
		{
			get
			{
				return "";
			}
		}
	}
	
}
