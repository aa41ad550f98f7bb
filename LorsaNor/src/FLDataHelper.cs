using System;
using System.Linq;
using System.Collections.ObjectModel;// for ReadOnlyCollection
using System.Runtime.InteropServices;
using System.Data.OleDb;
using ADODB;
using ADOX;
using System.Data.Common;
using System.Security.Cryptography;
using DatabaseSchema;
using System.Security.Principal; 
using Newtonsoft.Json;
using System.Security.AccessControl;
using System.Runtime.InteropServices.ComTypes;

using Utility;
namespace LorsaNor
{
		/// <summary>
		/// Sequential layout fixes the field order, so keep the declaration order as it is. In a
		/// default instance, filename and data are null, so readers must handle a missing payload.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct SiteInfoDef
		{
			public long id;
			public long site_id;
			public string filename;
			/// <summary>
			/// This array is a reference. Copying the struct copies the reference only, so both
			/// copies share one buffer.
			/// </summary>
			public byte[] data;
		};

		/// <summary>
		/// In a default instance, m_strEvent is null and m_bIsValid is false, so an entry that was
		/// never filled in reads as invalid.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct TY_EVENT_EX
		{
		  	/// <summary>
		   	/// event code read from stream.
		   	/// </summary>
		  	public string m_strEvent;
		  	/// <summary>
		   	/// the date that was stored when the event was read from the database.
		   	/// </summary>
		  	public DateTime m_dtDateTime;
		  	/// <summary>
		   	/// sequence number read from the database.
		   	/// </summary>
		   	public short m_sSequenceNumber;
			/// <summary>
			/// true if value read from the database is valid.
			/// </summary>
		   	public bool m_bIsValid;
		};

		/// <summary>
		/// Advanced Querying Structure with XData as well
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		[Serializable]
		[JsonObject(MemberSerialization.OptIn)]
		public struct RMSConfigDef
		{
			/// <summary>
			/// With OptIn serialization, only members marked [JsonProperty] are written or read. An
			/// unmarked field is silently left out of the JSON.
			/// </summary>
			[JsonProperty]
			public long id; //the RMSConfig Entry id set by FieldManager
			/// <summary>
			/// The JSON key is the field name. Renaming this or any other marked field changes the
			/// serialized shape, and existing JSON will no longer map onto it.
			/// </summary>
			[JsonProperty]
			public string name;// the config name, which shown on web

			[JsonProperty]
			public string columnSort;

			/// <summary>
			/// On deserialization, a missing key leaves this false, so the config is then treated
			/// as deletable.
			/// </summary>
			[JsonProperty]
			public bool isPermanent; //is this config permanent (not deletable)
		};

		/// <summary>
		/// OptIn serialization: only the [JsonProperty] members below reach the JSON, under their
		/// field names.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		[Serializable]
		[JsonObject(MemberSerialization.OptIn)]
		public struct RMSConfigEntryDef
		{
			[JsonProperty]
			public long id; //the RMSConfig Entry id set by FieldManager
			/// <summary>
			/// A value of 0 here is also what a missing key deserializes to.
			/// </summary>
			[JsonProperty]
			public long rmsConfigID;

			/// <summary>
			/// The four ID members are serialized through their own types, so the JSON shape of
			/// each depends on how that type is serialized.
			/// </summary>
			[JsonProperty]
			public SiteID siteID;

			[JsonProperty]
			public UnitID unitID;

			[JsonProperty]
			public DataSetID dataSetID;

			[JsonProperty]
			public DataTypeID dataTypeID;

			/// <summary>
			/// The name fields travel in the same JSON next to the IDs. Nothing in this struct
			/// keeps a name in step with its ID, so a name and its ID can disagree.
			/// </summary>
			[JsonProperty]
			public string siteName;

			[JsonProperty]
			public string unitName;

			[JsonProperty]
			public string dataSetName;

			[JsonProperty]
			public string dataTypeName;
		};

    #region LorsaNor.UNIT_TYPE

    /*****************************************************************
     * enum defines the different types of unit_types currently 
     * supported within Flow Commander
     *
     *****************************************************************/
       /// <summary>
       /// Contains a list of all unit types (predefined and user defined).
       /// </summary>
       [Serializable]
		public enum UNIT_TYPE
		{
			/// <summary>
			/// Default or generic device such as an external input (XDCR, etc.)
			/// </summary>
			DEVICE = 0,
			/// <summary>
			/// Analog input modules.
			/// </summary>
			MODULE = 1,
			/// <summary>
			/// Magna-Graphic data logger.
			/// </summary>
			MGD = 2,
			/// <summary>
			/// Flow Wizard data logger.
			/// </summary>
			FIELD_WIZARD = 3,
			/// <summary>
			/// U4-Lite datalogger
			/// </summary>
			CMDEVICE = 4,
			/// <summary>
			/// Unknown data logger
			/// </summary>
			UNKNOWN = 5
		};
		#endregion // LorsaNor.UNIT_TYPE
    #region LorsaNor.Units
    /// <summary>
       /// Defines the units supported by FL. 
       /// </summary>
       [Serializable]
       public enum Units
       {
           /// <summary>
           /// Meters.
           /// </summary>
           Meters = 0x1,
           /// <summary>
           /// Millimeters.
           /// </summary>
           Millimeters = 0x2,
           /// <summary>
           /// Inches.
           /// </summary>
           Inches = 0x3,
           /// <summary>
           /// Feet.
           /// </summary>
           Feet = 0x4,
           /// <summary>
           /// MetersPerSecond.
           /// </summary>
           MetersPerSecond = 0x5,
           /// <summary>
           /// FeetPerSecond.
           /// </summary>
           FeetPerSecond = 0x6,
           /// <summary>
           /// PartsPerMillion.
           /// </summary>
           PartsPerMillion = 0x7,
           /// <summary>
           /// MiligramsPerLiter.
           /// </summary>
           MiligramsPerLiter = 0x8,
           /// <summary>
           /// GramsPerLiter.
           /// </summary>
           GramsPerLiter = 0x9,
           /// <summary>
           /// PartsPerThousand.
           /// </summary>
           PartsPerThousand = 0xa,
           /// <summary>
           /// pH.
           /// </summary>
           pH = 0xb,
           /// <summary>
           /// DegreesCelsius.
           /// </summary>
           DegreesCelsius = 0xc,
           /// <summary>
           /// DegreesFahrenheit.
           /// </summary>
           DegreesFahrenheit = 0xd,
           /// <summary>
           /// MicroSemensPerCentimeter.
           /// </summary>
           MicroSemensPerCentimeter = 0xe,
           /// <summary>
           /// MilliSiemensPerCentimeter.
           /// </summary>
           MilliSiemensPerCentimeter = 0xf,
           /// <summary>
           /// Percent.
           /// </summary>
           Percent = 0x10,
           /// <summary>
           /// CubicMetersPerSecond.
           /// </summary>
           CubicMetersPerSecond = 0x11,
           /// <summary>
           /// GallonsPerMinute.
           /// </summary>
           GallonsPerMinute = 0x12,
           /// <summary>
           /// GallonsPerSecond.
           /// </summary>
           GallonsPerSecond = 0x13,
           /// <summary>
           /// GallonsPerHoure.
           /// </summary>
           GallonsPerHoure = 0x14,
           /// <summary>
           /// MillionGallonsPerDay.
           /// </summary>
           MillionGallonsPerDay = 0x15,
           /// <summary>
           /// LitersPerSecond.
           /// </summary>
           LitersPerSecond = 0x16,
           /// <summary>
           /// CubicMetersPerMinute.
           /// </summary>
           CubicMetersPerMinute = 0x17,
           /// <summary>
           /// CubicMetersPerHour.
           /// </summary>
           CubicMetersPerHour = 0x18,
           /// <summary>
           /// CubicMetersPerDay.
           /// </summary>
           CubicMetersPerDay = 0x19,
           /// <summary>
           /// CubicFeetPerSecond.
           /// </summary>
           CubicFeetPerSecond = 0x1a,
           /// <summary>
           /// CubicFeetPerMinute.
           /// </summary>
           CubicFeetPerMinute = 0x1b,
           /// <summary>
           /// CubicFeetPerHoure.
           /// </summary>
           CubicFeetPerHoure = 0x1c,
           /// <summary>
           /// CubicFeeetPerDay.
           /// </summary>
           CubicFeeetPerDay = 0x1d,
           /// <summary>
           /// AcreFeetPerDay.
           /// </summary>
           AcreFeetPerDay = 0x1e,
           /// <summary>
           /// CubicMeters.
           /// </summary>
           CubicMeters = 0x1f,
           /// <summary>
           /// AcreFeet.
           /// </summary>
           AcreFeet = 0x20,
           /// <summary>
           /// CubicFeet.
           /// </summary>
           CubicFeet = 0x21,
           /// <summary>
           /// Gallons.
           /// </summary>
           Gallons = 0x22,
           /// <summary>
           /// Liters.
           /// </summary>
           Liters = 0x23,
           /// <summary>
           /// MillionGallons.
           /// </summary>
           MillionGallons = 0x24,
           /// <summary>
           /// MilligramsPerLiter.
           /// </summary>
           MilligramsPerLiter = 0x25,
           /// <summary>
           /// MillilitersPerLiter.
           /// </summary>
           MillilitersPerLiter = 0x27,
           /// <summary>
           /// MillilitersPerGram.
           /// </summary>
           MillilitersPerGram = 0x28,
           /// <summary>
           /// NTU.
           /// </summary>
           NTU = 0x2a,
           /// <summary>
           /// KilogramsPerHour.
           /// </summary>
           KilogramsPerHour = 0x2b,
           /// <summary>
           /// PoundsPerHour.
           /// </summary>
           PoundsPerHour = 0x2c,
           /// <summary>
           /// LitersPerHour.
           /// </summary>
           LitersPerHour = 0x2d,
           /// <summary>
           /// LitersPerMinut.
           /// </summary>
           LitersPerMinut = 0x2e,
           /// <summary>
           /// Volts.
           /// </summary>
           Volts = 0x2f,
           /// <summary>
           /// SampleUnits.
           /// </summary>
           SampleUnits = 0x30,
           /// <summary>
           /// MicrogramPerLiter
           /// </summary>
           MicrogramPerLiter = 0x31,
           /// <summary>
           /// Millivolts used by Underdrain Pressure
           /// </summary>
           Millivolts = 50,
           /// <summary>
           /// Intensity In Inches Per Hour
           /// </summary>
           InchesPerHour = 53,
           /// <summary>
           /// Intensity In Millimeters Per Hour
           /// </summary>
           MillimetersPerHour = 54,
		
		}
		#endregion // LorsaNor.Units
}
