/*
 * Defines a flow-rate system processor on top of the sensor processor base, with typed accessors
 * over the sections of its config file. Each validation override runs the base checks first, then
 * declares which sections its file may hold before calling End. The active flow method is worked
 * out from which method section key is present in configFile_. Every method-specific accessor
 * first calls ConfirmType, so it only reaches the section of the active method. Equality, hashing
 * and cloning go through base helpers and the copy constructor, and ChangeSPAIfMatch extends the
 * base address rewrite to the level and velocity addresses in the FI section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

using ConfigManagementSPALib;
using LorsaNor;
using FLResources;
using Utility;

namespace ConfigManagementLib
{
	/// <summary>
	/// Flow processor in which the LIMITS, FI and BC accessors work under any flow method, while
	/// the prefixed accessors (WEIR_, AV_, MANN_ and the rest) work only when their method section
	/// is the active one.
	/// </summary>
	public class SysProc_Flow : SysProc_Sensor
	{
		#region Constructors

		/// <summary>
		/// Constructor for a Flow System Processor.
		/// </summary>
		/// <param name="omegaSPID"></param>
		/// <param name="subQual"></param>
		/// <param name="configFile"></param>
		/// <param name="calibFile"></param>
		/// <param name="auxDataFile"></param>
		/// <param name="proxyMin"></param>
		/// <param name="proxyMax"></param>
		public SysProc_Flow(short omegaSPID, ENUM_SUB_QUAL subQual, string configFile, string calibFile, string auxDataFile, int proxyMin, int proxyMax) : 
			base(omegaSPID, subQual, configFile, calibFile, auxDataFile, proxyMin, proxyMax) { }
		/// <summary>
		/// Copy constructor that hands the source straight to the base copy constructor; Clone
		/// relies on it to produce a new SysProc_Flow from this one.
		/// </summary>
		public SysProc_Flow(SysProc_Flow s) : base(s) { }
		#endregion Constructors

		#region SysProcBase Properties

		/// <summary>
		/// Gets the standard, non-modifiable name of the System Processor, localized from the resource
		/// file when a translation is available.
		/// </summary>
		public override string SysProcName
		{
			get
			{
				// Only the two flow names are localized; any other English name is returned
				// unchanged, before a resource manager is created.
				if ((EnglishSysProcName != "Flow Rate") && (EnglishSysProcName != "Flow Rate 2"))
					return EnglishSysProcName;

				// A new resource manager is created on each read, and each of the two names maps
				// to its own resource key.
				FLResourceManager org = new FLResourceManager();
				string resourceVal = "";

				if (EnglishSysProcName == "Flow Rate")
					resourceVal = org.GetString("1_1_0_15135");
				else if (EnglishSysProcName == "Flow Rate 2")
					resourceVal = org.GetString("1_1_0_15136");

				// A null or empty translation falls back to the English name, so neither of the
				// two flow names is ever returned as an empty string.
				if (String.IsNullOrEmpty(resourceVal))
					return EnglishSysProcName;
				return resourceVal;
			}
		}

		protected override void ValidateConfigFile() {
			// The base checks run first, then a fresh validator over configFile_ declares the
			// sections this processor accepts.
			base.ValidateConfigFile();
			ValidateSysProcFile validator = new ValidateSysProcFile(configFile_);

			//validate general SP stuff
			validator.Required("!SPN");
			validator.Optional("!LIMITS", "!FI");
			// These ten keys are the flow-method sections; the FlowType getter and setter deal
			// with eight of them and do not cover !BFLUME2 or !CFLOW.
			validator.OneOfOptional("!WEIR", "!FLUME", "!BFLUME2", "!MANN", "!INSERT", "!DPOINTS", "!EQUATION", "!AV", "!AVDPOINTS", "!CFLOW");
			validator.Optional("!OUTPUT1", "!OUTPUT2", "!OUTPUT3", "!OUTPUT4", "!DU", "!BC", "!ZFE", "!LIMITS");

			// The validator is passed by ref, so ValidateIfProxy works on, and may reassign, the
			// same variable that End is then called on.
			ValidateIfProxy(ref validator);
			// End comes only after every rule, including any declared by ValidateIfProxy, is in
			// place.
			validator.End();
		}

		protected override void ValidateCalibFile() {
			base.ValidateCalibFile();
			// The calibration file gets no flow-specific section rules; the validator is ended
			// straight after the base checks.
			ValidateSysProcFile validator = new ValidateSysProcFile(calibFile_);
			validator.End();
		}

		protected override void ValidateAuxDataFile() {
			base.ValidateAuxDataFile();
			ValidateSysProcFile validator = new ValidateSysProcFile(auxDataFile_);

			// All six aux data sections are declared optional, and End runs once they have been
			// declared.
			validator.Optional("!SUBQUAL", "!DIAGNOSTIC", "!FILEIDS", "!LR", "!PDID", "!CKSUM");

			validator.End();
		}

		/// <summary>
		/// Gets the text of the default contents of a configuration file with an attempt to match current Configurator defaults.
		/// This file text could then be passed to the ResubmitConfig() method.
		/// </summary>
		public override string DefaultConfigFile
		{
			get
			{
				// Builds the text by concatenating section strings in this order: the SPN section
				// named "Flow Rate", the base defaults, LIMITS bounds of 0.0 and 9.99999999E8 in
				// m3s, and a MANN section of type ROUND with 0.012, 0.01 and 0.3048 m, followed by
				// five empty DataItems.
				return (new SysProcSection_SPN("Flow Rate")).ToString() +
				base.DefaultConfigFile +
				//don't just depend on "set to defaults" of a section, the .ToString of it can return null, making a blank section that might not actually be valid.
				(new SysProcSection_LIMITS(new DataItem(DATA_ITEM_FORMAT.FLOAT, 0.0, 7, 9, 3, 0, "m3s"), new DataItem(DATA_ITEM_FORMAT.FLOAT, 9.99999999E8, 7, 9, 3, 0, "m3s")).ToString()) +
				(new SysProcSection_MANN(EnumMannType.ROUND, new DataItem(DATA_ITEM_FORMAT.FLOAT, 0.012, 3, 0, 3, 1, ""), new DataItem(DATA_ITEM_FORMAT.FLOAT, 0.01, 5, 2, 3, 1, ""), new DataItem(DATA_ITEM_FORMAT.FLOAT, 0.3048, 5, 2, 3, 1, "m"), new DataItem(), new DataItem(), new DataItem(), new DataItem(), new DataItem()).ToString())
				;
			}
		}
		/// <summary>
		/// Gets the text of the default contents of a calibration file with an attempt to match current Configurator defaults.
		/// This file text could then be passed to the ResubmitCalib() method.
		/// </summary>
		public override string DefaultCalibFile
		{
			get
			{
				// No flow-specific calibration content is added; the base default text is returned
				// unchanged.
				return base.DefaultCalibFile;
			}
		}

		public override SysProcBase Clone() { 
			// Returns a new instance through the copy constructor, typed as SysProcBase so that
			// callers can clone without knowing the concrete type.
			return new SysProc_Flow(this); 
		}

		#endregion

		#region Overriden Comparison Methods

		//overriden to avoid the compiler warning
		public override int GetHashCode() {
			// Hashing comes from the same base helpers that the equality operators use.
			return BaseHashCode();
		}


		/// <summary>
		/// Compares two Flow system processors for equality.
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		public static bool operator ==(SysProc_Flow a, SysProc_Flow b)
		{
			// Equality is decided entirely by BaseAreEqual; no flow-specific field is compared
			// here.
			return BaseAreEqual(a, b);
		}

		/// <summary>
		/// Compares two Flow system processors for inequality.
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		public static bool operator !=(SysProc_Flow a, SysProc_Flow b)
		{
			// Defined as the negation of ==, so the two operators cannot disagree.
			return !(a == b);
		}

		/// <summary>
		/// Compares this Flow system processor with another object.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// A null obj or any other type fails the is test, so Equals returns false without
			// reaching BaseAreEqual.
			if (!(obj is SysProc_Flow)) { return false; }

			// The cast makes this call the SysProc_Flow == operator above rather than reference
			// equality.
			return (this == (SysProc_Flow)obj);
		}


		/// <summary>
		/// Uses the same type gate as Equals, then leaves the physical-versus-virtual comparison to
		/// the base helper.
		/// </summary>
		public override bool Equals_PhysicalVsVirtual(object obj) {
			if (!(obj is SysProc_Flow)) { return false; }

			return (BasesEqual_PhysicalVsVirtual(this, (SysProc_Flow)obj));
		}



		#endregion Overriden Comparison Methods
		#region Flow-specific Methods

		/// <summary>
		/// The LIMITS, FI and BC accessors do not call ConfirmType, so they are usable under any
		/// flow method; each read or write goes straight to the section returned by
		/// GetConfigSection.
		/// </summary>
		public DataItem LowerLimit {
			get { return GetConfigSection<SysProcSection_LIMITS>(true).LowerLimit; }
			set { GetConfigSection<SysProcSection_LIMITS>(true).LowerLimit = value; }
		}

		public DataItem UpperLimit {
			get { return GetConfigSection<SysProcSection_LIMITS>(true).UpperLimit; }
			set { GetConfigSection<SysProcSection_LIMITS>(true).UpperLimit = value; }
		}

		/// <summary>
		/// The level and velocity addresses and their minimum measurement intervals all live in the
		/// FI section; ChangeSPAIfMatch below rewrites the two addresses through these setters.
		/// </summary>
		public SysProcAddress LevelSPA {
			get { return GetConfigSection<SysProcSection_FI>(true).LevelSPA; }
			set { GetConfigSection<SysProcSection_FI>(true).LevelSPA = value; }
		}
		public double LevelMinimumMeasurementInterval {
			get { return GetConfigSection<SysProcSection_FI>(true).LevelMinimumMeasurementInterval; }
			set { GetConfigSection<SysProcSection_FI>(true).LevelMinimumMeasurementInterval = value; }
		}
		public SysProcAddress VelocitySPA {
			get { return GetConfigSection<SysProcSection_FI>(true).VelocitySPA; }
			set { GetConfigSection<SysProcSection_FI>(true).VelocitySPA = value; }
		}
		public double VelocityMinimumMeasurementInterval {
			get { return GetConfigSection<SysProcSection_FI>(true).VelocityMinimumMeasurementInterval; }
			set { GetConfigSection<SysProcSection_FI>(true).VelocityMinimumMeasurementInterval = value; }
		}


		/// <summary>
		/// Private; the active flow method is derived from configFile_ on every access rather than
		/// kept in a field, so it always reflects the sections currently in the file.
		/// </summary>
		private EnumFlowType FlowType {
			//Set
			//  If the specified type is not the currently configured type, clears the currently configured type and configures the new one.
			//  Validates the file
			get {
				// Keys are tested in this fixed order and the first hit wins; if none of these
				// seven keys is present, the getter reports AVDPOINTS, including when the file
				// holds no method section at all.
				if (configFile_.ContainsKey("!WEIR")) { return EnumFlowType.WEIR; }
				if (configFile_.ContainsKey("!FLUME")) { return EnumFlowType.FLUME; }
				if (configFile_.ContainsKey("!MANN")) { return EnumFlowType.MANN; }
				if (configFile_.ContainsKey("!INSERT")) { return EnumFlowType.INSERT; }
				if (configFile_.ContainsKey("!DPOINTS")) { return EnumFlowType.DPOINTS; }
				if (configFile_.ContainsKey("!EQUATION")) { return EnumFlowType.EQUATION; }
				if (configFile_.ContainsKey("!AV")) { return EnumFlowType.AV; }

				return EnumFlowType.AVDPOINTS;
			}
			// Setting the method that is already in effect returns at once, leaving its section
			// values and the modified flag untouched.
			set {
				//no change, don't update everything
				if ((configFile_.ContainsKey("!WEIR") && value == EnumFlowType.WEIR) ||
					(configFile_.ContainsKey("!FLUME") && value == EnumFlowType.FLUME) ||
					(configFile_.ContainsKey("!MANN") && value == EnumFlowType.MANN) ||
					(configFile_.ContainsKey("!INSERT") && value == EnumFlowType.INSERT) ||
					(configFile_.ContainsKey("!DPOINTS") && value == EnumFlowType.DPOINTS) ||
					(configFile_.ContainsKey("!EQUATION") && value == EnumFlowType.EQUATION) ||
					(configFile_.ContainsKey("!AV") && value == EnumFlowType.AV) ||
					(configFile_.ContainsKey("!AVDPOINTS") && value == EnumFlowType.AVDPOINTS)
				) {
					return;
				}

				// All eight method sections are removed first, discarding every value held by the
				// previous method; the file therefore holds none of these keys when the single Add
				// below runs.
				configFile_.Remove("!WEIR");
				configFile_.Remove("!FLUME");
				configFile_.Remove("!MANN");
				configFile_.Remove("!INSERT");
				configFile_.Remove("!DPOINTS");
				configFile_.Remove("!EQUATION");
				configFile_.Remove("!AV");
				configFile_.Remove("!AVDPOINTS");

				// The file is marked modified as soon as a change of method is certain, before the
				// new section is added.
				configIsModified_ = true;

				//add() will throw an exception if this already exists in the file.
				if (value == EnumFlowType.WEIR) {
					configFile_.Add("!WEIR", new SysProcSection_WEIR());
				}
				else if (value == EnumFlowType.FLUME) {
					configFile_.Add("!FLUME", new SysProcSection_FLUME());
				}
				else if (value == EnumFlowType.MANN) {
					configFile_.Add("!MANN", new SysProcSection_MANN());
				}
				else if (value == EnumFlowType.INSERT) {
					configFile_.Add("!INSERT", new SysProcSection_INSERT());
				}
				else if (value == EnumFlowType.DPOINTS) {
					configFile_.Add("!DPOINTS", new SysProcSection_DPOINTS());
				}
				else if (value == EnumFlowType.EQUATION) {
					configFile_.Add("!EQUATION", new SysProcSection_EQUATION());
				}
				else if (value == EnumFlowType.AV) {
					configFile_.Add("!AV", new SysProcSection_AV());
				}
				else {
					// The else branch covers AVDPOINTS and any value not matched above, so it adds
					// an !AVDPOINTS section.
					configFile_.Add("!AVDPOINTS", new SysProcSection_AVDPOINTS());
				}

				// Validate runs after the new default section is in place, so the rebuilt file is
				// checked as a whole.
				Validate();
			}
		}
		/// <summary>
		/// Guard called first by every method-specific accessor. For example, reading WEIR_WeirType
		/// while the file holds !MANN throws InvalidOperationException with "A method only
		/// applicable to a FlowType of WEIR was called when the FlowType was set to MANN".
		/// </summary>
		private void ConfirmType(EnumFlowType desiredType) {
			if (this.FlowType != desiredType) {
				throw (new InvalidOperationException("A method only applicable to a FlowType of " + desiredType.ToString() +
					" was called when the FlowType was set to " + this.FlowType.ToString()));
			}
		}

		#region !WEIR section

		/// <summary>
		/// WEIR accessors: after the type guard, each getter and setter forwards to the property of
		/// the same name on the !WEIR section object, so a set lands on that section.
		/// </summary>
		public EnumWeirType WEIR_WeirType {
			get { ConfirmType(EnumFlowType.WEIR); return GetConfigSection<SysProcSection_WEIR>(true).WeirType; }
			set { ConfirmType(EnumFlowType.WEIR); GetConfigSection<SysProcSection_WEIR>(true).WeirType = value; }
		}
		public EnumWeirVNotchData WEIR_VNotchData {
			get { ConfirmType(EnumFlowType.WEIR); return GetConfigSection<SysProcSection_WEIR>(true).VNotchData; }
			set { ConfirmType(EnumFlowType.WEIR); GetConfigSection<SysProcSection_WEIR>(true).VNotchData = value; }
		}
		public DataItem WEIR_CrestLength { //S6
			get { ConfirmType(EnumFlowType.WEIR); return GetConfigSection<SysProcSection_WEIR>(true).CrestLength; }
			set { ConfirmType(EnumFlowType.WEIR); GetConfigSection<SysProcSection_WEIR>(true).CrestLength = value; }
		}
		public EnumWeirThelmarData WEIR_ThelmarData {
			get { ConfirmType(EnumFlowType.WEIR); return GetConfigSection<SysProcSection_WEIR>(true).ThelmarData; }
			set { ConfirmType(EnumFlowType.WEIR); GetConfigSection<SysProcSection_WEIR>(true).ThelmarData = value; }
		}

		#endregion !WEIR section
		#region !AV section
		/// <summary>
		/// AV accessors follow the same guard-then-forward pattern against the !AV section; nothing
		/// here ties the shape-specific members to the value of AV_AVType.
		/// </summary>
		public EnumAVType AV_AVType {
			get { ConfirmType(EnumFlowType.AV); return GetConfigSection<SysProcSection_AV>(true).AVType; }
			set { ConfirmType(EnumFlowType.AV); GetConfigSection<SysProcSection_AV>(true).AVType = value; }
		}
		public DataItem AV_SiltLevel { //S7
			get { ConfirmType(EnumFlowType.AV); return GetConfigSection<SysProcSection_AV>(true).SiltLevel; }
			set { ConfirmType(EnumFlowType.AV); GetConfigSection<SysProcSection_AV>(true).SiltLevel = value; }
		}
		public DataItem AV_RoundData
		{
			get { ConfirmType(EnumFlowType.AV); return GetConfigSection<SysProcSection_AV>(true).RoundData; }
			set { ConfirmType(EnumFlowType.AV); GetConfigSection<SysProcSection_AV>(true).RoundData = value; }
		}
		public DataItem AV_UChanData
		{
			get { ConfirmType(EnumFlowType.AV); return GetConfigSection<SysProcSection_AV>(true).UChanData; }
			set { ConfirmType(EnumFlowType.AV); GetConfigSection<SysProcSection_AV>(true).UChanData = value; }
		}
		public DataItem AV_RectData
		{
			get { ConfirmType(EnumFlowType.AV); return GetConfigSection<SysProcSection_AV>(true).RectData; }
			set { ConfirmType(EnumFlowType.AV); GetConfigSection<SysProcSection_AV>(true).RectData = value; }
		}
		public DataItem AV_TrapTopWidth
		{
			get { ConfirmType(EnumFlowType.AV); return GetConfigSection<SysProcSection_AV>(true).TrapTopWidth; }
			set { ConfirmType(EnumFlowType.AV); GetConfigSection<SysProcSection_AV>(true).TrapTopWidth = value; }
		}
		public DataItem AV_TrapBottomWidth
		{
			get { ConfirmType(EnumFlowType.AV); return GetConfigSection<SysProcSection_AV>(true).TrapBottomWidth; }
			set { ConfirmType(EnumFlowType.AV); GetConfigSection<SysProcSection_AV>(true).TrapBottomWidth = value; }
		}
		public DataItem AV_TrapHeight
		{
			get { ConfirmType(EnumFlowType.AV); return GetConfigSection<SysProcSection_AV>(true).TrapHeight; }
			set { ConfirmType(EnumFlowType.AV); GetConfigSection<SysProcSection_AV>(true).TrapHeight = value; }
		}
		public DataItem AV_EllipWidth
		{
			get { ConfirmType(EnumFlowType.AV); return GetConfigSection<SysProcSection_AV>(true).EllipWidth; }
			set { ConfirmType(EnumFlowType.AV); GetConfigSection<SysProcSection_AV>(true).EllipWidth = value; }
		}
		public DataItem AV_EllipHeight
		{
			get { ConfirmType(EnumFlowType.AV); return GetConfigSection<SysProcSection_AV>(true).EllipHeight; }
			set { ConfirmType(EnumFlowType.AV); GetConfigSection<SysProcSection_AV>(true).EllipHeight = value; }
		}
		#endregion !AV section
		#region !AVDPOINTS section
		/// <summary>
		/// AVDPOINTS accessors pair a first level point and area with unit strings and the two
		/// point lists, each guarded for AVDPOINTS before the section is touched.
		/// </summary>
		public DataItem AVDPOINTS_LevelPoint1 {
			get { ConfirmType(EnumFlowType.AVDPOINTS); return GetConfigSection<SysProcSection_AVDPOINTS>(true).LevelPoint1; }
			set { ConfirmType(EnumFlowType.AVDPOINTS); GetConfigSection<SysProcSection_AVDPOINTS>(true).LevelPoint1 = value; }
		}
		public DataItem AVDPOINTS_Area1 {
			get { ConfirmType(EnumFlowType.AVDPOINTS); return GetConfigSection<SysProcSection_AVDPOINTS>(true).Area1; }
			set { ConfirmType(EnumFlowType.AVDPOINTS); GetConfigSection<SysProcSection_AVDPOINTS>(true).Area1 = value; }
		} //S8
		public string AVDPOINTS_LevelUnits {
			get { ConfirmType(EnumFlowType.AVDPOINTS); return GetConfigSection<SysProcSection_AVDPOINTS>(true).LevelUnits; }
			set { ConfirmType(EnumFlowType.AVDPOINTS); GetConfigSection<SysProcSection_AVDPOINTS>(true).LevelUnits = value; }
		}
		public string AVDPOINTS_AreaUnits {
			get { ConfirmType(EnumFlowType.AVDPOINTS); return GetConfigSection<SysProcSection_AVDPOINTS>(true).AreaUnits; }
			set { ConfirmType(EnumFlowType.AVDPOINTS); GetConfigSection<SysProcSection_AVDPOINTS>(true).AreaUnits = value; }
		}
		public ModifiedList<double> AVDPOINTS_LevelPoints {
			get { ConfirmType(EnumFlowType.AVDPOINTS); return GetConfigSection<SysProcSection_AVDPOINTS>(true).LevelPoints; }
			set { ConfirmType(EnumFlowType.AVDPOINTS); GetConfigSection<SysProcSection_AVDPOINTS>(true).LevelPoints = value; }
		}
		public ModifiedList<double> AVDPOINTS_Areas {
			get { ConfirmType(EnumFlowType.AVDPOINTS); return GetConfigSection<SysProcSection_AVDPOINTS>(true).Areas; }
			set { ConfirmType(EnumFlowType.AVDPOINTS); GetConfigSection<SysProcSection_AVDPOINTS>(true).Areas = value; }
		}
		#endregion !AVDPOINTS section
		#region !EQUATION section
		/// <summary>
		/// EQUATION accessors cover two coefficient and power pairs plus the flow and level unit
		/// strings, each guarded for EQUATION first.
		/// </summary>
		public DataItem EQUATION_Coeff1 {
			get { ConfirmType(EnumFlowType.EQUATION); return GetConfigSection<SysProcSection_EQUATION>(true).Coeff1; }
			set { ConfirmType(EnumFlowType.EQUATION); GetConfigSection<SysProcSection_EQUATION>(true).Coeff1 = value; }
		}
		public DataItem EQUATION_Power1 {
			get { ConfirmType(EnumFlowType.EQUATION); return GetConfigSection<SysProcSection_EQUATION>(true).Power1; }
			set { ConfirmType(EnumFlowType.EQUATION); GetConfigSection<SysProcSection_EQUATION>(true).Power1 = value; }
		}
		public DataItem EQUATION_Coeff2 {
			get { ConfirmType(EnumFlowType.EQUATION); return GetConfigSection<SysProcSection_EQUATION>(true).Coeff2; }
			set { ConfirmType(EnumFlowType.EQUATION); GetConfigSection<SysProcSection_EQUATION>(true).Coeff2 = value; }
		}
		public DataItem EQUATION_Power2 {
			get { ConfirmType(EnumFlowType.EQUATION); return GetConfigSection<SysProcSection_EQUATION>(true).Power2; }
			set { ConfirmType(EnumFlowType.EQUATION); GetConfigSection<SysProcSection_EQUATION>(true).Power2 = value; }
		}
		public string EQUATION_FlowUnits {
			get { ConfirmType(EnumFlowType.EQUATION); return GetConfigSection<SysProcSection_EQUATION>(true).FlowUnits; }
			set { ConfirmType(EnumFlowType.EQUATION); GetConfigSection<SysProcSection_EQUATION>(true).FlowUnits = value; }
		} //S5
		public string EQUATION_LevelUnits {
			get { ConfirmType(EnumFlowType.EQUATION); return GetConfigSection<SysProcSection_EQUATION>(true).LevelUnits; }
			set { ConfirmType(EnumFlowType.EQUATION); GetConfigSection<SysProcSection_EQUATION>(true).LevelUnits = value; }
		}
		#endregion !Equation section
		#region !MANN section
		/// <summary>
		/// MANN accessors cover the type, roughness, slope and per-shape dimensions of the !MANN
		/// section, each guarded for MANN first.
		/// </summary>
		public EnumMannType MANN_MannType {
			get { ConfirmType(EnumFlowType.MANN); return GetConfigSection<SysProcSection_MANN>(true).MannType; }
			set { ConfirmType(EnumFlowType.MANN); GetConfigSection<SysProcSection_MANN>(true).MannType = value; }
		}
		public DataItem MANN_Roughness {
			get { ConfirmType(EnumFlowType.MANN); return GetConfigSection<SysProcSection_MANN>(true).Roughness; }
			set { ConfirmType(EnumFlowType.MANN); GetConfigSection<SysProcSection_MANN>(true).Roughness = value; }
		} //S1
		public DataItem MANN_Slope {
			get { ConfirmType(EnumFlowType.MANN); return GetConfigSection<SysProcSection_MANN>(true).Slope; }
			set { ConfirmType(EnumFlowType.MANN); GetConfigSection<SysProcSection_MANN>(true).Slope = value; }
		} //S2
		public DataItem MANN_RoundData {
			get { ConfirmType(EnumFlowType.MANN); return GetConfigSection<SysProcSection_MANN>(true).RoundData; }
			set { ConfirmType(EnumFlowType.MANN); GetConfigSection<SysProcSection_MANN>(true).RoundData = value; }
		}
		public DataItem MANN_UChanData {
			get { ConfirmType(EnumFlowType.MANN); return GetConfigSection<SysProcSection_MANN>(true).UChanData; }
			set { ConfirmType(EnumFlowType.MANN); GetConfigSection<SysProcSection_MANN>(true).UChanData = value; }
		}
		public DataItem MANN_RectData {
			get { ConfirmType(EnumFlowType.MANN); return GetConfigSection<SysProcSection_MANN>(true).RectData; }
			set { ConfirmType(EnumFlowType.MANN); GetConfigSection<SysProcSection_MANN>(true).RectData = value; }
		}
		public DataItem MANN_TrapTopWidth {
			get { ConfirmType(EnumFlowType.MANN); return GetConfigSection<SysProcSection_MANN>(true).TrapTopWidth; }
			set { ConfirmType(EnumFlowType.MANN); GetConfigSection<SysProcSection_MANN>(true).TrapTopWidth = value; }
		} //S3
		public DataItem MANN_TrapBottomWidth {
			get { ConfirmType(EnumFlowType.MANN); return GetConfigSection<SysProcSection_MANN>(true).TrapBottomWidth; }
			set { ConfirmType(EnumFlowType.MANN); GetConfigSection<SysProcSection_MANN>(true).TrapBottomWidth = value; }
		} //S4
		public DataItem MANN_TrapHeight {
			get { ConfirmType(EnumFlowType.MANN); return GetConfigSection<SysProcSection_MANN>(true).TrapHeight; }
			set { ConfirmType(EnumFlowType.MANN); GetConfigSection<SysProcSection_MANN>(true).TrapHeight = value; }
		}
		#endregion !MANN section
		#region !DPOINTS section
		/// <summary>
		/// DPOINTS accessors mirror the AVDPOINTS ones, with flow rates in place of areas and enum
		/// units in place of unit strings.
		/// </summary>
		public DataItem DPOINTS_LevelPoint1 {
			get { ConfirmType(EnumFlowType.DPOINTS); return GetConfigSection<SysProcSection_DPOINTS>(true).LevelPoint1; }
			set { ConfirmType(EnumFlowType.DPOINTS); GetConfigSection<SysProcSection_DPOINTS>(true).LevelPoint1 = value; }
		}
		public DataItem DPOINTS_FlowRate1 {
			get { ConfirmType(EnumFlowType.DPOINTS); return GetConfigSection<SysProcSection_DPOINTS>(true).FlowRate1; }
			set { ConfirmType(EnumFlowType.DPOINTS); GetConfigSection<SysProcSection_DPOINTS>(true).FlowRate1 = value; }
		} //S8
		public EnumDPointsLevelUnits DPOINTS_LevelUnits {
			get { ConfirmType(EnumFlowType.DPOINTS); return GetConfigSection<SysProcSection_DPOINTS>(true).LevelUnits; }
			set { ConfirmType(EnumFlowType.DPOINTS); GetConfigSection<SysProcSection_DPOINTS>(true).LevelUnits = value; }
		}
		public EnumDPointsFlowRateUnits DPOINTS_FlowRateUnits {
			get { ConfirmType(EnumFlowType.DPOINTS); return GetConfigSection<SysProcSection_DPOINTS>(true).FlowRateUnits; }
			set { ConfirmType(EnumFlowType.DPOINTS); GetConfigSection<SysProcSection_DPOINTS>(true).FlowRateUnits = value; }
		}
		public ModifiedList<double> DPOINTS_LevelPoints {
			get { ConfirmType(EnumFlowType.DPOINTS); return GetConfigSection<SysProcSection_DPOINTS>(true).LevelPoints; }
			set { ConfirmType(EnumFlowType.DPOINTS); GetConfigSection<SysProcSection_DPOINTS>(true).LevelPoints = value; }
		}
		public ModifiedList<double> DPOINTS_FlowRates {
			get { ConfirmType(EnumFlowType.DPOINTS); return GetConfigSection<SysProcSection_DPOINTS>(true).FlowRates; }
			set { ConfirmType(EnumFlowType.DPOINTS); GetConfigSection<SysProcSection_DPOINTS>(true).FlowRates = value; }
		}
		#endregion !DPOINTS section
		#region !INSERT section
		/// <summary>
		/// INSERT accessors expose only enum settings of the !INSERT section, guarded for INSERT.
		/// </summary>
		public EnumInsertType INSERT_InsertType {
			get { ConfirmType(EnumFlowType.INSERT); return GetConfigSection<SysProcSection_INSERT>(true).InsertType; }
			set { ConfirmType(EnumFlowType.INSERT); GetConfigSection<SysProcSection_INSERT>(true).InsertType = value; }
		}
		public EnumInsertRoundData INSERT_RoundData {
			get { ConfirmType(EnumFlowType.INSERT); return GetConfigSection<SysProcSection_INSERT>(true).RoundData; }
			set { ConfirmType(EnumFlowType.INSERT); GetConfigSection<SysProcSection_INSERT>(true).RoundData = value; }
		}
		public EnumInsertVNotchData INSERT_VNotchData {
			get { ConfirmType(EnumFlowType.INSERT); return GetConfigSection<SysProcSection_INSERT>(true).VNotchData; }
			set { ConfirmType(EnumFlowType.INSERT); GetConfigSection<SysProcSection_INSERT>(true).VNotchData = value; }
		}
		#endregion !INSERT section
		#region !FLUME section
		/// <summary>
		/// FLUME accessors expose the flume type and one enum per flume family, all guarded for
		/// FLUME and forwarded to the !FLUME section.
		/// </summary>
		public EnumFlumeType FLUME_FlumeType {
			get { ConfirmType(EnumFlowType.FLUME); return GetConfigSection<SysProcSection_FLUME>(true).FlumeType; }
			set { ConfirmType(EnumFlowType.FLUME); GetConfigSection<SysProcSection_FLUME>(true).FlumeType = value; }
		}
		public EnumFlumeParshData FLUME_ParshData {
			get { ConfirmType(EnumFlowType.FLUME); return GetConfigSection<SysProcSection_FLUME>(true).ParshData; }
			set { ConfirmType(EnumFlowType.FLUME); GetConfigSection<SysProcSection_FLUME>(true).ParshData = value; }
		}
		public EnumFlumePalBowData FLUME_PalBowData {
			get { ConfirmType(EnumFlowType.FLUME); return GetConfigSection<SysProcSection_FLUME>(true).PalBowData; }
			set { ConfirmType(EnumFlowType.FLUME); GetConfigSection<SysProcSection_FLUME>(true).PalBowData = value; }
		}
		public EnumFlumeHData FLUME_HData {
			get { ConfirmType(EnumFlowType.FLUME); return GetConfigSection<SysProcSection_FLUME>(true).HData; }
			set { ConfirmType(EnumFlowType.FLUME); GetConfigSection<SysProcSection_FLUME>(true).HData = value; }
		}
		public EnumFlumeLlagcoData FLUME_LLAGCOData {
			get { ConfirmType(EnumFlowType.FLUME); return GetConfigSection<SysProcSection_FLUME>(true).LLAGCOData; }
			set { ConfirmType(EnumFlowType.FLUME); GetConfigSection<SysProcSection_FLUME>(true).LLAGCOData = value; }
		}
		public EnumFlumeTrapData FLUME_TrapData {
			get { ConfirmType(EnumFlowType.FLUME); return GetConfigSection<SysProcSection_FLUME>(true).TrapData; }
			set { ConfirmType(EnumFlowType.FLUME); GetConfigSection<SysProcSection_FLUME>(true).TrapData = value; }
		}
		public EnumFlumeHSData FLUME_HSData {
			get { ConfirmType(EnumFlowType.FLUME); return GetConfigSection<SysProcSection_FLUME>(true).HSData; }
			set { ConfirmType(EnumFlowType.FLUME); GetConfigSection<SysProcSection_FLUME>(true).HSData = value; }
		}
		public EnumFlumeHLData FLUME_HLData {
			get { ConfirmType(EnumFlowType.FLUME); return GetConfigSection<SysProcSection_FLUME>(true).HLData; }
			set { ConfirmType(EnumFlowType.FLUME); GetConfigSection<SysProcSection_FLUME>(true).HLData = value; }
		}
		#endregion !FLUME section
		#region
		/// <summary>
		/// Not tied to any flow method: reads and writes the BCLevel of the !BC section without a
		/// ConfirmType check.
		/// </summary>
		public int BCLevel {
			get { return GetConfigSection<SysProcSection_BC>(true).BCLevel; }
			set { GetConfigSection<SysProcSection_BC>(false).BCLevel = value; }
		}
		#endregion !MISC.


		#endregion
		#region AWAC-specific Methods
		#region SPA Changes for aux data file

		/// <summary>
		/// change LEVEL SP, VELOCITY SP
		/// </summary>
		/// <param name="srcSPA"></param>
		/// <param name="destSPA"></param>
		public override void ChangeSPAIfMatch(SysProcAddress srcSPA, SysProcAddress destSPA, bool changeAuxData)
		{
			// Base addresses are rewritten first, whether or not this processor has an FI section.
			base.ChangeSPAIfMatch(srcSPA, destSPA, changeAuxData);
			// Without an FI section there are no level or velocity addresses to check, so only the
			// base rewrite applies.
			if (!ConfigSectionExists<SysProcSection_FI>()) return;

			// C# cannot pass a property by ref, so each address is copied to a local, changed
			// there if it matches srcSPA, and always written back. The base addresses are handled
			// first, then level, then velocity, when there is an FI section.
			SysProcAddress tempSPA = this.LevelSPA;
			// Example: if LevelSPA equals srcSPA, it comes back as destSPA and is written to the
			// FI section; otherwise the unchanged address is written back.
			ChangeSPAIfMatch(ref tempSPA, srcSPA, destSPA);
			this.LevelSPA = tempSPA;

			tempSPA = this.VelocitySPA;
			ChangeSPAIfMatch(ref tempSPA, srcSPA, destSPA);
			this.VelocitySPA = tempSPA;
		}

		#endregion
		#endregion AWAC-specific Methods

	}
}
