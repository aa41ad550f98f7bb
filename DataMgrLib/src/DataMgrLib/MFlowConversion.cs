/*
 * Converts measured liquid levels into flow values for several primary-device families: flumes,
 * weirs, flow inserts, user equations and tables of data points. The constructor allocates a
 * four-double coefficient buffer and an 808-byte data-point block, then calls vSetType last so
 * that it can fill them. The coefficient loaders chosen by vGeneralCoefficients, and
 * vDataPointsCoefficients for tables, must run before the matching level-to-flow methods, since
 * those read only the buffers. vConvert rewrites a value array in place through dConvert. Dispose
 * releases both unmanaged buffers.
 */
using System;
using System.Runtime.InteropServices;
using DataTypeLib;
using LorsaNor;

namespace DataMgrLib
{
	public partial class MFlowConversion : IDisposable
	{
		/// <summary>
		/// Connection passed to both unit converters and to the CPrimaryDevices and CLookUps
		/// objects that vDataPointsCoefficients creates.
		/// </summary>
		protected IDatabaseConnection conn_;
		/// <summary>
		/// Device description; m_ePrimaryDevice picks the calculation path, and
		/// m_nPrimaryDeviceType holds -1, 0 or 1 after vDataPointsCoefficients, which
		/// dDataPointsLevelToFlow reads.
		/// </summary>
		protected CPrimaryDeviceDataEx m_cPrimaryDevice;
		/// <summary>
		/// Data-point set read from the database; its levels and values are copied into
		/// m_activeDPSet.
		/// </summary>
		protected CDataPointsSetEx m_cDPSet;
		/// <summary>
		/// The field reference is readonly, but vDataPointsCoefficients still resets the conversion
		/// type it applies to levels.
		/// </summary>
		protected readonly MDataType m_cLevelConvert;
		protected readonly MDataType m_cFlowConvert;
		protected double m_dSiltArea;
		[ComAliasName("DataMgrProj.DATAPOINTSET*")]
		protected unsafe DATAPOINTSET* m_activeDPSet;
		/// <summary>
		/// Coefficients c0 to c3, read at byte offsets 0, 8, 16 and 24 by the dFunc methods and the
		/// device level-to-flow methods.
		/// </summary>
		protected unsafe double* m_adCoef;

		public unsafe MFlowConversion(IDatabaseTransaction trans, IDatabaseConnection conn, CPrimaryDeviceDataEx* cPrimaryDevice)
		{
			this.conn_ = conn;
			this.m_cLevelConvert = new MDataType(conn);
			this.m_cFlowConvert = new MDataType(conn);
			// 32 bytes is four doubles, enough for the highest offset read, c3 at byte 24 in
			// dFunc7 and dFunc9.
			this.m_adCoef = (double*)Module1.AllocateBuffer(32u);
			this.m_activeDPSet = (DATAPOINTSET*)Module1.@new(808u);
			this.m_dSiltArea = 0.0;
			// Runs after both buffers exist, so anything it loads has somewhere to go.
			this.vSetType(trans, cPrimaryDevice);
		}

		private unsafe void vFreeBuffers()
		{
			Module1.delete(this.m_adCoef, 8u);
			Module1.delete(this.m_activeDPSet, 808u);
		}

		/// <summary>
		/// Replaces each adValue element with dConvert(value, velocity). pdVelocity, if given, must
		/// have at least iArrayLen elements that line up with adValue.
		/// </summary>
		public unsafe void vConvert([ComAliasName("DataMgrProj.DOUBLE*")] double* adValue, int iArrayLen, [ComAliasName("DataMgrProj.DOUBLE*")] double* pdVelocity)
		{
			double* ptr = adValue;
			// Byte distance between the two arrays. Adding it to ptr lands on the velocity with
			// the same index: if pdVelocity starts 80 bytes after adValue, the value at byte 24
			// (index 3) pairs with byte 104, which is pdVelocity[3].
			int velocityOffset = (int)((byte*)pdVelocity - (byte*)adValue);
			int remaining = iArrayLen;
			// A zero or negative iArrayLen leaves the array untouched.
			while (0 < remaining)
			{
				double dVelocity;
				// With no velocity array, every element is converted with velocity 0.
				if (pdVelocity == null)
				{
					dVelocity = 0.0;
				}
				else
				{
					dVelocity = *(double*)((byte*)ptr + velocityOffset);
				}
				*ptr = this.dConvert(*ptr, dVelocity);
				ptr++;
				remaining--;
			}
		}

		/// <summary>
		/// Loads m_adCoef for flumes and weirs by nType, passing nSize to the loaders that take
		/// one. Any other device or an unlisted type leaves the buffer as it was. Weirs have
		/// loaders only for types 0 to 3.
		/// </summary>
		protected void vGeneralCoefficients(ENUM_PRIMARY_DEVICE_EX nDevice, int nType, int nSize)
		{
			if (nDevice != ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_FLUME)
			{
				if (nDevice != ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_WEIR)
				{
					return;
				}
				switch (nType)
				{
				case 0:
					this.vWeirVNotchCoefficients(nSize);
					return;
				case 1:
					this.vWeirRectWithEndCoefficients();
					return;
				case 2:
					this.vWeirRectWithoutEndCoefficients();
					return;
				case 3:
					this.vWeirCipolettiCoefficients();
					return;
				default:
					return;
				}
			}
			else
			{
				switch (nType)
				{
				case 0:
					this.vFlumeParshallCoefficients(nSize);
					return;
				case 1:
					this.vFlumePalmerCoefficients(nSize);
					return;
				case 2:
					this.vFlumeLeopoldCoefficients(nSize);
					return;
				case 3:
					this.vFlumeHSCoefficients(nSize);
					return;
				case 4:
					this.vFlumeHCoefficients(nSize);
					return;
				case 5:
					this.vFlumeHLCoefficients();
					return;
				case 6:
					this.vFlumeTrapezoidalCoefficients(nSize);
					return;
				default:
					return;
				}
			}
		}

		/// <summary>
		/// Must be called with the same device, type and size last given to vGeneralCoefficients,
		/// because most branches only read m_adCoef. An unknown device or type returns 0, and flow
		/// inserts are sent to dFlowInsertLevelToFlow.
		/// </summary>
		protected unsafe double dGeneralLevelToFlow(double dLevel, ENUM_PRIMARY_DEVICE_EX nDevice, int nType, int nSize)
		{
			double result = 0.0;
			if (nDevice != ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_FLUME)
			{
				if (nDevice != ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_WEIR)
				{
					if (nDevice == ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_FLOW_INSERT)
					{
						result = this.dFlowInsertLevelToFlow(dLevel, nType, nSize);
					}
				}
				else
				{
					switch (nType)
					{
					case 0:
						result = this.dWeirVNotchLevelToFlow(dLevel);
						break;
					case 1:
					{
						// Weir type 1 evaluates dFunc9 inline, using the same non-negative clamp
						// as dWeirRectWithEndLevelToFlow.
						double dFlow = this.dFunc9(dLevel, this.m_adCoef);
						if (dFlow < 0.0)
						{
							dFlow = 0.0;
						}
						result = dFlow;
						break;
					}
					case 2:
						result = this.dWeirRectWithoutEndLevelToFlow(dLevel);
						break;
					case 3:
						result = this.dWeirCipolettiLevelToFlow(dLevel);
						break;
					case 4:
						// Weir type 4 selects its Thelmar curve by nSize.
						result = this.dWeirThelmarLevelToFlow(dLevel, nSize);
						break;
					}
				}
				return result;
			}
			switch (nType)
			{
			case 0:
				result = this.dFlumeParshallLevelToFlow(dLevel);
				return result;
			case 1:
				result = this.dFlumePalmerLevelToFlow(dLevel, nSize);
				return result;
			case 2:
				result = this.dFlumeLeopoldLevelToFlow(dLevel);
				return result;
			case 3:
				result = this.dFlumeHSLevelToFlow(dLevel);
				return result;
			case 4:
				result = this.dFlumeHLevelToFlow(dLevel, nSize);
				return result;
			case 5:
				result = this.dFlumeHLLevelToFlow(dLevel);
				return result;
			case 6:
				result = this.dFlumeTrapezoidalLevelToFlow(dLevel, nSize);
				break;
			}
			return result;
		}

		/// <summary>
		/// Gives c0·x^c1 + c2·x^c3 for user-equation devices. Any other device returns -1, which
		/// cannot be mistaken for a clamped flow, since flows are never below 0.
		/// </summary>
		protected unsafe double dUserEquationLevelToFlow(double dLevel, ENUM_PRIMARY_DEVICE_EX nDevice)
		{
			double result;
			if (nDevice != ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_USER_EQUATION)
			{
				result = -1.0;
			}
			else
			{
				result = this.dFunc9(dLevel, this.m_adCoef);
			}
			return result;
		}

		/// <summary>
		/// Loads the device's data-point table into m_activeDPSet and sets up the unit converters.
		/// m_nPrimaryDeviceType ends as 1 when the table holds flows directly, 0 when its values
		/// get scaled by velocity, or -1 when the table can't be used.
		/// </summary>
		protected unsafe void vDataPointsCoefficients(IDatabaseTransaction trans)
		{
			if (this.m_cPrimaryDevice.m_ePrimaryDevice == ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_DATA_POINTS)
			{
				// Marked unusable first, so that every early exit below leaves -1 unless a later
				// step changes it.
				this.m_cPrimaryDevice.m_nPrimaryDeviceType = -1;
				CPrimaryDevices cPrimaryDevices = new CPrimaryDevices(this.conn_);
				ushort nPoint = 0;
				this.m_cDPSet.m_nPrimaryDeviceID = this.m_cPrimaryDevice.m_nPrimaryDeviceID;
				bool bDataPointSetFlag = false;
				// Each lookup runs only if the one before it succeeded, and the set-number lookup
				// writes straight into m_cDPSet before GetDataPointsSet reads it.
				if (cPrimaryDevices.GetPrimaryDeviceDataPointSetFlag(trans, this.m_cPrimaryDevice.m_nPrimaryDeviceID, ref bDataPointSetFlag) && bDataPointSetFlag && cPrimaryDevices.GetPrimaryDeviceDataPointSetNumber(trans, this.m_cPrimaryDevice.m_nPrimaryDeviceID, ref this.m_cDPSet.m_sDataPointsSetNumber) && cPrimaryDevices.GetDataPointsSet(trans, ref this.m_cDPSet))
				{
					// Sets with fewer than three points are rejected and the type stays -1.
					if (this.m_cDPSet.m_sNumberOfDataPoints >= 3)
					{
						CLookUps cLookUps = new CLookUps(this.conn_);
						CDataUnitDataEx cDataUnitDataEx = default(CDataUnitDataEx);
						cDataUnitDataEx.m_nDataUnitID = this.m_cDPSet.m_nLevelUnitID;
						if (cLookUps.GetDataUnit(trans, cDataUnitDataEx.m_nDataUnitID, ref cDataUnitDataEx))
						{
							DataTypeID nDataTypeID = new DataTypeID(ENUM_DATA_TYPE.LEVEL);
							// Level conversion runs from the converter's current source units to
							// the table's own level units.
							if (this.m_cLevelConvert.bSetConversionType(trans, nDataTypeID, this.m_cLevelConvert.strGetSourceUnits(true), cDataUnitDataEx.m_strAbbrUnitsName, ""))
							{
								*(sbyte*)this.m_activeDPSet = (sbyte)this.m_cDPSet.m_sNumberOfDataPoints;
								// When the table gives flows, they are converted from the table's
								// flow unit to the converter's destination units, and the type
								// becomes 1 only once both lookups succeed.
								if (this.m_cDPSet.m_bIsLevelToFlow)
								{
									CDataUnitDataEx cDataUnitDataEx2 = default(CDataUnitDataEx);
									cDataUnitDataEx2.m_nDataUnitID = this.m_cDPSet.m_nDataUnitID;
									if (!cLookUps.GetDataUnit(trans, cDataUnitDataEx2.m_nDataUnitID, ref cDataUnitDataEx2))
									{
										return;
									}
									DataTypeID nDataTypeID2 = new DataTypeID(ENUM_DATA_TYPE.FLOW_RATE);
									if (!this.m_cFlowConvert.bSetConversionType(trans, nDataTypeID2, cDataUnitDataEx2.m_strAbbrUnitsName, this.m_cFlowConvert.strGetDestinationUnits(true), ""))
									{
										return;
									}
									this.m_cPrimaryDevice.m_nPrimaryDeviceType = 1;
								}
								else
								{
									// The type is set to 0 before the flow check, so if that check
									// fails the method returns with 0, not -1. The flow converter
									// maps destination units to themselves.
									this.m_cPrimaryDevice.m_nPrimaryDeviceType = 0;
									DataTypeID nDataTypeID3 = new DataTypeID(ENUM_DATA_TYPE.FLOW_RATE);
									if (!this.m_cFlowConvert.bSetConversionType(trans, nDataTypeID3, this.m_cFlowConvert.strGetDestinationUnits(true), this.m_cFlowConvert.strGetDestinationUnits(true), ""))
									{
										return;
									}
								}
								nPoint = 0;
								// Copies every level and its value into the entry slots described
								// below.
								if (0 < this.m_cDPSet.m_sNumberOfDataPoints)
								{
									do
									{
										int iPoint = checked((int)nPoint);
										// Each table entry is 16 bytes, a level then its data
										// point, starting after an 8-byte header. For point 2,
										// nEntryOffset is 32, so the level sits at byte 40 and the value
										// at byte 48. The 808-byte block holds the header plus 50
										// such entries.
										int nEntryOffset = iPoint * 16;
										*(double*)((byte*)this.m_activeDPSet + nEntryOffset + 8) = this.m_cDPSet.m_adLevel[iPoint];
										*(double*)((byte*)this.m_activeDPSet + nEntryOffset + 16) = this.m_cDPSet.m_adDataPoint[checked((int)nPoint)];
										nPoint = unchecked((ushort)(nPoint + 1));
									}
									while (unchecked((int)nPoint) < this.m_cDPSet.m_sNumberOfDataPoints);
								}
								DATAPOINTSET* activeDPSet = this.m_activeDPSet;
								// BubbleSort gets the entries from byte 8 and the stored count. If
								// the count it returns differs from the stored one, the table is
								// marked unusable.
								if (*(byte*)this.m_activeDPSet != Module1.BubbleSort((DATABANK*)((byte*)activeDPSet + 8), *(byte*)activeDPSet))
								{
									this.m_cPrimaryDevice.m_nPrimaryDeviceType = -1;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Looks the level up in the loaded table with Module1.dCalculate.
		/// </summary>
		protected unsafe double dDataPointsLevelToFlow(double dlevel, double dVelocity)
		{
			if (this.m_cPrimaryDevice.m_ePrimaryDevice != ENUM_PRIMARY_DEVICE_EX.PRIMARY_DEVICE_DATA_POINTS)
			{
				return 0.0;
			}
			// Returns 0 when the device is not a data-points device or no usable table was loaded.
			if (this.m_cPrimaryDevice.m_nPrimaryDeviceType == -1)
			{
				return 0.0;
			}
			double dTableValue = Module1.dCalculate(dlevel, this.m_activeDPSet);
			double result;
			// Type 1 returns the table value directly, with zero or negative results clamped to 0.
			if (this.m_cPrimaryDevice.m_nPrimaryDeviceType == 1)
			{
				double dFlow = dTableValue;
				if (dTableValue <= 0.0)
				{
					dFlow = 0.0;
				}
				result = dFlow;
			}
			else
			{
				// Type 0 passes the table value through m_cLevelConvert.dReverseConvert twice and
				// scales it by dVelocity, so a zero velocity gives zero flow.
				dTableValue = this.m_cLevelConvert.dReverseConvert(dTableValue, 1);
				result = this.m_cLevelConvert.dReverseConvert(dTableValue, 1) * dVelocity;
			}
			return result;
		}

		/// <summary>
		/// Returns (c0 + c1·x + c2·x²)², which is never negative and needs no clamp. With c = {1,
		/// 2, 0} and x = 0.5 the result is (1 + 1)² = 4.
		/// </summary>
		protected unsafe double dFunc1(double x, [ComAliasName("DataMgrProj.DOUBLE*")] double* adCoef)
		{
			double num = *(double*)((long)((IntPtr)adCoef) + 8L) * x + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * x * x;
			return num * num;
		}

		/// <summary>
		/// Returns c0 + c1·x² + c2·x³, clamped below at 0.
		/// </summary>
		protected unsafe double dFunc2(double x, [ComAliasName("DataMgrProj.DOUBLE*")] double* adCoef)
		{
			double num = *(double*)((long)((IntPtr)adCoef) + 8L) * x * x + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * x * x * x;
			double result;
			if (num > 0.0)
			{
				result = num;
			}
			else
			{
				result = 0.0;
			}
			return result;
		}

		/// <summary>
		/// Returns c0 + c1/x + c2·x³, clamped at 0. x = 0 returns 0 instead of dividing.
		/// </summary>
		protected unsafe double dFunc3(double x, [ComAliasName("DataMgrProj.DOUBLE*")] double* adCoef)
		{
			double result;
			if (x == 0.0)
			{
				result = 0.0;
			}
			else
			{
				double num = *(double*)((long)((IntPtr)adCoef) + 16L) * x * x * x + (*(double*)((long)((IntPtr)adCoef) + 8L) / x + *adCoef);
				if (num > 0.0)
				{
					result = num;
				}
				else
				{
					result = 0.0;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns c0 + c1·x + c2/x², clamped at 0. x = 0 returns 0.
		/// </summary>
		protected unsafe double dFunc4(double x, [ComAliasName("DataMgrProj.DOUBLE*")] double* adCoef)
		{
			double result;
			if (x == 0.0)
			{
				result = 0.0;
			}
			else
			{
				double num = *(double*)((long)((IntPtr)adCoef) + 16L) / (x * x) + (*(double*)((long)((IntPtr)adCoef) + 8L) * x + *adCoef);
				if (num > 0.0)
				{
					result = num;
				}
				else
				{
					result = 0.0;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns c0 + c1·x + c2/x, clamped at 0. x = 0 returns 0.
		/// </summary>
		protected unsafe double dFunc5(double x, [ComAliasName("DataMgrProj.DOUBLE*")] double* adCoef)
		{
			double result;
			if (x == 0.0)
			{
				result = 0.0;
			}
			else
			{
				double num = *(double*)((long)((IntPtr)adCoef) + 8L) * x + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) / x;
				if (num > 0.0)
				{
					result = num;
				}
				else
				{
					result = 0.0;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns c0 + c1/x + c2·x², clamped at 0. x = 0 returns 0.
		/// </summary>
		protected unsafe double dFunc6(double x, [ComAliasName("DataMgrProj.DOUBLE*")] double* adCoef)
		{
			double result;
			if (x == 0.0)
			{
				result = 0.0;
			}
			else
			{
				double num = *(double*)((long)((IntPtr)adCoef) + 8L) / x + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * x * x;
				if (num > 0.0)
				{
					result = num;
				}
				else
				{
					result = 0.0;
				}
			}
			return result;
		}

		/// <summary>
		/// Cubic c0 + c1·x + c2·x² + c3·x³, clamped at 0. With c = {0, 1, 0, 1} and x = 2 the
		/// result is 2 + 8 = 10.
		/// </summary>
		protected unsafe double dFunc7(double x, [ComAliasName("DataMgrProj.DOUBLE*")] double* adCoef)
		{
			double num = *(double*)((long)((IntPtr)adCoef) + 8L) * x + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * x * x + *(double*)((long)((IntPtr)adCoef) + 24L) * x * x * x;
			double result;
			if (num > 0.0)
			{
				result = num;
			}
			else
			{
				result = 0.0;
			}
			return result;
		}

		/// <summary>
		/// Power law c0·x^c1 using Module1.dPow, clamped at 0.
		/// </summary>
		protected unsafe double dFunc8(double x, [ComAliasName("DataMgrProj.DOUBLE*")] double* adCoef)
		{
			double num = Module1.dPow(x, *(double*)((long)((IntPtr)adCoef) + 8L)) * *adCoef;
			double result;
			if (num > 0.0)
			{
				result = num;
			}
			else
			{
				result = 0.0;
			}
			return result;
		}

		/// <summary>
		/// Sum of two power terms, c0·x^c1 + c2·x^c3, clamped at 0. With c = {2, 1.5, 0, 0} and x =
		/// 4 the first term is 2·8 = 16 and the second is 0, so 16.
		/// </summary>
		protected unsafe double dFunc9(double x, [ComAliasName("DataMgrProj.DOUBLE*")] double* adCoef)
		{
			double num = Module1.dPow(x, *(double*)((long)((IntPtr)adCoef) + 24L)) * *(double*)((long)((IntPtr)adCoef) + 16L);
			double num2 = Module1.dPow(x, *(double*)((long)((IntPtr)adCoef) + 8L)) * *adCoef + num;
			double result;
			if (num2 > 0.0)
			{
				result = num2;
			}
			else
			{
				result = 0.0;
			}
			return result;
		}

		/// <summary>
		/// Power law c0·L^c1 on m_adCoef, the same form as dFunc8. A checked block affects only
		/// integer arithmetic, so it changes nothing for these doubles.
		/// </summary>
		protected unsafe double dFlumeParshallLevelToFlow(double dLevel)
		{
			double num;
			checked
			{
				double num2 = Module1.dPow(dLevel, *(double*)((long)((IntPtr)this.m_adCoef) + 8L)) * *this.m_adCoef;
				if (num2 > 0.0)
				{
					num = num2;
				}
				else
				{
					num = 0.0;
				}
			}
			return num;
		}

		/// <summary>
		/// Size 11 uses the cubic in c0 to c3. Every other size uses c0 + c1/L + c2·L², where L = 0
		/// returns 0.
		/// </summary>
		protected unsafe double dFlumePalmerLevelToFlow(double dLevel, int pbSize)
		{
			double result;
			if (pbSize == 11)
			{
				double* adCoef = this.m_adCoef;
				checked
				{
					double num = *(double*)((long)((IntPtr)adCoef) + 8L) * dLevel + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * dLevel * dLevel + *(double*)((long)((IntPtr)adCoef) + 24L) * dLevel * dLevel * dLevel;
					if (num > 0.0)
					{
						result = num;
					}
					else
					{
						result = 0.0;
					}
				}
			}
			else
			{
				double* adCoef = this.m_adCoef;
				if (dLevel == 0.0)
				{
					result = 0.0;
				}
				else
				{
					checked
					{
						double num2 = *(double*)((long)((IntPtr)adCoef) + 8L) / dLevel + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * dLevel * dLevel;
						if (num2 > 0.0)
						{
							result = num2;
						}
						else
						{
							result = 0.0;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Size 0 uses c0 + c1·L² + c2·L³. Other sizes use the full cubic. Both are clamped at 0.
		/// </summary>
		protected unsafe double dFlumeHLevelToFlow(double dLevel, int hSize)
		{
			double result;
			if (hSize == 0)
			{
				double* adCoef = this.m_adCoef;
				checked
				{
					double num = *(double*)((long)((IntPtr)adCoef) + 8L) * dLevel * dLevel + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * dLevel * dLevel * dLevel;
					if (num > 0.0)
					{
						result = num;
					}
					else
					{
						result = 0.0;
					}
				}
			}
			else
			{
				double* adCoef = this.m_adCoef;
				checked
				{
					double num2 = *(double*)((long)((IntPtr)adCoef) + 8L) * dLevel + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * dLevel * dLevel + *(double*)((long)((IntPtr)adCoef) + 24L) * dLevel * dLevel * dLevel;
					if (num2 > 0.0)
					{
						result = num2;
					}
					else
					{
						result = 0.0;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Power law c0·L^c1, clamped at 0.
		/// </summary>
		protected unsafe double dFlumeLeopoldLevelToFlow(double dLevel)
		{
			double num;
			checked
			{
				double num2 = Module1.dPow(dLevel, *(double*)((long)((IntPtr)this.m_adCoef) + 8L)) * *this.m_adCoef;
				if (num2 > 0.0)
				{
					num = num2;
				}
				else
				{
					num = 0.0;
				}
			}
			return num;
		}

		/// <summary>
		/// Size 1 returns 0 below a fixed minimum level and otherwise uses the cubic. Size 3 uses
		/// the power law c0·L^c1. All other sizes use c0 + c1·L² + c2·L³.
		/// </summary>
		protected unsafe double dFlumeTrapezoidalLevelToFlow(double dLevel, int trSize)
		{
			double result;
			switch (trSize)
			{
			case 1:
			{
				if (dLevel < 0.033991325)
				{
					result = 0.0;
				}
				else
				{
					double* adCoef = this.m_adCoef;
					checked
					{
						double num = *(double*)((long)((IntPtr)adCoef) + 8L) * dLevel + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * dLevel * dLevel + *(double*)((long)((IntPtr)adCoef) + 24L) * dLevel * dLevel * dLevel;
						if (num > 0.0)
						{
							result = num;
						}
						else
						{
							result = 0.0;
						}
					}
				}
				break;
			}
			default:
			{
				double* adCoef = this.m_adCoef;
				checked
				{
					double num2 = *(double*)((long)((IntPtr)adCoef) + 8L) * dLevel * dLevel + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * dLevel * dLevel * dLevel;
					if (num2 > 0.0)
					{
						result = num2;
					}
					else
					{
						result = 0.0;
					}
				}
				break;
			}
			case 3:
			{
				double* adCoef = this.m_adCoef;
				checked
				{
					double num3 = Module1.dPow(dLevel, *(double*)((long)((IntPtr)adCoef) + 8L)) * *adCoef;
					if (num3 > 0.0)
					{
						result = num3;
					}
					else
					{
						result = 0.0;
					}
				}
				break;
			}
			}
			return result;
		}

		/// <summary>
		/// Returns (c0 + c1·L + c2·L²)², which is never negative.
		/// </summary>
		protected unsafe double dFlumeHSLevelToFlow(double dLevel)
		{
			double* adCoef = this.m_adCoef;
			double num = *(double*)((long)((IntPtr)adCoef) + 8L) * dLevel + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * dLevel * dLevel;
			return num * num;
		}

		/// <summary>
		/// Same squared quadratic as dFlumeHSLevelToFlow.
		/// </summary>
		protected unsafe double dFlumeHLLevelToFlow(double dLevel)
		{
			double* adCoef = this.m_adCoef;
			double num = *(double*)((long)((IntPtr)adCoef) + 8L) * dLevel + *adCoef + *(double*)((long)((IntPtr)adCoef) + 16L) * dLevel * dLevel;
			return num * num;
		}

		/// <summary>
		/// Computes flow from head dLevel and the geometry arguments. Type 0 solves for a
		/// coefficient iteratively, types 1 and 2 use closed forms, and any other type returns 0.
		/// </summary>
		protected double dBritishRectangularLevelToFlow(int type, double dLevel, double B, double b, double L, double p)
		{
			if (type == 0)
			{
				// Correction factor (1 − 0.003·L/h)^1.5 · (1 − 0.006·L/b), with h the head.
				double num = checked(Math.Pow(1.0 - L * 0.003 / dLevel, 1.5) * (1.0 - L * 0.006 / b));
				double num2 = 1.0;
				double num3 = 1.2;
				double num4;
				checked
				{
					num4 = b / B;
				}
				double num5 = dLevel / (dLevel + p);
				// k = (4/27)·(b/B)²·(h/(h+p))², the constant in f(C) = k·C² − C^(2/3) + 1.
				double num6 = num4 * 0.14814814814814814 * num4 * num5 * num5;
				double num7;
				double num10;
				double num11;
				do
				{
					num7 = num6 * num2 * num2 - Math.Pow(num2, 0.66666666666666663) + 1.0;
					double num12 = num6 * num3 * num3 - Math.Pow(num3, 0.66666666666666663) + 1.0;
					double num8;
					if (num7 < num12)
					{
						num8 = num7;
					}
					else
					{
						num8 = num12;
					}
					double num9;
					if (num7 > num12)
					{
						num9 = num7;
					}
					else
					{
						num9 = num12;
					}
					// Bisection between C = 1.0 and 1.2: a negative f at the midpoint moves the
					// upper bound down, otherwise the lower bound moves up, until |f| < 0.0001.
					num10 = (num3 + num2) * 0.5;
					num11 = num6 * num10 * num10 - Math.Pow(num10, 0.66666666666666663) + 1.0;
					if (num11 < 0.0)
					{
						num3 = num10;
					}
					else
					{
						num2 = num10;
					}
				}
				while (Math.Abs(num11) >= 0.0001);
				checked
				{
					// Flow is h^1.5 times the solved coefficient, the fixed constant, the
					// correction factor and b.
					return Math.Pow(dLevel, 1.5) * (num10 * 1.704603788 * num * b);
				}
			}
			if (type == 1)
			{
				checked
				{
					// Closed form 1.8041666667·b·h^1.5. For b = 2 and h = 1 this is 3.6083333334.
					return Math.Pow(dLevel, 1.5) * (b * 1.8041666667);
				}
			}
			if (type == 2)
			{
				checked
				{
					// Adds a 0.091111111·h^2.5 term to a second form of the type 1 formula.
					return Math.Pow(dLevel, 1.5) * (b * 1.7438888889) + Math.Pow(dLevel, 2.5) * 0.091111111;
				}
			}
			return 0.0;
		}

		/// <summary>
		/// Power law c0·L^c1, clamped at 0.
		/// </summary>
		protected unsafe double dWeirVNotchLevelToFlow(double dLevel)
		{
			double num;
			checked
			{
				double num2 = Module1.dPow(dLevel, *(double*)((long)((IntPtr)this.m_adCoef) + 8L)) * *this.m_adCoef;
				if (num2 > 0.0)
				{
					num = num2;
				}
				else
				{
					num = 0.0;
				}
			}
			return num;
		}

		/// <summary>
		/// dFunc9 on m_adCoef. dFunc9 already returns at least 0, so the check here never changes
		/// the value.
		/// </summary>
		protected unsafe double dWeirRectWithEndLevelToFlow(double dLevel)
		{
			double num = this.dFunc9(dLevel, this.m_adCoef);
			double result;
			if (num < 0.0)
			{
				result = 0.0;
			}
			else
			{
				result = num;
			}
			return result;
		}

		/// <summary>
		/// Power law c0·L^c1, clamped at 0.
		/// </summary>
		protected unsafe double dWeirRectWithoutEndLevelToFlow(double dLevel)
		{
			double num;
			checked
			{
				double num2 = Module1.dPow(dLevel, *(double*)((long)((IntPtr)this.m_adCoef) + 8L)) * *this.m_adCoef;
				if (num2 > 0.0)
				{
					num = num2;
				}
				else
				{
					num = 0.0;
				}
			}
			return num;
		}

		/// <summary>
		/// Power law c0·L^c1, clamped at 0.
		/// </summary>
		protected unsafe double dWeirCipolettiLevelToFlow(double dLevel)
		{
			double num;
			checked
			{
				double num2 = Module1.dPow(dLevel, *(double*)((long)((IntPtr)this.m_adCoef) + 8L)) * *this.m_adCoef;
				if (num2 > 0.0)
				{
					num = num2;
				}
				else
				{
					num = 0.0;
				}
			}
			return num;
		}

		/// <summary>
		/// Picks the Thelmar curve by size index 0 to 4. Any other index returns 0.
		/// </summary>
		protected double dWeirThelmarLevelToFlow(double dLevel, int thSize)
		{
			double result = 0.0;
			switch (thSize)
			{
			case 0:
				result = this.dThelmar_SixInch(dLevel);
				break;
			case 1:
				result = this.dThelmar_EightInch(dLevel);
				break;
			case 2:
				result = this.dThelmar_TenInch(dLevel);
				break;
			case 3:
				result = this.dThelmar_TwelveInch(dLevel);
				break;
			case 4:
				result = this.dThelmar_FifteenInch(dLevel);
				break;
			}
			return result;
		}

		/// <summary>
		/// Unclamped cubic A0 + A1·x + A2·x² + A3·x³. With A = (1, 2, 0, 0) and x = 3 it gives 7.
		/// </summary>
		protected double dThelmar_PolyFunc(double A0, double A1, double A2, double A3, double x)
		{
			checked
			{
				return A1 * x + A0 + A2 * x * x + A3 * x * x * x;
			}
		}

		/// <summary>
		/// The unmanaged buffers are released only when disposing is true.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.vFreeBuffers();
			}
		}

		/// <summary>
		/// Frees the buffers through Dispose(true), then removes this object from finalization.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
