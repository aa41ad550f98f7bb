/*
 * Looks up data sets and their system-process rows, creates them, and updates them, for a database
 * connection that has a cache. Reads mostly go through conn.Cache. Writes run SQL inside the
 * caller's transaction and call the matching cache invalidation first. Creating a data set needs a
 * system-process row first: CreateDataSet finds or creates one per unit of the site, then inserts
 * the tblDataSets row that points at it. Failing methods return false and store a code in
 * m_eError, which GetError reports.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Utility;

namespace LorsaNor
{
	public class CDataSets : DataAccessBase
	{
		/// <summary>
		/// Last failure code. Calls in this class only ever set it to an error value and never
		/// reset it after a success, so it can hold a code from an earlier call.
		/// </summary>
		private ENUM_ERR_EX m_eError;

		#region Constructor

		public CDataSets( IDatabaseConnection conn ) : base( conn )
		{
		}
		#endregion Constructor

		public ENUM_ERR_EX GetError()
		{
			return m_eError;
		}

		#region Data Sets

		/// <summary>
		/// Get all the data sets
		/// </summary>
		/// <param name="trans"></param>
		/// <returns></returns>
		public Dictionary<DataSetID, CDataSetEx> GetAllDataSets( IDatabaseTransaction trans )
		{
			// Keyed by each data set's own ID. Dictionary.Add throws ArgumentException if the
			// cache yields two entries with the same ID.
			Dictionary<DataSetID, CDataSetEx> allDataSets = new Dictionary<DataSetID, CDataSetEx>();
			foreach (CDataSetEx dataSet in conn.Cache.GetAllDataSets(trans))
			{
				allDataSets.Add(dataSet.m_nDataSetID, dataSet);
			}
			return allDataSets;
		}
		public List<CDataSetEx> GetDataSetsOnDataSetIDs(IDatabaseTransaction trans, List<DataSetID> ids)
		{
			// Results keep the order of ids. A failing cache lookup is not caught and ends the
			// whole call.
			var listDataSets = new List<CDataSetEx>();
			foreach (DataSetID id in ids)
			{
				listDataSets.Add(conn.Cache.GetDataSetByDataSetID(trans, id));
			}
			return listDataSets;
		}

		/// <summary>
		/// Get the data set on the Data set ID 
		/// </summary>
		/// <param name="nID">Data Set ID</param>
		/// <param name="cDataSet">a new CDataSetEx instance is created and returned by this parameter</param>
		/// <returns></returns>
		public bool GetDataSetOnDataSetID( IDatabaseTransaction trans, DataSetID nID, ref CDataSetEx cDataSet)
		{
			try
			{
				// The cache result replaces whatever the caller passed in by ref.
				cDataSet = conn.Cache.GetDataSetByDataSetID(trans, nID);
				return true;
			}
			catch (Exception)
			{
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;
				Utility.Logger.LogError("ERR_DM_DATA_SET_NOT_FOUND for DataSetID " + nID);
				return false;
			}
		}

		/// <summary>
		/// Get the data set ID on a SysProcID
		/// </summary>
		/// <param name="nID">SysProcID</param>
		/// <returns></returns>
		public bool GetDataSetIDFromSysProcID( IDatabaseTransaction trans, SysProcID nID, ref DataSetID dataSetID )
		{
			bool success = false;
			// IDs of zero or below skip the query and return false without setting m_eError.
			if ( nID.IDValue > 0 )
			{
				try
				{
					String procIDQry="SELECT uilDataSetID FROM tblDataSets WHERE uilSysProcID =  " + nID;

					ISQLCommand cmd=conn.CreateSQLCommand(procIDQry);
					// Convert.ToInt64 maps a null scalar (no matching row) to 0, which fails the
					// id > 0 test below without touching m_eError. A DBNull value throws instead
					// and lands in the catch.
					Int64 id=Convert.ToInt64(cmd.ExecuteScalar(trans));

					if(id > 0)
					{
						dataSetID=new DataSetID(id);
						success=true;
					}
				}
				catch( Exception )
				{
					m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;
				}
			}
			return success;
		}
		public bool GetDataSetOnSysProcID(IDatabaseTransaction trans, SysProcID nID, ref CDataSetEx cDataSet)
		{
			// Only zero is rejected here; negative IDs still go to the cache.
			if (nID.IDValue == 0) return false;
			try
			{
				cDataSet = conn.Cache.GetDataSetBySysProcID(trans, nID);
				return true;
			}
			catch (Exception)
			{
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;
				return false;
			}
		}

		public bool GetDataSetOnUnitIDAndSysProcName(IDatabaseTransaction trans, UnitID unitID, String strSysProcName, ref CDataSetEx cDataSet)
		{
			try
			{
				List<CDataSetEx> dataSets;
				try
				{
					// A unit the cache does not know returns false at once, without logging or
					// setting m_eError.
					dataSets = conn.Cache.GetDataSetsByUnitID(trans, unitID);
				}
				catch (KeyNotFoundException)
				{
					return false;
				}

				foreach (CDataSetEx dataSet in dataSets)
				{
					// The name match ignores case, and the first matching entry in the cache list
					// wins, so "Flow" finds a data set stored as "FLOW".
					if (String.Compare(dataSet.m_strDataSetName, strSysProcName, true) == 0)
					{
						cDataSet = dataSet;
						return true;
					}
				}
			}
			catch (Exception exc)
			{
				Utility.Logger.LogError(exc);
				m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;
			}
			return false;
		}



		/// <summary>
		/// Update a Data Set
		/// </summary>
		/// <param name="nDataSetID">ID of the data set to update</param>
		/// <param name="cDataSet"></param>
		/// <returns></returns>
		public bool SetDataSet( IDatabaseTransaction trans, DataSetID nDataSetID, ref CDataSetEx cDataSet)
		{
			bool success=false;
			int lRows=0;
			try
			{
				// The site check uses the IDs held in cDataSet. The nDataSetID argument plays no
				// part in these queries.
				String qry="SELECT uilSysProcID FROM tblDataSets WHERE uilDataSetID = " + cDataSet.m_nDataSetID;

				ISQLCommand cmd=conn.CreateSQLCommand(qry);
				Int32 sysProcID=Convert.ToInt32(cmd.ExecuteScalar(trans));
	
				// The chain runs data set to system process, then to unit, then to site. Any
				// missing link returns false without setting m_eError.
				if(sysProcID <= 0)
				{
					return false;
				}

				// check that the unit IDs are the same for sysproc and data set
				qry="SELECT UnitID FROM tblSysProcs WHERE uilSysProcID = " + sysProcID;
				cmd=conn.CreateSQLCommand(qry);
				UnitID unitID=new UnitID(Convert.ToInt64(cmd.ExecuteScalar(trans)));
				if(unitID <= 0)
				{
					return false;
				}
				qry="SELECT SiteID FROM Units WHERE ID = " + unitID;
				cmd=conn.CreateSQLCommand(qry);
				SiteID nSiteID=new SiteID(Convert.ToInt64(cmd.ExecuteScalar(trans)));
				// Data sets cannot move between sites: an update whose m_nSiteID differs from the
				// site found in the database is refused.
				if(nSiteID != cDataSet.m_nSiteID)
				{
					return false;
				}


				// Dropped before the write so that later cache reads reload the changed row.
				conn.Cache.Invalidate_DataSets();
				qry="UPDATE tblDataSets SET uiwDataTypeID = " + cDataSet.m_sDataTypeID + " WHERE uilDataSetID = "+cDataSet.m_nDataSetID;
				cmd=conn.CreateSQLCommand(qry);

				cmd.ExecuteNonQuery(trans);
				conn.Cache.Invalidate_tblSysProcs();
				String strSysProcNameParam=conn.FormatParameter("sysProcNameParam");
				qry="UPDATE tblSysProcs SET sSysProcName = " + strSysProcNameParam + " WHERE uilSysProcID = "+cDataSet.m_nSysProcID;

				cmd=conn.CreateSQLCommand(qry);
				cmd.AddString(strSysProcNameParam, cDataSet.m_strDataSetName );
				// The row count from the name update alone decides the result. The data type
				// update above is not checked.
				lRows=Convert.ToInt32(cmd.ExecuteNonQuery(trans));

				if( lRows < 0 )
				{
					m_eError=ENUM_ERR_EX.ERR_DM_CANT_UPDATE_DATA_SET;
					Utility.Logger.LogError("ERR_DM_CANT_UPDATE_DATA_SET");
				}
				else if(lRows == 0)
				{
					m_eError=ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;
					Utility.Logger.LogError("ERR_DM_CANT_FIND_DATA_SET");
				}
				else
				{
					success=true;
				}
			}
			catch(Exception exc)
			{
				Utility.Logger.LogError(exc);
				m_eError=ENUM_ERR_EX.ERR_DM_DATABASE_FIND_FAILED;
			}
			
			return success;
		}
		#endregion 

		#region InternalMethods

		private bool GetUnitIDOnSysProcID( IDatabaseTransaction trans, SysProcID sysProcID, out UnitID unitID)
		{
			bool success=false;
			unitID=new UnitID(0);

			String sQuery="SELECT UnitID FROM tblSysProcs WHERE uilSysProcID = "+sysProcID;

			using(IDataReader reader=conn.CreateSQLCommand(sQuery).ExecuteReader(trans))
			{
				if(reader.Read())
				{
					// The value is read as a 32-bit integer. If no row matches, unitID stays 0 and
					// the method returns false. Nothing here is caught, so database errors reach
					// the caller.
					unitID=new UnitID(reader.GetInt32(0));
					success = true;
				}
			}

			return success;
		}

		/// <summary>
		/// Get the SysProcID on a specified DataSetID
		/// </summary>
		/// <param name="nID">DataSetID</param>
		/// <param name="nSysProcID">SysProcID returned</param>
		/// <returns></returns>
		private bool GetSysProcIDOnDataSetID( IDatabaseTransaction trans, DataSetID nID, out SysProcID nSysProcID )
		{
			bool success = false;
			nSysProcID = new SysProcID(0);
			try
			{
				string qry = "SELECT uilSysProcID FROM " + "tblDatasets " + " WHERE uilDatasetID = " + nID.ToString();

				using (IDataReader reader = conn.CreateSQLCommand(qry).ExecuteReader(trans))
				{
					// Only the first row is read. If there is none, nSysProcID stays 0.
					if (reader.Read())
					{
						nSysProcID = new SysProcID(reader.GetInt32(0));
						success = true;
					}
				}			
			}
			catch (Exception exc)
			{
				Utility.Logger.LogError(exc);
				success = false;
			}

			return success;
		}

		/// <summary>
		/// Get the Sys Proc ID on the specified sys proc name
		/// </summary>
		/// <param name="nID">SysProc Name</param>
		/// <param name="nSysProcID">Returned Sysproc ID</param>
		/// <returns></returns>
		public bool GetSysProcIDEx( IDatabaseTransaction trans, UnitID unitID, String sSysProcName, ENUM_SYS_PROC_TYPE_EX eSysProcType,  out SysProcID nSysProcID)
		{
			bool success=false;
			nSysProcID=new SysProcID(0);
			try
			{
				String strSysProcNameParam=conn.FormatParameter("sysProcNameParam");
				String qry="SELECT uilSysProcID " +
					"FROM tblSysProcs WHERE UnitID = " + unitID.ToString() +
					" AND sSysProcName = " + strSysProcNameParam;

				// A type whose numeric value is zero or below adds no type filter, so a row of any
				// type with that unit and name matches.
				if(Convert.ToInt16(eSysProcType) > 0)
				{
					qry+=" AND eSysProcType = " + (Convert.ToInt16(eSysProcType));
				}

				ISQLCommand cmd=conn.CreateSQLCommand(qry);
				cmd.AddString(strSysProcNameParam, sSysProcName);
				using(IDataReader reader=cmd.ExecuteReader(trans))
				{
					if(reader.Read())
					{
						nSysProcID=new SysProcID(reader.GetInt32(0));
						success=true;
					}
				} // reader
			}
			catch (Exception exc)
			{
				Utility.Logger.LogError(exc);
				success=false;
			}

			if(!success)
			{
				Utility.Logger.LogDebug("Sysproc '"+sSysProcName+"' for unit ID "+unitID.ToString()+" not found");
			}
			// Fallback for the exact name "Sampler": it matches by qualifier pair instead of by
			// name, taking the first sampler-event sensor process of the unit.
			if( (!success) && (sSysProcName=="Sampler"))
			{
				Utility.Logger.LogDebug("Trying explicit Sampler lookup");
				try
				{
					String qry="SELECT uilSysProcID "+
						"FROM tblSysProcs WHERE UnitID = "+unitID.ToString()+
						" AND PrimaryQual = "+Convert.ToInt16(ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO).ToString()+
						" AND SubQual = "+Convert.ToInt16(ENUM_SUB_QUAL.SAMPLER_EVENT).ToString();
					using(IDataReader reader=conn.CreateSQLCommand(qry).ExecuteReader(trans))
					{
						if(reader.Read())
						{
							nSysProcID=new SysProcID(reader.GetInt32(0));
							success=true;
						}
					} // reader
				}
				catch (Exception exc)
				{
					Utility.Logger.LogError(exc);
					success=false;
				}
				if(!success)
				{
					Utility.Logger.LogDebug("Sampler for unit ID "+unitID.ToString()+" not found by explicit lookup");
				}
			}
			// Second fallback for any name containing "Channel". A standalone digit in the name
			// picks the analog output subqualifier. With no such digit the default stays OUT_16.
			// For example, "Channel 12" matches none of the three patterns and looks up OUT_16.
			if( (!success) && (sSysProcName.Contains("Channel")))
			{
				Utility.Logger.LogDebug("Trying explicit Channel lookup");
				ENUM_SUB_QUAL eSubQual=ENUM_SUB_QUAL.ANALOG_4_20_OUT_16;
				if(Regex.IsMatch(sSysProcName, @"(?<!\d)1(?!\d)"))
				{
					eSubQual=ENUM_SUB_QUAL.ANALOG_4_20_OUT_1;
				}
				else if(Regex.IsMatch(sSysProcName, @"(?<!\d)2(?!\d)"))
				{
					eSubQual=ENUM_SUB_QUAL.ANALOG_4_20_OUT_2;
				}
				// This is a separate if, not an else-if, so a standalone "3" in the name overrides
				// 1 and 2. Digits inside longer numbers, such as "Channel 13" or "Channel 16", do
				// not count.
				if(Regex.IsMatch(sSysProcName, @"(?<!\d)3(?!\d)"))
				{
					eSubQual=ENUM_SUB_QUAL.ANALOG_4_20_OUT_3;
				}
				try
				{
					String qry="SELECT uilSysProcID "+
						"FROM tblSysProcs WHERE UnitID = "+unitID.ToString()+
						" AND PrimaryQual = "+Convert.ToInt16(ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO).ToString()+
						" AND SubQual = "+Convert.ToInt16(eSubQual).ToString();
					using(IDataReader reader=conn.CreateSQLCommand(qry).ExecuteReader(trans))
					{
						if(reader.Read())
						{
							nSysProcID=new SysProcID(reader.GetInt32(0));
							success=true;
						}
					} // reader
				}
				catch (Exception exc)
				{
					Utility.Logger.LogError(exc);
					success=false;
				}
				if(!success)
				{
					Utility.Logger.LogDebug("Channel (subqual "+eSubQual.ToString()+") for unit ID "+unitID.ToString()+" not found by explicit lookup");
				}
			}

			return success;
		}

		public DataSetID GetDataSetIDFromNodeID(IDatabaseTransaction trans, NodeID nNodeID)
		{
			COmegaNode omNode=new COmegaNode(conn);
			// The node's pointer value is taken as a data set ID as is, without checking what kind
			// of object it points to.
			INodeIDPointer ptr= omNode.GetNodeInfo(trans, nNodeID ).Pointer;
			return new DataSetID(ptr.IDValue);
		}
		#endregion InternalMethods

		#region CreateDataSetInternal
		/// <summary>
		/// Creates a new system-process row on the unit stored in cSysProcData, not on a separate
		/// argument. It then copies cSysProcData onto that row through SetSysProc. cDataSet gets
		/// the new ID even if the copy fails.
		/// </summary>
		private bool CreateSysProcAll(IDatabaseTransaction trans, ref CSysProcDataEx cSysProcData, ref CDataSetEx cDataSet)
		{
			bool success=false;
			CSysProcs sysProcs=new CSysProcs(conn);
			SysProcID sysProcID;
			if(sysProcs.CreateSysProcOnUnitID( trans, cSysProcData.m_UnitID, out sysProcID) )
			{
				cDataSet.m_nSysProcID=sysProcID;
				success = sysProcs.SetSysProc(trans, sysProcID, ref cSysProcData);
			}
			return success;
		}
		private bool CreateSysProcEx(IDatabaseTransaction trans, UnitID unitID, ref CDataSetEx cDataSet, ENUM_SYS_PROC_TYPE_EX eSysProcType)
		{
			bool success=true;
			try
			{
				conn.Cache.Invalidate_tblSysProcs();
				// The result of Execute is taken as the generated key. A value of zero or below
				// counts as a failed insert.
				IIdentityCommand cmd=conn.CreateIdentityCommand("INSERT INTO tblSysProcs (%uilSysProcID%, UnitID, eSysProcType) VALUES (%%, " + unitID + ", " + (Convert.ToInt16(eSysProcType)) + ")");
				cDataSet.m_nSysProcID=new SysProcID(Convert.ToInt64(cmd.Execute(trans)));
				if( cDataSet.m_nSysProcID <= 0 )
				{
					success = false;
					// Resetting to 0 lets CreateDataSet's nonzero check see the failure.
					cDataSet.m_nSysProcID=new SysProcID(0);
					Utility.Logger.LogError("ERR_DM_QUERY_FAILED");
				}
				else
				{
					conn.Cache.Invalidate_tblSysProcs();
					String strSysProcNameParam=conn.FormatParameter("sysProcNameParam");
					// The name goes in as a bound parameter in a second statement, after the row
					// and its key exist.
					ISQLCommand subCmd=conn.CreateSQLCommand("UPDATE tblSysProcs SET sSysProcName = " + strSysProcNameParam + " WHERE uilSysProcID="+cDataSet.m_nSysProcID);
					subCmd.AddString( strSysProcNameParam, cDataSet.m_strDataSetName );
					subCmd.ExecuteNonQuery(trans);
				}
			}
			catch(Exception exc)
			{
				Utility.Logger.LogError(exc);
				success=false;
			}
			return success;
		}
		#endregion CreateDataSetInternal

		#region CreateDataSet
		private bool SampleEvent(IDatabaseTransaction trans, UnitID unitID, ref CDataSetEx cDataSet)
		{
			// If the lookup finds no row, a new system process of the same type is created.
			// Callers judge the outcome by cDataSet.m_nSysProcID, not by the return value.
			if (!GetSysProcIDEx(trans, unitID, cDataSet.m_strDataSetName, ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_SAMPLE_EVENT, out cDataSet.m_nSysProcID))
			{
				CreateSysProcEx(trans, unitID, ref cDataSet, ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_SAMPLE_EVENT);
			}
			return true;
		}

		private bool CalcFlow(IDatabaseTransaction trans, UnitID unitID, ref CDataSetEx cDataSet)
		{
			if (!GetSysProcIDEx(trans, unitID, cDataSet.m_strDataSetName, ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_CALC_DATASET, out cDataSet.m_nSysProcID))
			{
				CreateSysProcEx(trans, unitID, ref cDataSet, ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_CALC_DATASET);
			}
			return true;
		}

		private bool ReferenceCurve(IDatabaseTransaction trans, UnitID unitID, ref CDataSetEx cDataSet)
		{
			CSysProcDataEx cSysProcData = new CSysProcDataEx();
			CSysProcs csps = new CSysProcs(conn);
			// When a process with this name exists on the unit, a new process is created and its
			// data copied from the existing one. Otherwise an empty placeholder-type process is
			// created.
			if (!csps.GetSysProcBySysProcName(trans, unitID, cDataSet.m_strDataSetName, out cSysProcData))
			{
				CreateSysProcEx(trans, unitID, ref cDataSet, ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_FAKE_DATASET);
			}
			else
			{
				CreateSysProcAll(trans, ref cSysProcData, ref cDataSet);
			}
			return true;
		}

		/// <summary>
		/// IPL calls this to insert into the table generally 
		/// </summary>
		/// <param name="cDataSet"></param>
		/// <returns></returns>
		public bool IPL_CreateDataSet(IDatabaseTransaction trans, ref CDataSetEx cDataSet)
		{
			bool success = false;
			try
			{
				// Unlike InsertDataSetRow, this insert does not invalidate the data set cache
				// first. cDataSet must already carry m_nSysProcID.
				IIdentityCommand cmd = conn.CreateIdentityCommand
						("INSERT INTO tblDataSets (%uilDataSetID%, uilSysProcID, uiwDataTypeID, Resolution, SignificantDigits) VALUES (%%, " +
					cDataSet.m_nSysProcID + ", " + cDataSet.m_sDataTypeID + ", " + conn.FormatDouble(cDataSet.m_dResolution) + ", " + cDataSet.m_sSignificantDigits + ")");
				cDataSet.m_nDataSetID = new DataSetID(Convert.ToInt64(cmd.Execute(trans)));
				if (cDataSet.m_nDataSetID <= 0)
				{
					m_eError = ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;
					Utility.Logger.LogError("ERR_DM_QUERY_FAILED");
				}
				else
				{
					success = true;
				}
			}
			catch (Exception exc)
			{
				Utility.Logger.LogError(exc);
			}

			return success;
		}

		/// <summary>
		/// create a new data set
		/// </summary>
		/// <param name="trans"></param>
		/// <param name="cDataSet"></param>
		/// <returns></returns>
		public bool CreateDataSet( IDatabaseTransaction trans, ref CDataSetEx cDataSet, bool bIsArchive)
		{
			bool success=false;

			UnitID unitID=new UnitID(0);
			// Cleared so that a caller's stale ID cannot make the nonzero check below insert a row
			// for the wrong process.
			cDataSet.m_nSysProcID = new SysProcID(0);
			List<UnitID> units = new List<UnitID>();
			try
			{
				CModules cms=new CModules(conn);

				// Unit IDs are copied into a list first, and the loop then runs over that copy.
				foreach (UnitDef unit in conn.Cache.GetUnitsBySiteID(trans, cDataSet.m_nSiteID))
				{
					units.Add(unit.id);
				}

				foreach(UnitID unit in units)
				{
					unitID=unit;

					// A data set with m_UnitID of 0 may bind to any unit of the site. Otherwise
					// every other unit is skipped, and each skip sets ERR_DM_SITE_NOT_FOUND.
					if( cDataSet.m_UnitID == 0 || cDataSet.m_UnitID == unitID)
					{

					// These site-kind checks depend only on the site, so every unit takes the same
					// branch.
					if( cms.IsOmegaOrFieldSite(trans, 1, cDataSet.m_nSiteID)
						||cms.IsOmegaOrFieldSite(trans, 2, cDataSet.m_nSiteID)
						||cms.IsMGDSite(trans, 0, cDataSet.m_nSiteID)
						||cms.IsCMSite(trans, 0, cDataSet.m_nSiteID))
					{
						if(!GetSysProcIDEx(trans, unitID, cDataSet.m_strDataSetName, ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_UNKNOWN, out cDataSet.m_nSysProcID))
						{
							if(bIsArchive)
							{
								// In archive mode only the three name forms below create a
								// process. Any other name leaves m_nSysProcID at 0 and ends the
								// loop through the break further down.
								if(cDataSet.m_strDataSetName=="Sample Event")
								{
									SampleEvent(trans, unitID, ref cDataSet);
								}
                                else if (cDataSet.m_strDataSetName.Length > 3 && cDataSet.m_strDataSetName.Substring(0, 3) == "RC_")
								{
                                    // The length test keeps the bare name "RC_" out of this
                                    // branch. "RC_1" has length 4 and takes it.
                                    ReferenceCurve(trans, unitID, ref cDataSet);
								}
                                else if (cDataSet.m_strDataSetName.Length > 8 && cDataSet.m_strDataSetName.Substring(0, 8) == "CalcFlow")
								{
									CalcFlow( trans, unitID, ref cDataSet );
								}
							}
							else
							{
								CreateSysProcEx(trans, unitID, ref cDataSet, ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_FAKE_DATASET);
							}
						}
					}
					else
					{
						// Outside those site kinds, the first lookup filters by the calc data set
						// type, and archive mode plays no part.
						if(!GetSysProcIDEx(trans, unitID, cDataSet.m_strDataSetName, ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_CALC_DATASET, out cDataSet.m_nSysProcID))
						{
							if(cDataSet.m_strDataSetName=="Sample Event")
							{
								SampleEvent(trans, unitID, ref cDataSet);
							}
                            else if (cDataSet.m_strDataSetName.Length > 3 && cDataSet.m_strDataSetName.Substring(0, 3) == "RC_")
							{
                                ReferenceCurve(trans, unitID, ref cDataSet);
							}
							else
							{
								CreateSysProcEx(trans, unitID, ref cDataSet, ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_FAKE_DATASET);
							}
						}
					}


					// One data set row is inserted for the first unit that yields a system
					// process, and that unit is written back to m_UnitID.
					if(cDataSet.m_nSysProcID !=0)
					{
						conn.Cache.Invalidate_DataSets();
						IIdentityCommand cmd=conn.CreateIdentityCommand("INSERT INTO tblDataSets (%uilDataSetID%, uilSysProcID, uiwDataTypeID, Resolution, SignificantDigits) VALUES (%%, "+
							cDataSet.m_nSysProcID + ", "+cDataSet.m_sDataTypeID+", "+conn.FormatDouble( cDataSet.m_dResolution ) +", "+cDataSet.m_sSignificantDigits+")");
						cDataSet.m_nDataSetID=new DataSetID(Convert.ToInt64(cmd.Execute(trans)));
						if( cDataSet.m_nDataSetID <= 0 )
						{
							m_eError=ENUM_ERR_EX.ERR_DM_CANT_FIND_DATA_SET;
							Utility.Logger.LogError("ERR_DM_QUERY_FAILED");
							return false;
						}
						else
						{
							cDataSet.m_UnitID=unitID;
							return true;
						}
					}
					else
					{
						// The first eligible unit that ends with no system process stops the
						// search. Later units are not tried.
						break;
					}
					}
					else
					{
						m_eError=ENUM_ERR_EX.ERR_DM_SITE_NOT_FOUND;
					}
				}
			}
			catch(System.InvalidOperationException exc)
			{
				Utility.Logger.LogError(exc);
				// In archive mode the data set counts as created even after the error. It still
				// gets the current unit ID, and m_eError is left unchanged.
				if( bIsArchive )
				{
					cDataSet.m_UnitID=unitID;
				    success=true;
				}
				if(!success)
				{
					m_eError=ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
				    Utility.Logger.LogError("ERR_DM_DATABASE_INSERT_FAILED");
				}
				// This exception type is always rethrown after logging, including in archive mode.
				throw;
			}
			catch(Exception exc)
			{
				Utility.Logger.LogError(exc);
				// Other exceptions are swallowed. In archive mode they still return true with
				// m_UnitID set. In normal mode they return false.
				if( bIsArchive )
				{
					cDataSet.m_UnitID=unitID;
					success=true;
				}
				if(!success)
				{
					m_eError=ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
					Utility.Logger.LogError("ERR_DM_DATABASE_INSERT_FAILED");
				}
			}
			// This is also reached when the loop ends without a return. Then success is still
			// false and m_eError holds whatever the loop last set.
			if(!success)
			{
				Utility.Logger.LogError("CDataSets.CreateDataSet(): could not create data set '"+cDataSet.m_strDataSetName+"'");
			}
			return success;
		}

		#endregion CreateDataSet

		#region InsertDataSetRow
		public bool InsertDataSetRow(IDatabaseTransaction trans, ref CDataSetEx cDataSet)
		{
			bool success=true;
			try
			{
				// The cache is dropped before the insert so that the new row becomes visible to
				// cached reads.
				conn.Cache.Invalidate_DataSets();
				IIdentityCommand cmd=conn.CreateIdentityCommand("INSERT INTO tblDataSets (%uilDataSetID%, uilSysProcID, uiwDataTypeID, Resolution, SignificantDigits) VALUES (%%, "+
					cDataSet.m_nSysProcID + ", "+cDataSet.m_sDataTypeID+", "+conn.FormatDouble( cDataSet.m_dResolution ) +", "+cDataSet.m_sSignificantDigits+")");
				cDataSet.m_nDataSetID=new DataSetID(Convert.ToInt64(cmd.Execute(trans)));
				if( cDataSet.m_nDataSetID <= 0 )
				{
					m_eError=ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
					Utility.Logger.LogError("ERR_DM_QUERY_FAILED");
					success = false;
				}
			}
			catch(Exception exc)
			{
				Utility.Logger.LogError(exc);
				m_eError=ENUM_ERR_EX.ERR_DM_DATABASE_INSERT_FAILED;
				success=false;
			}
			return success;
		}
		#endregion InsertDataSetRow

		#region GetDataSetID
		public bool GetDataSetID( IDatabaseTransaction trans, UnitID unitID, DataTypeID dataTypeID, out DataSetID dataSetID )
		{
			dataSetID = new DataSetID(0);

		    // Joins the data set to its system process to filter by unit. If several data sets
		    // share the unit and data type, the first row the database returns is used.
		    string qry = "SELECT DS.uilDataSetID FROM tblSysProcs SP, tblDataSets DS WHERE DS.uilSysProcID = SP.uilSysProcID AND SP.UnitID = " +
			    unitID.ToString() +
			    " AND DS.uiwDataTypeID = " + dataTypeID.ToString();

			using(IDataReader reader=conn.CreateSQLCommand(qry).ExecuteReader(trans))
			{
				if( reader.Read() )
				{
					// The key is read as a 32-bit integer. No exception is caught, so database
					// errors reach the caller, and dataSetID stays 0.
					dataSetID = new DataSetID( reader.GetInt32(0) );
					return true;
				}
			}

			return false;
		}
		#endregion GetDataSetID
	}
}
