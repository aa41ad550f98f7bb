/*
 * Converts numbers between two units of one generic quantity and formats them as text, reading
 * type and unit records through CLookUps over a database connection. A data type is loaded by id
 * or registered from a definition, and PopulateStructures then fills its quantity, unit and
 * generic-quantity records. bSetConversionType must run before conversion. It marks the conversion
 * valid and then fills the source and destination multipliers and offsets, which dConvert and
 * dReverseConvert apply in opposite directions. strFormat and strReverseFormat combine conversion,
 * rounding and strInternalFormat, whose number of decimals depends on the value's magnitude.
 */
using System;
using LorsaNor;
using Utility;

namespace DataTypeLib
{
	public class MDataType
	{
		protected DataTypeDef m_dtDataType;
		protected CDataUnitDataEx m_duDataUnit;
		protected CElnonoQuanDataEx m_iqElnonoQuan;
		protected CGenericQuanDataEx m_gqGenericQuan;

		/// <summary>
		/// Set only by bSetConversionType while its lookups succeed. strFormat, strReverseFormat,
		/// the unit changes and bGetElnonoQuantity check it; dConvert and dReverseConvert do not.
		/// </summary>
		protected bool m_bConversionIsValid;
		/// <summary>
		/// True after vSetUserResolution with bDefaultResolution false; only then does
		/// dApplyResolution round.
		/// </summary>
		protected bool m_bUserResolution;

		protected IDatabaseConnection conn_;

		protected ElnonoQuantityID m_uilElnonoQuantityID;
		protected GenericQuantityID m_uilGenericQuantityID;

		protected int m_iUserSigDigits;
		/// <summary>
		/// Both unit sides convert through a shared standard unit: standard = (value + offset) *
		/// multiplier.
		/// </summary>
		protected double m_dSrcConversionMultiplier;
		protected double m_dSrcConversionOffset;
		protected string m_strSrcUnits;
		protected string m_strSrcUnitsAbbr;

		protected double m_dDstConversionMultiplier;
		protected double m_dDstConversionOffset;
		protected double m_dUserResolution;

		protected string m_strDstUnits;
		protected string m_strDstUnitsAbbr;

		/// <summary>
		/// m_bHaveTypeInfo means m_dtDataType holds a definition to search or create from;
		/// m_bHaveType means PopulateStructures filled the related records.
		/// </summary>
		protected bool m_bHaveType;
		protected bool m_bHaveTypeInfo;
		/// <summary>
		/// Copies through op_Assign, which leaves the user resolution fields unset, so a copy
		/// starts with user rounding off and zero resolution and digit count.
		/// </summary>
		public MDataType(MDataType cSrcDataType) { op_Assign(cSrcDataType); }
		public MDataType(IDatabaseConnection conn)
		{
			conn_ = (conn);
			m_bConversionIsValid = (false);
			m_bUserResolution = (false);
			m_uilElnonoQuantityID = new ElnonoQuantityID(0L);
			m_uilGenericQuantityID = new GenericQuantityID(0L);
			m_dSrcConversionMultiplier = (0.0);
			m_dSrcConversionOffset = (0.0);
			m_strSrcUnits = (""); m_strSrcUnitsAbbr = ("");
			m_dDstConversionMultiplier = (0.0);
			m_dDstConversionOffset = (0.0);
			m_strDstUnits = (""); m_strDstUnitsAbbr = ("");
			m_bHaveType = (false);
			m_bHaveTypeInfo = (false);
			m_dUserResolution = (0.0);
			m_iUserSigDigits = (6);
		}

		// should always return 'this'
		public MDataType
		op_Assign(MDataType cSrcDataType) {
			// Guards self-assignment. The user resolution settings are not copied, so the target
			// keeps its own.
			if (this != cSrcDataType) {
				m_bConversionIsValid = (cSrcDataType.m_bConversionIsValid);
				m_bHaveType = (cSrcDataType.m_bHaveType);
				m_bHaveTypeInfo = (cSrcDataType.m_bHaveTypeInfo);
				m_dtDataType = cSrcDataType.m_dtDataType;
				m_duDataUnit = cSrcDataType.m_duDataUnit;
				m_iqElnonoQuan = cSrcDataType.m_iqElnonoQuan;
				m_gqGenericQuan = cSrcDataType.m_gqGenericQuan;
				m_uilElnonoQuantityID = cSrcDataType.m_uilElnonoQuantityID;
				m_uilGenericQuantityID = cSrcDataType.m_uilGenericQuantityID;
				m_dSrcConversionMultiplier = (cSrcDataType.m_dSrcConversionMultiplier);

				m_dSrcConversionOffset = (cSrcDataType.m_dSrcConversionOffset);
				m_strSrcUnits = (cSrcDataType.m_strSrcUnits);
				m_strSrcUnitsAbbr = (cSrcDataType.m_strSrcUnitsAbbr);
				m_dDstConversionMultiplier = (cSrcDataType.m_dDstConversionMultiplier);

				m_dDstConversionOffset = (cSrcDataType.m_dDstConversionOffset);
				m_strDstUnits = (cSrcDataType.m_strDstUnits);
				m_strDstUnitsAbbr = (cSrcDataType.m_strDstUnitsAbbr); conn_ = cSrcDataType.conn_;
			}
			return this;
		}
		/// <summary>
		/// Makes the conversions pass values through, since (0 + v) * 1 * (1 / 1) - 0 = v. It does
		/// not set m_bConversionIsValid, so strFormat still skips conversion unless that flag is
		/// already set.
		/// </summary>
		public void SetIdentityConversion()
		{
			m_dSrcConversionMultiplier = (1.0);
			m_dSrcConversionOffset = (0.0);
			m_dDstConversionMultiplier = (1.0);

			m_dDstConversionOffset = (0.0);
		}
		/// <summary>
		/// Loads the data type uiwDataTypeID and sets the conversion from strSrcUnits to
		/// strDstUnits, both units of the type's generic quantity; an empty name stands for the
		/// type's own units. strPortName is kept for the callers' form: they all pass "", and the
		/// type is always found by its id.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool bSetConversionType(IDatabaseTransaction trans, DataTypeID uiwDataTypeID, string strSrcUnits, string strDstUnits, string strPortName)
		{
			// Cleared first, so a failed lookup leaves the object reporting no conversion.
			m_bConversionIsValid = (false);
			if (bFind(trans, uiwDataTypeID) == default(bool))
			{
				Logger.LogError("DataTypeLib::MDataType::bSetConversionType(): cannot find data type " + uiwDataTypeID);
				return false;
			}
			m_uilElnonoQuantityID = m_iqElnonoQuan.m_nElnonoQuantityID;
			m_uilGenericQuantityID = m_gqGenericQuan.m_nGenericQuantityID;
			// Set before the unit changes because both bChange methods do nothing unless the
			// conversion is valid.
			m_bConversionIsValid = (true);

			// Source units are set before destination units. If the destination lookup fails, the
			// new source values remain, but the conversion is marked invalid below.
			if (bChangeSourceUnits(trans, strSrcUnits == "" ? m_dtDataType.unitsLabel : strSrcUnits) &&
				bChangeDestinationUnits(trans, strDstUnits == "" ? m_dtDataType.unitsLabel : strDstUnits))
				return true;

			m_bConversionIsValid = (false);
			return false;
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool bChangeSourceUnits(IDatabaseTransaction trans, string strNewSource)
		{
			// The name is looked up within the generic quantity stored by bSetConversionType, so a
			// unit of another quantity fails. Without a valid conversion this returns false
			// without logging.
			strNewSource = Module1.RemapUnits(strNewSource);

			CLookUps lookup = (new CLookUps(conn_));

			if (m_bConversionIsValid != default(bool))
			{
				CDataUnitDataEx unitData = new CDataUnitDataEx();

				if (lookup.FindDataUnit(trans, m_uilGenericQuantityID, strNewSource,
										ref  unitData))
				{
					m_strSrcUnits = unitData.m_strUnitsName;

					m_strSrcUnitsAbbr = unitData.m_strAbbrUnitsName;
					// These standard-unit factors feed the first half of dConvert: (offset +
					// value) * multiplier.
					m_dSrcConversionMultiplier = unitData.m_dStdUnitMultiplier;
					m_dSrcConversionOffset = (unitData.m_dStdUnitOffset);
					return true;
				}
				Logger.LogError("DataTypeLib::MDataType::bChangeSourceUnits(): cannot change source units to '" + strNewSource + "'");
			}
			return false;
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool bChangeDestinationUnits(IDatabaseTransaction trans, string strNewDest)
		{
			strNewDest = Module1.RemapUnits(strNewDest);
			CLookUps lookup = (new CLookUps(conn_)); CDataUnitDataEx unitData = new CDataUnitDataEx();

			if (m_bConversionIsValid != default(bool))
			{
				// A failed lookup returns false without logging; the log line below is reached
				// only when no conversion is set up.
				if (lookup.FindDataUnit(trans, m_uilGenericQuantityID, strNewDest, ref unitData) == default(bool))
					return false;

				m_strDstUnits = unitData.m_strUnitsName;
				m_strDstUnitsAbbr = unitData.m_strAbbrUnitsName;
				m_dDstConversionMultiplier = unitData.m_dStdUnitMultiplier;
				m_dDstConversionOffset = (unitData.m_dStdUnitOffset);
				return true;
			}
			Logger.LogError("DataTypeLib::MDataType::bChangeDestinationUnits(): cannot change destination units to '" + strNewDest + "'");

			return false;
		}
		public string strFormat(double dValue, int iFlags)
		{
			bool bResolve = false;

			if (m_bConversionIsValid != default(bool))
			{
				// bResolve is true when bit 1 is clear, the same bit that makes dConvert skip its
				// final rounding.
				bResolve = ((~iFlags & 1) != 0); // notice not()
				// Converts only when neither bit 2 nor bit 8 is set, and dConvert then rounds in
				// destination units itself. Otherwise the value keeps its source units and is
				// rounded with the user resolution if bResolve is true.
				if ((iFlags & 10) == default(int))
					dValue = dConvert(dValue, iFlags);
				else if (bResolve != default(bool))
					dValue = dApplyResolution(dValue); // have to apply res in orig units since we 
													   // aren't using res that is in dest units
			}                                          // cases.

			// A source unit named exactly "Sample Units" bypasses strInternalFormat and prints a
			// whole number, e.g. 41.6 as 42.
			if (m_strSrcUnits == "Sample Units")  // integer value
				return $"{dValue:0}";

			if (m_bUserResolution != default(bool))
				return (strInternalFormat(dValue, (bResolve != default(bool)) ? m_dUserResolution : 0.0, m_iUserSigDigits));

			return (strInternalFormat(dValue, (bResolve != default(bool)) ? 0.001 : 0.0, 6));
		}
		// counterpart to "double strFormat()"
		// Takes the data from the 'human' representation, and changes it to a string to
		//	be used by the Profile class
		public string strReverseFormat(double dValue, int iFlags)
		{
			if (m_bConversionIsValid != default(bool))
			{
				bool bResolve = ((~iFlags & 1) != 0); // notice not()
				// Only bit 2 skips the reverse conversion here, while strFormat also tests bit 8.
				// When conversion is skipped and bit 1 is clear, the value is rounded to the fixed
				// 0.001 step.
				if ((iFlags & 2) == default(int))
					dValue = dReverseConvert(dValue, iFlags);
				else if (bResolve != default(bool))
					dValue = dApplyReverseResolution(dValue); // have to apply res in orig units since we 
																// aren't using res that is in dest units
			}

			return strInternalFormat(dValue, (m_bConversionIsValid != default(bool)) && ((~iFlags & 1) != 0) ? 0.001 : 0.0, 6);
			                                                                                                                                                                                // cases.               
																																											// is resolution, units are known, and requesting converted value
		}
		// returns the source units. If bAbbr, then returns the abbreviation else return the verbose name
		public string strGetSourceUnits([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bAbbr)
		{
			if (bAbbr != default(bool))
				return (m_strSrcUnitsAbbr);
			else
				return (m_strSrcUnits);
		}
		// returns the destination units. If bAbbr, then returns the abbreviation else return the verbose name
		public string strGetDestinationUnits([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bAbbr)
		{
			if (bAbbr != default(bool))
				return (m_strDstUnitsAbbr);
			else
				return (m_strDstUnits);
		}
		public double dConvert(double dSrcValue, int iFlags)
		{
			// An infinite input is returned unchanged before any flag is looked at.
			if (!(!(double.IsInfinity(dSrcValue))))
				return (dSrcValue);

			// Bit 4 first rounds the incoming source value to 0.001, e.g. 2.00049 becomes 2.0.
			if ((iFlags & 4) != default(int))
				dSrcValue = dApplyReverseResolution(dSrcValue); // have to apply res in orig units since we 
																// aren't using res that is in the dest

			double dValue;

			// Bit 2 keeps the value in source units. Otherwise the value goes to the standard unit
			// and back out. With source multiplier 1 and offset 0, and destination multiplier 0.5
			// and offset 0, 10 becomes (0 + 10) * 1 * (1 / 0.5) - 0 = 20. A zero destination
			// multiplier gives an infinite result.
			if ((iFlags & 2) != default(int))
				dValue = dSrcValue;
			else
				dValue = (((m_dSrcConversionOffset + dSrcValue) *
									m_dSrcConversionMultiplier) *
								(1.0 / m_dDstConversionMultiplier) -
								m_dDstConversionOffset);

			// Bit 1 returns the unrounded value. Otherwise dApplyResolution rounds it, but only
			// when a user resolution is set.
			if ((iFlags & 1) != default(int))
				return (dValue);
			else
				return (dApplyResolution(dValue)); // results from above conversion is dst units.
		}
		public double dReverseConvert(double dDstValue, int iFlags)
		{
			if (!(!(double.IsInfinity(dDstValue))))
				return (dDstValue);

			// Bit 4 here rounds the incoming destination value with the user resolution, mirroring
			// the 0.001 rounding that bit 4 does in dConvert.
			if ((iFlags & 4) != default(int))
				dDstValue = dApplyResolution(dDstValue); // have to apply res in dst units since we 
														 // are using res that is in the dst

			double dValue = (((dDstValue + m_dDstConversionOffset) *
									  m_dDstConversionMultiplier) /
								m_dSrcConversionMultiplier - m_dSrcConversionOffset);

			// The formula undoes dConvert: with the factors from the example there, 20 gives (20 +
			// 0) * 0.5 / 1 - 0 = 10. Bit 1 skips the final 0.001 rounding in source units.
			if ((iFlags & 1) != default(int))
				return (dValue);
			else
				return (dApplyReverseResolution(dValue)); // results from above conversion is orig units.
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool bIsValid()
		{
			return (m_bConversionIsValid);
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool bRegisterDataType(IDatabaseTransaction trans, ref DataTypeDef DataTypeData, ref string strElnonoQuantity, ref bool bNew)
		{
			// Searches for a type matching the given definition through FindDataType with false.
			// When found, the stored record is copied back to the caller. Otherwise one is
			// created, with bNew set and the quantity description defaulting to the definition's
			// dataLabel when empty.
			bNew = (false);

			m_dtDataType = DataTypeData;
			m_bHaveTypeInfo = (true);

			if (bFind(trans, false) != default(bool))
			{
				DataTypeData = m_dtDataType;
				return (true);
			}
			else
			{
				bNew = (true);

				// Restores the caller's definition, since the failed search received m_dtDataType
				// by reference.
				m_dtDataType = DataTypeData;
				m_bHaveTypeInfo = (true);

				if (strElnonoQuantity == "")
					strElnonoQuantity = DataTypeData.dataLabel;

				if (bCreate(trans, strElnonoQuantity) != default(bool))
				{
					DataTypeData = m_dtDataType;
					return (true);
				}
				return (false);
			}
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool bGetConversionFactor(IDatabaseTransaction trans, DataTypeID uiwDataTypeID, ref double dConversionFactor)
		{
			// Overwrites the id and reloads the type, replacing whatever type the object held. The
			// factor returned belongs to the type's own units, not to the conversion's source or
			// destination units.
			m_dtDataType.id = uiwDataTypeID;
			if (bFind(trans, true) == default(bool))
			{
				return (false);
			}

			dConversionFactor = m_duDataUnit.m_dStdUnitMultiplier;
			return (true);
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool bGetConversionOffset(IDatabaseTransaction trans, DataTypeID uiwDataTypeID, ref double dConversionOffset)
		{
			m_dtDataType.id = uiwDataTypeID;
			if (bFind(trans, true) == default(bool))
			{
				return (false);
			}

			dConversionOffset = m_duDataUnit.m_dStdUnitOffset;
			return (true);
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool bGetElnonoQuantity(IDatabaseTransaction trans, ref string strElnonoQuantity)
		{
			if (m_bConversionIsValid != default(bool))
			{
				CElnonoQuanDataEx iqData = new CElnonoQuanDataEx();

				// Uses the quantity id copied by bSetConversionType, so this answers only after a
				// successful conversion set-up.
				iqData.m_nElnonoQuantityID = m_uilElnonoQuantityID;
				CLookUps lookup = new CLookUps(conn_);

				if (lookup.GetElnonoQuantityOnID(trans, ref iqData) != default(bool))
				{
					strElnonoQuantity = iqData.m_strDescription;
					return (true);
				}
				else
				{
					Logger.LogError("DataTypeLib::MDataType::bGetElnonoQuantity(): Cannot find Elnono quantity with id " + iqData.m_nElnonoQuantityID);
				}
			}
			return false;
		}
		public GenericQuantityID GetGenericQuantityID()
		{
			// Prefers the id from the conversion set-up, then the loaded type's generic quantity,
			// and returns id 0 when neither is available.
			if (m_bConversionIsValid != default(bool))
				return m_uilGenericQuantityID;
			else
			{
				if (bTypeIsValid() != default(bool))
					return m_gqGenericQuan.m_nGenericQuantityID;
				else
				{
					return new GenericQuantityID(0L);
				}
			}
		}
		public void vSetUserResolution([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDefaultResolution, uint uilUserSigDigits, double dUserResolution)
		{
			m_dUserResolution = (dUserResolution);

			m_iUserSigDigits = (int)uilUserSigDigits;
			// Passing true for bDefaultResolution turns user rounding off, though the given
			// resolution and digit count are still stored.
			m_bUserResolution = (!bDefaultResolution);
		}
		public double dGetSrcConversionMultiplier()
		{
			return m_dSrcConversionMultiplier;
		}
		public double dGetSrcConversionOffset()
		{
			return m_dSrcConversionOffset;
		}
		public double dGetDstConversionMultiplier()
		{
			return m_dDstConversionMultiplier;
		}
		public double dGetDstConversionOffset()
		{
			return m_dDstConversionOffset;
		}

		// formatter to be used by others.
		public static string numericFormat(double dValue)
		{
			// Passes zero resolution and zero digits; the text then depends only on the value's
			// magnitude.
			return strInternalFormat(dValue, 0.0, 0);
		}

		// converts the value to a proper string representation using the known number of sig figs & resolution
		protected static string strInternalFormat(double dValue, double dResolution, int iNumSigDigits)
		{
			// Infinite values print as "<NAN>".
			if (!(!(double.IsInfinity(dValue))))
				return ("<NAN>");

			String[] Fs = new String[5];

			Fs[0] = "{0:0}";
			Fs[1] = "{0:0.0}";
			Fs[2] = "{0:0.00}";
			Fs[3] = "{0:0.000}";
			Fs[4] = "{0:0.0000}";

			// Values of magnitude 1 or more get two decimals, e.g. 12.3456 as 12.35. Zero prints
			// with three decimals.
			if (System.Math.Abs(dValue) >= 1.0)
			{
				return string.Format(Fs[2], dValue);
			} // no processin needed for value >= 1.0, pass thru
			else if (dValue == 0.0)
				return string.Format(Fs[3], 0);

			// Smaller values are written with 15 decimals, and tpos becomes the index of the first
			// nonzero digit. For example, 0.0123456 gives "0.012345600000000" and tpos 3. A minus
			// sign shifts the index by one.
			String s = String.Format("{0:F15}", dValue);

			int i;
			int tpos = -1;

			for (i = 0; i < s.Length; i++)
			{
				if (s[i] < '1' || s[i] > '9') continue;
				tpos = i; break;
			}

			if (dValue > 0.0 && tpos == 0 ||     // one or more sig figs after decimal
				dValue < 0.0 && tpos == 1) // one or more sig figs after decimal
				return s.Substring(0, (dValue < 0.0 ? 1 : 0) + 4);
			else if (s.Length - tpos < 4)             // less that 4 sig figs already
				return s;

			// lets round
			// where the decimal point starts
			int firstDigit;

			if (dValue < 0.0)
				firstDigit = 1;
			else
				firstDigit = 0;

			int numDigits; // number of digits to display

			// numDigits reaches two places past the first nonzero digit, so three significant
			// digits remain. Tpos 3 gives F4, and 0.0123456 prints as 0.0123; for -0.0123456, tpos
			// 4 minus firstDigit 1 gives the same F4.
			numDigits = tpos - firstDigit + 1; // maintain tpos more sig digits

			var format = "{0:F" + numDigits.ToString("D") + "}";

			// Rounding can carry into the units place: 0.99996 gives tpos 2 and F3, hence "1.000".
			// The check below then drops the last character, giving 1.00.
			String ss = String.Format(format, dValue);

			// overflow
			if (System.Math.Abs(System.Convert.ToDouble(ss)) >= 1.0)
			{
				// chop last char off
				ss = ss.Substring(0, ss.Length - 1);
			}

			return ss;
		}
		/// <summary>
		/// ASSUMPTION: dValue is in dest units
		/// Applies the user's resolution.
		/// </summary>
		protected double dApplyResolution(double dValue)
		{   // let's apply resolution
			// Rounds to the nearest multiple of the user resolution only when a destination
			// multiplier is loaded, user rounding is on and the value is finite. A zero resolution
			// leaves the value as it is.
			if ((m_dDstConversionMultiplier != 0.0) && (m_bUserResolution != default(bool)) && !double.IsInfinity(dValue))
			{
				double dRes = m_dUserResolution;
				double dResValue = dValue;

				if (dRes != 0.0)
				{
					// The tiny addition to 0.5 makes exact halves round up: with resolution 0.5,
					// 2.25 gives floor(4.5 + 0.50000000001) = 5, so 2.5.
					dResValue = Math.Floor(dValue / dRes + 0.50000000001) * dRes;
				}
				return (dResValue);
			}
			return (dValue);
		}
		protected double dApplyReverseResolution(double dValue)
		{   // let's apply the fixed resolution
			// Uses a fixed 0.001 step in source units, whatever the user resolution; 1.23456
			// becomes floor(1234.56 + 0.50000000001) * 0.001 = 1.235. Nothing is rounded while the
			// source multiplier is still zero.
			if (m_dSrcConversionMultiplier != 0.0 && !double.IsInfinity(dValue))
			{
				double dRes = 0.001;
				double dResValue = Math.Floor(dValue / dRes + 0.50000000001) * dRes;

				return (dResValue);
			}
			return (dValue);
		}
		protected void vSetType(ref DataTypeDef dtData)
		{
			// Marks type info present without loading anything, which lets the definition-based
			// bFind and bCreate run.
			m_dtDataType = dtData;
			m_bHaveTypeInfo = (true);
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		protected bool bFind(IDatabaseTransaction trans,
					   [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool findMethod)
		{
			CLookUps lookup = (new CLookUps(conn_));
			// The flag selects how FindDataType matches. The id overload passes true after setting
			// only the id, while the definition-based callers pass false.
			if (lookup.FindDataType(trans, ref m_dtDataType, findMethod) == default(bool))
				return (false);

			return (PopulateStructures(trans));
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		protected bool bFind(IDatabaseTransaction trans, DataTypeID uiwDataTypeID)
		{
			m_dtDataType.id = uiwDataTypeID;

			return (bFind(trans, true));
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		protected bool bFind(IDatabaseTransaction trans)
		{
			if (!(m_bHaveTypeInfo != default(bool)))
				return (false);

			return (bFind(trans, false));
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		protected bool bCreate(IDatabaseTransaction trans, string szElnonoQuantityDescription)
		{
			// Requires a definition from bRegisterDataType or vSetType. The created type is then
			// loaded through PopulateStructures, just like a found one.
			if (!(m_bHaveTypeInfo != default(bool)))
				return (false);

			CLookUps lookup = (new CLookUps(conn_));

			if (lookup.CreateDataTypeOnElnonoLabel(trans, ref m_dtDataType,
												 szElnonoQuantityDescription) == default(bool))
				return (false);

			return (PopulateStructures(trans));
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		protected bool bTypeIsValid()
		{
			return ((m_bHaveTypeInfo != default(bool)) && (m_bHaveType != default(bool)));
		}
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		protected bool PopulateStructures(IDatabaseTransaction trans)
		{
			// get the conversion information for the units filling the member structures
			CLookUps lookup = (new CLookUps(conn_));

			// Both flags are cleared first, so any failed lookup below leaves bTypeIsValid false
			// until all three lookups succeed.
			m_bHaveTypeInfo = (false); m_bHaveType = (false);

			// first get the Elnono quantity, ...
			m_iqElnonoQuan.m_nElnonoQuantityID = m_dtDataType.elnonoQuantityID_;
			// The quantity record supplies the generic quantity id that the next two lookups use.
			if (lookup.GetElnonoQuantityOnID(trans, ref m_iqElnonoQuan) == default(bool)) {
				Logger.LogError("DataTypeLib::MDataType::PopulateStructures(): Cannot find Elnono quantity with id " + m_iqElnonoQuan.m_nElnonoQuantityID);
				return (false);
			}
			// the next step is to obtain the conversion information for the units...
			if (lookup.FindDataUnit(trans, m_iqElnonoQuan.m_nGenericQuantityID,   // for specified generic quantity
									m_dtDataType.unitsLabel, ref m_duDataUnit) == default(bool))   // and this units label
			{
				Logger.LogError("DataTypeLib::MDataType::PopulateStructures(): Cannot find data unit with generic quantity id " + m_iqElnonoQuan.m_nGenericQuantityID + " and units label '" + m_dtDataType.unitsLabel + "'");
				return (false);
			}
			// The generic quantity record is read last, and only its success sets both flags.
			m_gqGenericQuan.m_nGenericQuantityID = m_iqElnonoQuan.m_nGenericQuantityID;
			if (lookup.GetGenericQuantity(trans,
										  m_gqGenericQuan.m_nGenericQuantityID, ref m_gqGenericQuan) != default(bool)) {
				m_bHaveTypeInfo = (true); m_bHaveType = (true);
				return (true);
			}
			else {
				Logger.LogError("DataTypeLib::MDataType::PopulateStructures(): Cannot find generic quantity with id " + m_gqGenericQuan.m_nGenericQuantityID);
			}
			return (false);
		}
	}
}
