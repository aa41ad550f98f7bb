using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Utility;
namespace LorsaNor
{
	/// <summary>
	/// Lookup and creation helpers for generic quantities, data units, Elnono quantities and data
	/// types. Failures are reported through the bool or the success flag returned, and a code is
	/// kept in m_eError.
	/// </summary>
	public class CLookUps : DataAccessBase
	{
		// Error Info
        private ENUM_ERR_EX m_eError;

        public CLookUps(IDatabaseConnection conn): base(conn) { }

		/// <summary>
		/// Returns the last error code recorded by any method on this instance. Successful calls
		/// never reset it, so the value can be from an earlier call.
		/// </summary>
		public ENUM_ERR_EX GetError()
		{
			return m_eError;
		}

		#region Data Conversion functions

		/// <summary>
		/// Finds the Elnono quantity of the data type labelled strPortName, plus the multiplier
		/// and offset of the source and destination units. Both units must belong to that
		/// quantity's generic quantity, so both factor pairs refer to the same standard unit. The
		/// ref outputs are written only when a row is found, and they are left untouched otherwise.
		/// </summary>
		public bool GetDataConversion(IDatabaseTransaction trans, string strPortName, string strSrcUnits, string strDstUnits, ref ElnonoQuantityID nElnonoQuantityID, ref double dSrcConversionMultiplier,
			ref double dSrcConversionOffset, ref double dDstConversionMultiplier, ref double dDstConversionOffset)
		{
			bool bRet = false;

			try
			{
                string portNameParam = conn.FormatParameter("portNameParam");
                string srcUnitsParam = conn.FormatParameter("srcUnitsParam");
                string destUnitsParam = conn.FormatParameter("destUnitsParam");

                // Implicit joins across four tables. tblDataUnits is joined twice under the
                // aliases DUSrc and DUDst, one for each unit. Only the first matching row is read.
                ISQLCommand comm = conn.CreateSQLCommand("SELECT DT.ElnonoQuantityID, " +
                    "DUSrc.dStdUnitMultiplier AS DUSrcStdUnitMulitplier, " +
                    "DUSrc.dStdUnitOffset AS DUSrcStdUnitOffset, " +
                    "DUDst.dStdUnitMultiplier AS DUDstStdUnitMulitplier, " +
                    "DUDst.dStdUnitOffset AS DUDstStdUnitOffset " +
                    "FROM " +
                    "DataTypes DT, tblElnonoQuantities IQ, tblDataUnits DUSrc, tblDataUnits DUDSt " +
                    "WHERE " +
                    "DT.DataLabel     = " + portNameParam + " and " +
                    "DT.ElnonoQuantityID    = IQ.uilElnonoQuantityID and " +
                    "IQ.uilGenericQuantityID = DUSrc.uilGenericQuantityID and " +
                    "IQ.uilGenericQuantityID = DUDst.uilGenericQuantityID and " +
                    "DUSrc.sAbbrUnitsName    = " + srcUnitsParam + " and " +
                    "DUDst.sAbbrUnitsName    = " + destUnitsParam);
                // The label and unit names are bound as parameters, not concatenated into the SQL.
                // This lets them safely contain quotes and the degree sign.
                comm.AddString(portNameParam, strPortName);
                comm.AddString(srcUnitsParam, strSrcUnits);
                comm.AddString(destUnitsParam, strDstUnits);

				using (IDataReader reader = comm.ExecuteReader(trans))
				{
					if (reader.Read())
					{
						nElnonoQuantityID = new ElnonoQuantityID(Convert.ToInt64(reader["ElnonoQuantityID"]));
						dSrcConversionMultiplier = Convert.ToDouble(reader["DUSrcStdUnitMulitplier"]);
						dSrcConversionOffset = Convert.ToDouble(reader["DUSrcStdUnitOffset"]);
						dDstConversionMultiplier = Convert.ToDouble(reader["DUDstStdUnitMulitplier"]);
						dDstConversionOffset = Convert.ToDouble(reader["DUDstStdUnitOffset"]);
						bRet = true;
					}
					else
					{
						// A missing row is logged but leaves m_eError unchanged. Only an exception
						// sets ERR_DM_DATABASE_FIND_FAILED.
						Logger.LogError("ERR_DM_DATABASE_FIND_FAILED");
					}
				}
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}

			return bRet;
		}
		#endregion
		#region DataType functions

		/// <summary>
		/// takes a enum_port_type get a generic type from it
		/// </summary>
		/// <param name="ePortType"></param>
		/// <param name="nGenericQuantityID"></param>
		/// <returns></returns>
		public bool GetGenericQuantityFromPortType(ENUM_PORT_TYPE ePortType, ref GenericQuantityID nGenericQuantityID)
		{
			// Defaults to success. Each port type that has no generic quantity clears the flag
			// below, and the ID then stays 0.
			bool bRet = true;
			nGenericQuantityID = new GenericQuantityID(0L);

			switch(ePortType)
			{
				// LEVEL, EVENT and RAINFALL fall through to failure in the same way as an unlisted
				// port type.
				case ENUM_PORT_TYPE.LEVEL:
                    bRet = false;
					break;
				case ENUM_PORT_TYPE.EVENT:
                    bRet = false;
					break;
				case ENUM_PORT_TYPE.FLOW:
					nGenericQuantityID = new GenericQuantityID(2);		// "FLOW"
					break;
				case ENUM_PORT_TYPE.VELOCITY:
					nGenericQuantityID = new GenericQuantityID(4);	// "VELOCITY"
					break;
				case ENUM_PORT_TYPE.TEMP:
					nGenericQuantityID = new GenericQuantityID(7);
					break;
				case ENUM_PORT_TYPE.DO:
					nGenericQuantityID = new GenericQuantityID(6);
					break;
				case ENUM_PORT_TYPE.PH:
					nGenericQuantityID = new GenericQuantityID(8);
					break;
				case ENUM_PORT_TYPE.CONDUCTIVITY:
					nGenericQuantityID = new GenericQuantityID(5);
					break;
				case ENUM_PORT_TYPE.VOLUME:
					nGenericQuantityID = new GenericQuantityID(3);
					break;
                case ENUM_PORT_TYPE.PERCENT:
                    nGenericQuantityID = new GenericQuantityID(11);
                    break;
                // GENERIC shares ID 2 with FLOW, so both map to the same generic quantity.
                case ENUM_PORT_TYPE.GENERIC:
                    nGenericQuantityID = new GenericQuantityID(2);
                    break;
                case ENUM_PORT_TYPE.RAINFALL:
                    bRet = false;
                    break;
				default:
					bRet = false;
					break;
			}
			return bRet;
		}

		/// <summary>
		/// specialized method for FAD data acq -
		/// based on a port type, find a DataType (stored as a collection)
		/// with a Elnono Quantity where one of its generic quantities has the 
		/// specified port type
		/// takes a port type
		/// returns DataTypeDef collection 
		/// </summary>
		public bool FindDataTypeLikePortType(IDatabaseTransaction trans, ENUM_PORT_TYPE ePortType, ref DataTypeDef cDataType)
		{
			// Finds a data type whose Elnono quantity uses the generic quantity mapped from
			// ePortType. Only the first row is taken, and rows with ID 0 or below are excluded.
			bool bRet = false;
			try		// Catch any .Net errors
			{
				GenericQuantityID nGenericQuantityID = new GenericQuantityID(0L);	// first see if we can get one from the port type
				// An unmapped port type returns early. It does not reach the "Cannot find type"
				// log at the end.
				if (! GetGenericQuantityFromPortType(ePortType, ref nGenericQuantityID) )
				{
					Logger.LogError("FindDataTypeLikePortType: Cannot GetGenericQuantityFromPortType() for " + ePortType.ToString());
					return false;
				}

				// The ID is concatenated rather than bound, because it comes from the fixed switch
				// above and never from caller text.
				using (IDataReader reader = conn.CreateSQLCommand("SELECT DT.* FROM DataTypes DT, tblGenericQuantities GQ, tblElnonoQuantities IQ " +
					"WHERE GQ.uilGenericQuantityID = " + nGenericQuantityID.ToString() + " " +
					"and GQ.uilGenericQuantityID = IQ.uilGenericQuantityID " +
					"and IQ.uilElnonoQuantityID = DT.ElnonoQuantityID and DT.ID > 0")
					.ExecuteReader(trans))
				{
					// The loop always breaks after the first row, so it behaves like an if. The
					// row order is whatever the database returns.
					while(reader.Read())
					{
						cDataType.id = new DataTypeID(Convert.ToInt64(reader["ID"]));
						cDataType.elnonoQuantityID_ = new ElnonoQuantityID(Convert.ToInt64(reader["ElnonoQuantityID"]));
						cDataType.dataLabel = Convert.ToString(reader["DataLabel"]).Trim();
						cDataType.unitsLabel = Convert.ToString(reader["UnitsLabel"]).Trim();
						cDataType.type_ = (DataTypeType)(Convert.ToInt16(reader["Type"])); // Enum type
						bRet = true;
						break;
					}
				}
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}

			// This runs for both a row that was not found and a caught exception, so either case
			// gets the same extra log line.
			if (!bRet)
			{
				Logger.LogError("FindDataTypeLikePortType: Cannot find type for " + ePortType.ToString());
			}
			return bRet;
		}

		/// <summary>
		/// takes a datatype def (Well, the label is all that is needed) initializes and returns it
		/// if it finds it,  returns false if it cannot find it
		/// gets filled in by labeldef
		/// </summary>
		/// <param name="cDataType"></param>
		/// <returns></returns>
		public bool FindDataTypeLikeLabel(IDatabaseTransaction trans, ref DataTypeDef cDataType)
		{
			try
			{
				cDataType = conn.Cache.GetDataTypesByDataLabel(trans, cDataType.dataLabel)[0];
				return true;
			}
			catch (Exception )
			{
				Logger.LogError("FindDataTypeLikeLabel: Cannot find type for " + cDataType.dataLabel);
				return false;
			}
		}

		/// <summary>
		/// takes a datatypedef where an existing field must be populated and
		/// initializes the rest  returns false if it cannot find a match
		/// gets filled in by id
		/// </summary>
		public bool FindDataType(IDatabaseTransaction trans, ref DataTypeDef cDataType, bool bUseDataTypeID)
		{
			DataType cDataTypeLayer = new DataType(conn);
			try		// Catch any .Net errors
			{
                // Stays empty on the ID path, which keeps the units comparison below from
                // matching.
                string strUnitsLabel = "";
                DataTypeDef cTDataType = new DataTypeDef();

				if (bUseDataTypeID)
				{
					try
					{
						cTDataType = conn.Cache.GetDataTypeByDataTypeID(trans, cDataType.id);
					}
					catch (Exception )
					{
						Logger.LogError("FindDataType: Cannot read DataTypeDef for id " + cDataType.id.ToString());
						return false;
					}
				}
				else
				{
					try
					{
						cTDataType = conn.Cache.GetDataTypesByDataLabel(trans, cDataType.dataLabel)[0];
					}
					catch (Exception )
					{
						Logger.LogError("FindDataType: Cannot read DataTypeDef for label "  + cDataType.dataLabel);
						return false;
					}
					// The caller's unitsLabel must be captured before cDataType is overwritten, or
					// the comparison below would compare the cached value with itself.
					strUnitsLabel = cDataType.unitsLabel;
				}

                // The caller's object is replaced with the cached definition even if the method
                // later returns false.
                cDataType = cTDataType;

                if (bUseDataTypeID)
                {
                    return true;
                }

				// An empty requested unitsLabel never matches here and always goes on to the
				// units-list check.
				if ((strUnitsLabel != "") && (cDataType.unitsLabel == strUnitsLabel))
				{
					return true;
				}

				// if we get here, then maybe we Searched for a .sci file with english units, but the type info
				// was retrieved with metric units - we need to verify that 
				// we can get the elnono id for these units

				// need the iscocontainer
				CElnonoQuanDataEx cElnonoQuanData = new CElnonoQuanDataEx();
				cElnonoQuanData.m_nElnonoQuantityID = cDataType.elnonoQuantityID_;
				if (! GetElnonoQuantityOnID(trans, ref cElnonoQuanData) )
				{
					Logger.LogError("FindDataType: Cannot GetElnonoQuantityOnID for " + cElnonoQuanData.m_nElnonoQuantityID);
					return false;
				}
				string [] unitsArray = cDataTypeLayer.GetUnitsForGenericQuantity(trans, cElnonoQuanData.m_nGenericQuantityID);
				// The comparison is ordinal and case-sensitive on the array entries. Any
				// difference in case or spacing fails the check.
				if (Array.IndexOf(unitsArray, strUnitsLabel) < 0)
				{
					string msgStringOut = "FindDataType: Cannot get index of units for " + strUnitsLabel + " in [";
					foreach (string str in unitsArray)
						msgStringOut += (str + " ");
					msgStringOut += "]";
					Logger.LogError(msgStringOut);
					return false;
				}

				return true;
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				return false;
			}
		}

		/// <summary>
		/// helper function for datatype creation.
		/// </summary>
		/// <returns></returns>
		public bool CreateDataTypeHelper(IDatabaseTransaction trans, ref DataTypeDef cDataType, string elnonoQuantityLabel)
		{
			try
			{
				// if it already exists, get the rest of it
				if (FindDataType(trans, ref cDataType, true))
				{
					return true;
				}

				// otherwise we need to create it - there are four layers to this - 
				// GenericQuantity, CDataUnitData, ElnonoQuantity, DataType

				// Create the generic quantity by the label in the datatype
				// if the genericQuantity already exists, you get its id back
				CGenericQuanDataEx cGenericQuan = new CGenericQuanDataEx();
				// The generic quantity is keyed by the data label. CreateGenericQuantity reuses an
				// existing row with that description.
				cGenericQuan.m_strDescription = cDataType.dataLabel;

				if (! CreateGenericQuantity(trans, ref cGenericQuan))
				{
					return false;
				}

				// now create the units label - use the units label as description too for now.
				CDataUnitDataEx cDataUnitData = new CDataUnitDataEx();
				cDataUnitData.m_nGenericQuantityID = cGenericQuan.m_nGenericQuantityID;
				// The new unit is marked standard, with multiplier 1 and offset 0. It is the
				// identity conversion to its own standard.
				cDataUnitData.m_bStandard = true;  // want all these to be 
				                                   // standard
				cDataUnitData.m_strUnitsName = cDataType.unitsLabel;
				cDataUnitData.m_strAbbrUnitsName = cDataType.unitsLabel;
				cDataUnitData.m_dStdUnitMultiplier = 1;	// initialize these to reasonable definition
				cDataUnitData.m_dStdUnitOffset = 0;		// initialize it to these values too
		
				if (! CreateDataUnit(trans, ref cDataUnitData))
				{
					return false;
				}

				// now create the elnono quantity - It has to point to the generic quantity - and now it has an ID - pass it in
				CElnonoQuanDataEx cElnonoQuanData = new CElnonoQuanDataEx();
				cElnonoQuanData.m_nGenericQuantityID = cDataUnitData.m_nGenericQuantityID;	// using the same generic quantity
				cElnonoQuanData.m_strDescription = elnonoQuantityLabel;
				cElnonoQuanData.m_strAbbrDescription = elnonoQuantityLabel;
				// The abbreviation is capped at 20 characters. For example, a 25-character label
				// keeps only its first 20. A null label passes through unchanged.
				if (elnonoQuantityLabel != null && elnonoQuantityLabel.Length > 20)
				{
					cElnonoQuanData.m_strAbbrDescription = elnonoQuantityLabel.Substring(0, 20);
				}

				if (! CreateElnonoQuantity(trans, ref cElnonoQuanData))
				{
					return false;
				}

				// And finally create the DataType - and now because we have an ID, we can pass it in.
				DataType cDataTypeLayer = new DataType(conn);
				cDataType.elnonoQuantityID_ = cElnonoQuanData.m_nElnonoQuantityID;
				// The Elnono quantity ID must be set before Create, because the data type row
				// refers to it.
				cDataTypeLayer.Create(trans, ref cDataType);

				return true;
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_DATA_TYPE;
				return false;
			}
		}

		/// <summary>
		/// takes a datatype object where id is not set - will return FALSE if there is a problem
		/// </summary>
		public bool CreateDataType(IDatabaseTransaction trans, ref DataTypeDef cDataType)
		{
			// Uses the data label as the Elnono quantity description.
			return CreateDataTypeHelper(trans, ref cDataType, cDataType.dataLabel);
		}

		/// <summary>
		/// Takes a dataTypeDef with datalabel and unitslabel set and a preset elnono quantity ID
		/// 
		/// Gets the type - or if it doesnt exist creates it like all the others, except the ElnonoQuanID given
		/// </summary>
		/// <param name="cDataType"></param>
		/// <param name="nElnonoQuantityID"></param>
		/// <returns></returns>
		public bool CreateDataTypeOnElnonoID(IDatabaseTransaction trans, ref DataTypeDef cDataType, ElnonoQuantityID nElnonoQuantityID)
		{
			bool bReturn = true;

			try		// Catch any .Net errors
			{
				// if it already exists, get the rest of it
				if ( FindDataType(trans, ref cDataType, true))
				{
					return true;
				}

				// otherwise we need to create it - there are four layers to this - 
				// GenericQuantity, CDataUnitData, ElnonoQuantity, DataType

				// Create the generic quantity by the label in the datatype -//doesnt matter really, but used the datatype label
				// if the genericQuantity already exists, you get its id back
				CGenericQuanDataEx cGenericQuanData = new CGenericQuanDataEx();
				cGenericQuanData.m_strDescription = cDataType.dataLabel;
				if (! CreateGenericQuantity(trans, ref cGenericQuanData))
				{
					return false;
				}

				// now create the units label - use the units label as description too for now.
				CDataUnitDataEx cDataUnitData = new CDataUnitDataEx();
				cDataUnitData.m_nGenericQuantityID = cGenericQuanData.m_nGenericQuantityID;
				cDataUnitData.m_bStandard = true;		// want all these to be standard
				cDataUnitData.m_strUnitsName = cDataType.unitsLabel;
				cDataUnitData.m_strAbbrUnitsName = cDataType.unitsLabel;
				cDataUnitData.m_dStdUnitMultiplier = 1;	// initialize these to reasonable definition
				cDataUnitData.m_dStdUnitOffset = 0;		// initialize it to these values too
		
				if (! CreateDataUnit(trans, ref cDataUnitData))
				{
					return false;
				}

				// And finally create the DataType - and now because we have an ID, we can pass it in.
				DataType cDataTypeLayer = new DataType(conn);
				// The ID is not checked against tblElnonoQuantities here.
				cDataType.elnonoQuantityID_ = nElnonoQuantityID;
				cDataTypeLayer.Create(trans, ref cDataType);

				return true;
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_DATA_TYPE;
				bReturn = false;
			}

			return bReturn;
		}

		/// <summary>
		/// takes a datatype def where everything is expected to be setup -
		/// but the elnono Quantity label may not be available -fwiw, this is the name of the data on the unit.
		/// so given that, it creates a datatype unless it already exists.
		/// </summary>
		public bool CreateDataTypeOnElnonoLabel(IDatabaseTransaction trans, ref DataTypeDef cDataType, string strElnonoQuantity)
		{
			return CreateDataTypeHelper(trans, ref cDataType, strElnonoQuantity);
		}

		#endregion
		#region DataUnit functions
		
		/// <summary>
		/// given a cDataUnitDataEx with nGenericQuantityID and strAbbrUnitsName
		/// filled in, populates the rest
		/// returns false if nothing found
		/// </summary>
		public bool CreateDataUnit(IDatabaseTransaction trans, ref CDataUnitDataEx cDataUnitData)
		{
			bool bReturn = false;

			try		// Catch any .Net errors
			{
				// see if it already exists - (If it does this will populate it for returning back to caller)
                if (FindDataUnit(trans, cDataUnitData.m_nGenericQuantityID, cDataUnitData.m_strAbbrUnitsName, ref cDataUnitData))
                {
                    return true;
                }

				// Now Create one with the UnitID
				conn.Cache.Invalidate_tblDataUnits();

				// The numeric columns are inserted first to obtain the identity. The string
				// columns follow in a parameterised UPDATE keyed by the new ID. %...% and %% are
				// placeholders handled by CreateIdentityCommand.
				IIdentityCommand cmd = conn.CreateIdentityCommand("INSERT INTO tblDataUnits " +
												"(%uilDataUnitID%, uilGenericQuantityID, bStandard, dStdUnitMultiplier, dStdUnitOffset) " +
												"VALUES (%%, " + cDataUnitData.m_nGenericQuantityID + ", " + conn.FormatBoolean(cDataUnitData.m_bStandard) +
												", " + conn.FormatDouble(cDataUnitData.m_dStdUnitMultiplier) + ", " + conn.FormatDouble(cDataUnitData.m_dStdUnitOffset) + ")");
				cDataUnitData.m_nDataUnitID = new DataUnitID(Convert.ToInt64(cmd.Execute(trans)));

				// Return false if no match
				if (cDataUnitData.m_nDataUnitID <= 0)
				{
					m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_DATA_UNIT;

					Logger.LogError("ERR_DM_QUERY_FAILED");
				}
				else
				{
					string unitsParam = conn.FormatParameter("unitsParam");
					string abbrUnitsParam = conn.FormatParameter("abbrUnitsParam");

					// If ok set other values
					conn.CreateSQLCommand("UPDATE tblDataUnits SET sUnitsName=" + unitsParam
                                    + ", sAbbrUnitsName=" + abbrUnitsParam
                                    + " WHERE uilDataUnitID=" + cDataUnitData.m_nDataUnitID)
						.AddString(unitsParam, cDataUnitData.m_strUnitsName)
						.AddString(abbrUnitsParam, cDataUnitData.m_strAbbrUnitsName)
						.ExecuteNonQuery(trans);
					bReturn = true;
				}
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_DATA_UNIT;
			}

			return bReturn;
		}

		/// <summary>
		/// finds a dataunit
		/// needs generic quantity and abbreviated units names
		/// returns the dataUnitId, units, standard, multiplier and offset
		/// returns false if nothing found
		/// </summary>
		public bool FindDataUnit(IDatabaseTransaction trans, GenericQuantityID genericQuantityID, string strUnitsName, ref CDataUnitDataEx cDataUnit)
		{
			bool bRet = false;

			try		// Catch any .Net errors
			{
                // Synonyms are looked up with the name as passed in, before the single-character
                // replacements below change it.
                List<string> unitSynonyms = conn.Cache.GetUnitSynonyms(trans, strUnitsName);
                // A lone 0x7648 character is rewritten to the degree sign followed by "C", and
                // 0x764B to the degree sign followed by "F". This lets those inputs match the
                // stored names.
                if (strUnitsName.Length == 1 && strUnitsName[0] == 0x7648) {
                    strUnitsName = Convert.ToString(Convert.ToChar(176)) + "C"; // Put back the degree sign using Unicode
                    Logger.LogDebug("FindDataUnit: 0x7648 detected, replaced with '" + strUnitsName + "'");
                }
                if (strUnitsName.Length == 1 && strUnitsName[0] == 0x764B) {
                    strUnitsName = Convert.ToString(Convert.ToChar(176)) + "F";
                    Logger.LogDebug("FindDataUnit: 0x764b detected, replaced with '" + strUnitsName + "'");
                }

                foreach (CDataUnitDataEx dataUnitEx in conn.Cache.GetAllDataUnits(trans))
                {
                    // A name match alone is not enough. The generic quantity must also match, so
                    // the same abbreviation can exist under different quantities.
                    if (String.Compare(dataUnitEx.m_strUnitsName, strUnitsName, true) == 0
                        || String.Compare(dataUnitEx.m_strAbbrUnitsName, strUnitsName, true) == 0
                        || unitSynonyms.Contains(dataUnitEx.m_strAbbrUnitsName))
                    {
                        if (dataUnitEx.m_nGenericQuantityID == genericQuantityID)
                        {
                            cDataUnit = dataUnitEx;
                            bRet = true;
                            break;
                        }
                    }
                }
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_UNITS_TABLE;
			}

			// This also logs when an exception was caught. FormatPrintableString is used so that
			// non-printable characters in the name show up in the log.
			if (!bRet)		// bRet tells caller that our search was not successful for some reason
			{
				Logger.LogError("CLookUps.FindDataUnit():  Cannot find data unit for generic quantity " + genericQuantityID.ToString() +
									"  units '" + strUnitsName + "'  (" + 
                                    Utility.StringConvert.FormatPrintableString(strUnitsName)
                                    + ")");
			}

			return bRet;
		}
				
		/// <summary>
		/// given a dataunitID, fills in all the rest
		/// (id, units, standard, multiplier and offset)
		/// returns false if nothing found
		/// </summary>
		public bool GetDataUnit(IDatabaseTransaction trans, DataUnitID nDataUnitID, ref CDataUnitDataEx cDataUnit)
		{
            try
            {
                cDataUnit = conn.Cache.GetDataUnitByDataUnitID(trans, nDataUnitID);
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError("Data unit: " + nDataUnitID.ToString() + "   Exception: " + e);
                m_eError = ENUM_ERR_EX.ERR_DM_CANT_OPEN_UNITS_TABLE;
                return false;
            }
		}

		/// <summary>
		/// given only a datatypeID, find the standard one of its data units (links via ElnonoQuantityID -> GenericQuantityID -> DataUnitID)
		/// </summary>
		/// <param name="sDataTypeID"></param>
		/// <param name="cDataUnit"></param>
		/// <returns></returns>
		public bool FindStandardDataUnitOnDataTypeID(IDatabaseTransaction trans, DataTypeID sDataTypeID, ref CDataUnitDataEx cDataUnit)
		{
			bool bRet = false;

			try		// Catch any .Net errors
			{
				DataTypeDef dataType = conn.Cache.GetDataTypeByDataTypeID(trans, sDataTypeID);
                CElnonoQuanDataEx quanData = conn.Cache.GetElnonoQuantityByElnonoQuantityID(trans, dataType.elnonoQuantityID_);

                foreach (CDataUnitDataEx dataUnit in conn.Cache.GetAllDataUnits(trans))
                {
                    if (dataUnit.m_bStandard && dataUnit.m_nGenericQuantityID == quanData.m_nGenericQuantityID)
                    {
                        cDataUnit = dataUnit;
                        return true;
                    }
                }

                // No standard unit is a normal false and sets no error. Only an exception sets
                // m_eError.
                return false;
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}

			return bRet;
		}

		/// <summary>
		/// Find the standard dataunit for generic quantityID (we fill in the rest in the dataunit)
		/// </summary>
		public bool FindStandardDataUnitOnGenericQuantity(IDatabaseTransaction trans, GenericQuantityID genericQuantityID, ref CDataUnitDataEx cDataUnitData)
		{
			bool bRet = false;

			try		// Catch any .Net errors
			{
                foreach (CDataUnitDataEx dataUnit in conn.Cache.GetAllDataUnits(trans))
                {
                    if (dataUnit.m_bStandard && dataUnit.m_nGenericQuantityID == genericQuantityID)
                    {
                        cDataUnitData = dataUnit;
                        return true;
                    }
                }

                return false;
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}

			return bRet;
		}

		/// <summary>
		/// Given a SqlDB Handle and an ElnonoQuantityID, Get GenericQuantityID, and access thru there to DataUnit
		/// </summary>
		public bool FindStandardDataUnitOnElnonoQuantityID(IDatabaseTransaction trans, ElnonoQuantityID nElnonoQuantityID, ref CDataUnitDataEx cDataUnitData)
		{
			bool bRet = false;

			try		// Catch any .Net errors
			{
				CElnonoQuanDataEx quanData = conn.Cache.GetElnonoQuantityByElnonoQuantityID(trans, nElnonoQuantityID);

                foreach (CDataUnitDataEx dataUnitData in conn.Cache.GetAllDataUnits(trans))
                {
                    if (dataUnitData.m_bStandard && dataUnitData.m_nGenericQuantityID == quanData.m_nGenericQuantityID)
                    {
                        cDataUnitData = dataUnitData;
                        return true;
                    }
                }

                return false;
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}

			return bRet;
		}

		/// <summary>
		/// given an NDataTypeIS (that has an ElnonoQuantID in it), find the dataunits available
		/// This is done by searching through tblElnonoQuantities -> tblGenericQuantities -> tblDataUnits
		/// 
		/// returns false if some error
		/// </summary>
		public CDataUnitArray FindAvailableDataUnitsOnDataTypeID(IDatabaseTransaction trans, DataTypeID nDataTypeID, ref bool bSuccess)
		{
			bSuccess = true;
			CDataUnitArray cDataUnitArray = new CDataUnitArray();

			try		// Catch any .Net errors
			{
				IEnumerable dataUnits = new List<CDataUnitDataEx>();
				using (IDataReader reader = conn.CreateSQLCommand( "SELECT tblDataUnits.uilDataUnitID, tblDataUnits.uilGenericQuantityID, "
                                                    + "tblDataUnits.sUnitsName, tblDataUnits.sAbbrUnitsName, tblDataUnits.bStandard, "
                                                    + "tblDataUnits.dStdUnitMultiplier, tblDataUnits.dStdUnitOffset "
									                + "FROM DataTypes, tblElnonoQuantities, tblGenericQuantities, tblDataUnits "
									                + "WHERE DataTypes.ID = " + nDataTypeID
									                + " and DataTypes.ElnonoQuantityID = tblElnonoQuantities.uilElnonoQuantityID "
									                + "and tblElnonoQuantities.uilGenericQuantityID = tblGenericQuantities.uilGenericQuantityID "
									                + "and tblGenericQuantities.uilGenericQuantityID = tblDataUnits.uilGenericQuantityID")
					.ExecuteReader(trans))
				{		
					// Create the DataUnit Collection based on the nDataTypeID passed in
					while (reader.Read())
					{
						CDataUnitDataEx cDataUnit = new CDataUnitDataEx();
						// Columns are read by ordinal in the SELECT order. GetInt32 requires these
						// ID columns to be 32-bit integers in the provider.
						cDataUnit.m_nDataUnitID = new DataUnitID(reader.GetInt32(0));
						cDataUnit.m_nGenericQuantityID = new GenericQuantityID(reader.GetInt32(1));
						// Trim strips padding, which fixed-width character columns may return.
						cDataUnit.m_strUnitsName = reader.GetString(2).Trim();
						cDataUnit.m_strAbbrUnitsName = reader.GetString(3).Trim();
						cDataUnit.m_bStandard = Convert.ToBoolean(reader["bStandard"]);
						cDataUnit.m_dStdUnitMultiplier = Convert.ToDouble(reader["dStdUnitMultiplier"]);
						cDataUnit.m_dStdUnitOffset = Convert.ToDouble(reader["dStdUnitOffset"]);
                        ((List<CDataUnitDataEx>)dataUnits).Add(cDataUnit);
					}
                    if ( ((List<CDataUnitDataEx>)dataUnits).Count == 0)
					{
						cDataUnitArray.m_nCount = 0;
						Logger.LogError("ERR_DM_DATA_UNIT_NOT_FOUND");
					}
				}

				if (bSuccess == true)
				{
                    int iDataUnitCount = ((List<CDataUnitDataEx>)dataUnits).Count;
					// m_cDataUnitData is assigned only when there are rows, so on an empty result
					// it keeps the default from the CDataUnitArray constructor.
					if ( iDataUnitCount > 0 )
					{
						cDataUnitArray.m_nCount = iDataUnitCount;
                        cDataUnitArray.m_cDataUnitData = ((List<CDataUnitDataEx>)dataUnits).ToArray();
					}
				}
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				bSuccess = false;
				cDataUnitArray.m_nCount = 0;
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}
			
			return cDataUnitArray;
		}

		/// <summary>
		/// given an ElnonoQuantityID, find the dataunits available
		/// This is done by searching through tblElnonoQuantities -> tblGenericQuantities -> tblDataUnits
		/// 
		/// returns false if some error
		/// </summary>
		public CDataUnitArray FindAvailableDataUnitsOnElnonoQuantityID(IDatabaseTransaction trans, ElnonoQuantityID nElnonoID, ref bool bSuccess)
		{
			bSuccess = true;
			CDataUnitArray cDataUnitArray = new CDataUnitArray();

			try		// Catch any .Net errors
			{
				IEnumerable dataUnits = new List<CDataUnitDataEx>();
				string strKey = "";
				using (IDataReader reader = conn.CreateSQLCommand(strKey = "SELECT tblDataUnits.uilDataUnitID, tblDataUnits.uilGenericQuantityID, "
                                                    + "tblDataUnits.sUnitsName, tblDataUnits.sAbbrUnitsName, tblDataUnits.bStandard, "
                                                    + "tblDataUnits.dStdUnitMultiplier, tblDataUnits.dStdUnitOffset "
									                + "FROM tblElnonoQuantities, tblGenericQuantities, tblDataUnits "
									                + "WHERE tblElnonoQuantities.uilElnonoQuantityID = " + nElnonoID
									                + " and tblElnonoQuantities.uilGenericQuantityID = tblGenericQuantities.uilGenericQuantityID "
									                + "and tblGenericQuantities.uilGenericQuantityID = tblDataUnits.uilGenericQuantityID")
					.ExecuteReader(trans))
				{		
					// Create the DataUnit Collection based on the nElnonoID passed in
					while (reader.Read())
					{
						CDataUnitDataEx cDataUnit = new CDataUnitDataEx();
						cDataUnit.m_nDataUnitID = new DataUnitID(reader.GetInt32(0));
						cDataUnit.m_nGenericQuantityID = new GenericQuantityID(reader.GetInt32(1));
						cDataUnit.m_strUnitsName = reader.GetString(2).Trim();
						cDataUnit.m_strAbbrUnitsName = reader.GetString(3).Trim();
						cDataUnit.m_bStandard = Convert.ToBoolean(reader["bStandard"]);
						cDataUnit.m_dStdUnitMultiplier = Convert.ToDouble(reader["dStdUnitMultiplier"]);
						cDataUnit.m_dStdUnitOffset = Convert.ToDouble(reader["dStdUnitOffset"]);
                        ((List<CDataUnitDataEx>)dataUnits).Add(cDataUnit);

					}
                    if ( ((List<CDataUnitDataEx>)dataUnits).Count == 0)
					{
						cDataUnitArray.m_nCount = 0;
						Logger.LogError("ERR_DM_DATA_UNIT_NOT_FOUND");
					}
				}

				if (bSuccess == true)
				{
                    int iDataUnitCount = ((List<CDataUnitDataEx>)dataUnits).Count;
					if ( iDataUnitCount > 0 )
					{
						cDataUnitArray.m_nCount = iDataUnitCount;
                        cDataUnitArray.m_cDataUnitData = ((List<CDataUnitDataEx>)dataUnits).ToArray();
					}
				}
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				bSuccess = false;
				cDataUnitArray.m_nCount = 0;
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}

			return cDataUnitArray;
		}

		#endregion
		#region GenericQuantity functions 
		
		/// <summary>
		/// find the maximum generic quantity id in the system - tells us where we are put adding more
		/// </summary>
		/// <returns></returns>
		public bool GetNextGenericQuantityID(IDatabaseTransaction trans, ref GenericQuantityID nGenericQuantityID)
		{
			bool bReturn = true;
			nGenericQuantityID = new GenericQuantityID(0L);	// null it before usage

			try		// Catch any .Net errors
			{
				// Find the max id in the set and return it
				using (IDataReader reader = conn.CreateSQLCommand("SELECT MAX(uilGenericQuantityID) AS MAXID FROM tblGenericQuantities")
					.ExecuteReader(trans))
				{
					if (reader.Read())
					{
						nGenericQuantityID = new GenericQuantityID(reader.GetInt32(0));
						nGenericQuantityID = new GenericQuantityID(nGenericQuantityID.IDValue + 1);
					}
					else
					{
						nGenericQuantityID = new GenericQuantityID(1);
					}
				}
			}
			catch (Exception e)	
			{
				
				Logger.LogError(e);
				System.Diagnostics.Trace.WriteLine(e.ToString());
				bReturn = false;
				// On failure the output is reset to 0, so callers can treat 0 as "no ID".
				nGenericQuantityID = new GenericQuantityID(0L);
            }

			return bReturn;
		}
		
		/// <summary>
		/// given cGenericQuanData with strDescription filled in, find the rest
		/// </summary>
		private bool FindGenericQuantity(IDatabaseTransaction trans, ref CGenericQuanDataEx cGenericQuanData)
		{
			bool bReturn = false;
			
			try		// Catch any .Net errors
			{
				string descParam = conn.FormatParameter("descParam");
				ISQLCommand comm = conn.CreateSQLCommand("SELECT * FROM tblGenericQuantities WHERE sDescription = " + descParam);
                comm.AddString(descParam, cGenericQuanData.m_strDescription);

				using (IDataReader reader = comm.ExecuteReader(trans))
				{
					if (reader.Read())
					{
						cGenericQuanData.m_nGenericQuantityID = new GenericQuantityID(reader.GetInt32(0));
						cGenericQuanData.m_strDescription	  = reader.GetString(1).Trim();
						
						bReturn = true;
					}
				}
			}
			catch (Exception e)
			{
				Logger.LogError("Generic quantity: " + cGenericQuanData.m_strDescription + "   Exception: " + e);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;
			}

			return bReturn;
		}
		
		/// <summary>
		/// given a cGenericQuanData with strDescription filled in, populate the rest
		/// </summary>
		public bool CreateGenericQuantity(IDatabaseTransaction trans, ref CGenericQuanDataEx cGenericQuanData)
		{
			bool bReturn = false;

			try		// Catch any .Net errors
			{
				// See if it already exists
				if (! FindGenericQuantity(trans, ref cGenericQuanData))
				{
					// No, so create it - Make two necessary operations one call different
					IIdentityCommand cmd = conn.CreateIdentityCommand("INSERT INTO tblGenericQuantities (%uilGenericQuantityID%, sDescription) VALUES (%%, '')");
					cGenericQuanData.m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(cmd.Execute(trans)));
					// A non-positive identity returns false, and the description is not written.
					if ( cGenericQuanData.m_nGenericQuantityID <= 0)
					{
						m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_GENERIC_QUANTITY;

						Logger.LogError(" ERR_DM_QUERY_FAILED");
					}
					else
					{	
                        string descParam = conn.FormatParameter("descParam");
                        // Fill in remaining Values
                        conn.CreateSQLCommand("UPDATE tblGenericQuantities SET "
							                      + "sDescription=" + descParam
							                      + " WHERE uilGenericQuantityID=" + cGenericQuanData.m_nGenericQuantityID)
                            .AddString(descParam, cGenericQuanData.m_strDescription)
							.ExecuteNonQuery(trans);
						bReturn = true;
					}
				}
				else	// Already exists
				{
					bReturn = true;
				}
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_GENERIC_QUANTITY;
			}

			return bReturn;
		}

		/// <summary>
		/// same as find except with id known
		/// given a cGenericQuanData with IDs filled in, fills in the rest
		/// </summary>
		public bool GetGenericQuantity(IDatabaseTransaction trans, GenericQuantityID nGenericQuantityID, ref CGenericQuanDataEx cGenericQuanData)
		{
			bool bRet = false;

			try		// Catch any .Net errors
			{
				using (IDataReader reader = conn.CreateSQLCommand("SELECT * FROM tblGenericQuantities WHERE uilGenericQuantityID = " + nGenericQuantityID)
					.ExecuteReader(trans))
				{
					if (reader.Read())
					{ 
                        cGenericQuanData.m_nGenericQuantityID = new GenericQuantityID(reader.GetInt32(0));
						cGenericQuanData.m_strDescription	  = reader.GetString(1).Trim();
					
						bRet = true;
					}
				}
			}
			catch (Exception e)
			{
				
				Logger.LogError("Generic quantity: " + nGenericQuantityID + "   Exception: " + e);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}

			return bRet;
		}

		#endregion
		#region ElnonoQuantity functions 
		
		/// <summary>
		/// given a cElnonoQuanData with m_strDescription filled in, fill in the rest if match is found
		/// </summary>
		private bool FindElnonoQuantity(IDatabaseTransaction trans, ref CElnonoQuanDataEx cElnonoQuanData)
		{
			try		// Catch any .Net errors
			{
				// The whole object is replaced by the cached one, so the caller's
				// m_nGenericQuantityID is discarded when a match is found.
				cElnonoQuanData = conn.Cache.GetElnonoQuantityByDescription(trans, cElnonoQuanData.m_strDescription)[0];
				return true;
			}
			catch (Exception e)
			{
				Logger.LogError("Elnono quantity: " + cElnonoQuanData.m_strDescription + "   Exception: " + e);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;
			}

			return false;
		}
		
		/// <summary>
		/// given a cElnonoQuanData with strDescriptions and nGenericQuantitID filled in, creates it and populate the
		/// rest if it doesnt already exist
		/// </summary>
		public bool CreateElnonoQuantity(IDatabaseTransaction trans, ref CElnonoQuanDataEx cElnonoQuanData)
		{
			bool bReturn = true;

			try		// Catch any .Net errors
			{
				if (! FindElnonoQuantity(trans, ref cElnonoQuanData))
				{
					// No, so create it with the GenericQuantityID and only one cmd
					conn.Cache.Invalidate_tblElnonoQuantities();
					IIdentityCommand cmd = conn.CreateIdentityCommand("INSERT INTO tblElnonoQuantities (%uilElnonoQuantityID%, uilGenericQuantityID) " +
                        "VALUES (%%, " + cElnonoQuanData.m_nGenericQuantityID + ")");
					// The identity is read with ToInt32 here, while the other inserts use ToInt64.
					cElnonoQuanData.m_nElnonoQuantityID = new ElnonoQuantityID(Convert.ToInt32(cmd.Execute(trans)));

					if ( cElnonoQuanData.m_nElnonoQuantityID <= 0)
					{
						m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_ELNONO_QUANTITY;

						Logger.LogError(" ERR_DM_QUERY_FAILED");

						bReturn  = false;
					}
					else
					{
                        string descParam = conn.FormatParameter("descParam");
                        string abbrDescParam = conn.FormatParameter("abbrDescParam");

                        conn.CreateSQLCommand("UPDATE tblElnonoQuantities SET "
							                  + "sDescription=" + descParam
							                  + ", sAbbrDescription=" + abbrDescParam
							                  + " WHERE uilElnonoQuantityID=" + cElnonoQuanData.m_nElnonoQuantityID)
							.AddString(descParam, cElnonoQuanData.m_strDescription)
							.AddString(abbrDescParam, cElnonoQuanData.m_strAbbrDescription)
							.ExecuteNonQuery(trans);
					}
				}
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_ELNONO_QUANTITY;
				bReturn = false;
			}
		
			return bReturn;
		}

		/// <summary>
		/// given an IscoquanData with its id filled in, retreive the rest of the info
		/// </summary>
		public bool GetElnonoQuantityOnID(IDatabaseTransaction trans, ref CElnonoQuanDataEx cElnonoQuanData)
		{			
			// The cache throws for an unknown ID, and that is reported as false.
			try		// Catch any .Net errors
			{
				cElnonoQuanData = conn.Cache.GetElnonoQuantityByElnonoQuantityID(trans, cElnonoQuanData.m_nElnonoQuantityID);
                return true;
			}
			catch (Exception e)
			{
				Logger.LogError("Elnono quantity: " + cElnonoQuanData.m_nElnonoQuantityID + "   Exception: " + e);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}

			return false;
		}

		/// <summary>
		/// given a port type 
		/// returns a good ELNONO quantity
		/// </summary>
		public bool GetElnonoQuantity(IDatabaseTransaction trans, ENUM_PORT_TYPE ePortType, ref CElnonoQuanDataEx cElnonoQuanData)
		{
			GenericQuantityID nGanericQuantityID = new GenericQuantityID(0L);	// first see if we can get one from the port type
			
			try		// Catch any .Net errors
			{
				if (GetGenericQuantityFromPortType(ePortType, ref nGanericQuantityID))
				{
                    cElnonoQuanData = conn.Cache.GetElnonoQuantityByGenericQuantityID(trans, nGanericQuantityID)[0];
                    return true;
                }
				return false;
			}
			catch (Exception e)
			{
				Logger.LogError("Generic quantity: " + nGanericQuantityID + "   Exception: " + e);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}

			return false;
		}
		
		/// <summary>
		/// find all of the elnono quantities available
		/// return false if some kind of problem
		/// </summary>
		public CElnonoQuanDataArray FindAvailableElnonoQuantities(IDatabaseTransaction trans, ref bool bSuccess)
		{
			bSuccess = false;
			CElnonoQuanDataArray cElnonoQuanArray = new CElnonoQuanDataArray();
			cElnonoQuanArray.m_nCount = 0;
		
			try		// Catch any .Net errors
			{
                cElnonoQuanArray.m_cElnonoQuanData = conn.Cache.GetAllElnonoQuantities(trans);
                cElnonoQuanArray.m_nCount = cElnonoQuanArray.m_cElnonoQuanData.Length;
                bSuccess = true;
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}
			
			return cElnonoQuanArray;
		}

		#endregion

		/// <summary>
		/// given only a datatype ID, get the name string from it
		/// </summary>
		/// <returns></returns>
		public bool GetDataLabel(IDatabaseTransaction trans, DataTypeID sDataTypeID, ref string strDataLabel)
		{
            try
            {
                strDataLabel = conn.Cache.GetDataTypeByDataTypeID(trans, sDataTypeID).dataLabel;
                return true;
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return false;
            }
		}
		
		/// <summary>  
		/// returns all of the data units available
		/// </summary>  
		public CDataUnitArray GetAllDataUnits(IDatabaseTransaction trans, ref bool bSuccess)
		{
			CDataUnitArray cDataUnitArray = new CDataUnitArray();  
			cDataUnitArray.m_nCount = 0; 

			bSuccess = false;  	

			try		// Catch any .Net errors 
			{  
                cDataUnitArray.m_cDataUnitData = conn.Cache.GetAllDataUnits(trans);
                cDataUnitArray.m_nCount = cDataUnitArray.m_cDataUnitData.Length;
                bSuccess = true;
			}  
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;  
			}  

			return cDataUnitArray;  
		}

		/// <summary>
		/// look up the datatype and create it by its label, using the RC label too
		/// gets filled in with id
		/// </summary>
		public bool CreateDataTypeForRC(IDatabaseTransaction trans, ref DataTypeDef cDataType)
		{
			try
			{
				// if it already exists, get the rest of it
				if (FindDataType(trans, ref cDataType, true))
				{
					return true;
				}

				// otherwise we need to create it - there are four layers to this - 
				// for FAD, GenericQuantity, CDataUnitData, ElnonoQuantity, and DataType
				// but for referenced dts, dataunits are given, etc, so we just use 
				// type, which is now a pointer.
				DataType cDataTypeLayer = new DataType(conn);
				cDataTypeLayer.Create(trans, ref cDataType);

				return true;
			}
			catch (Exception e)
			{
				
				Logger.LogError(e);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_CREATE_DATA_TYPE;
				return false;
			}
		}

		/// <summary>
		/// Event types are stored as data types. The ID is written only when the label is found.
		/// </summary>
		public bool GetEventTypeID(IDatabaseTransaction trans, string strEventType, ref DataTypeID sEventTypeID)
		{
            DataTypeDef cDataType = new DataTypeDef();
			cDataType.dataLabel = strEventType;
			bool bRet = FindDataTypeLikeLabel(trans, ref cDataType);
			if (bRet)
			{
				sEventTypeID = cDataType.id;
            }
            return bRet;
        }

        /// <summary>
        /// Reads the table directly, not through the cache. Descriptions are not trimmed, unlike in
        /// FindGenericQuantity. Exceptions are not caught and propagate to the caller.
        /// </summary>
        public List<CGenericQuanDataEx> GetAllGenericQuantities(IDatabaseTransaction trans)
        {
            List<CGenericQuanDataEx> genericQuantities = new List<CGenericQuanDataEx>();

            using (IDataReader reader = conn.CreateSQLCommand("SELECT * FROM tblGenericQuantities")
                .ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    CGenericQuanDataEx row = new CGenericQuanDataEx();
                    row.m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(reader["uilGenericQuantityID"]));
                    row.m_strDescription = Convert.ToString(reader["sDescription"]);
                    genericQuantities.Add(row);
                }
            }

            return genericQuantities;
        }
    }
}
