using System;
using System.Collections.ObjectModel; // for ReadOnlyCollection
using System.IO;
using System.Runtime.InteropServices;
using System.Data.OleDb;
using ADODB;
using ADOX;
using System.Data.Common;
using System.Security.Cryptography;
using Utility;

namespace LorsaNor
{
	#region LorsaNor.QUERYPROPERTY
	/// <summary>
	/// Members take implicit values counting up from 0 in declaration order, and the enum is
	/// serializable. Inserting or reordering a member shifts the number of every member after it,
	/// so stored or serialized values would then decode to a different property. Add new members at
	/// the end only.
	/// </summary>
	[Serializable()]
	public enum QueryProperty
	{
		// WARNING!!!  ENSURE THAT ALL VALUES ARE UNIQUE !!! //
		ID,
		PARENTID /* UnitID */,
		UNITID /* DeviceID */,
		ACQUISITIONTIME /* EXACT */,
		/// <summary>
		/// LOWER_/UPPER_ members come in pairs that bound a range. The _STRICT forms are separate
		/// members, so code must handle each form on its own.
		/// </summary>
		LOWER_ACQUISITIONTIME /* Check Time */,
		LOWER_ACQUISITIONTIME_STRICT /* Strict */,
		UPPER_ACQUISITIONTIME /* Check Time */,
		UPPER_ACQUISITIONTIME_STRICT /* Strict */,
		LOWER_COLLECTIONTIME /* Collection Time */,
		UPPER_COLLECTIONTIME /* Collection Time */,
		SITEID,
		NAME,
		UNITTYPE /* Device Type */,
		DATATYPE /* DataTypeID */,
		DESCRIPTION /* DataTypeID Description */,
		SERIAL /* Primary Key Column for device table */,
		MODEL /* Device Model */,
		DATALABEL /* DataType Type */,
		LOWER_ORIGINALRESOLUTION /* Original Resolution */,
		UPPER_ORIGINALRESOLUTION /* Original Resolution */,
		SIGNIFICANTDIGITS /* Significant Digits */,
		UNITSLABEL /* Units */,
		USERNAME /* User Name */,
		TYPE /* Type */,
		POINTER /* DataTypeID CodeBook */,
		SEQUENCE /* Sequence Code */,
		LOWER_SEQUENCE /* Sequence Code */,
		SOURCE /* Data Source */,
		FILENAME /* File Name */,
		UNITPOINTER /* UnitID CodeBook */,
		ISDEFAULT,
		RMSCONFIGID,
		DATASETID,
		EXTENDEDINFOTYPE
	};
	#endregion

	/// <summary>
	/// Sequential layout keeps the fields in declaration order in memory. Reordering, inserting or
	/// retyping a field changes the layout that any marshaled copy depends on.
	/// </summary>
	[StructLayout( LayoutKind.Sequential )]
	[Serializable]

	public struct TY_TRIPLET_EX
	{
		/// <summary>
		/// valid time that a reading is stored at in the data repository.
		/// </summary>
		public DateTime m_dtDateTime;
		/// <summary>
		/// value of the reading.
		/// </summary>
		public double m_dReading;
		/// <summary>
		/// 0 = no error
		/// </summary>
		public byte m_bErrorCode;
		/// <summary>
		/// true if value stored in this record came from the editted data stream
		/// </summary>
		public bool m_bEditFlag;
		/// <summary>
		/// true if the value of a member variable was read from permanent storage, and was modified by editing;
		/// It is also false if the/ value of a member variable was read from permanent storage, and was not modified by editing;
		/// </summary>
		public bool m_bIsValid;
		/// <summary>
		/// Time tag for when other flags were set.
		/// </summary>
		public System.DateTime m_dtMinMaxDateTime;
		/// <summary>
		/// The m_Reading field contains the maximum value from the MinMax data stream
		/// </summary>
		public bool m_bHaveMinMax;
		/// <summary>
		/// time difference between this file and the previous reading.
		/// </summary>
		public bool m_bHaveInterval;
		/// <summary>
		/// difference in seconds between this record and the last record returned
		/// by the api.
		/// </summary>
		public double m_dIntervalInSeconds;
	}
}
