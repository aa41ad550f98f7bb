/*
 * Copies primary devices, data point sets, data points, alarm generation and notification rows,
 * and graphs from the source database into the destination, all inside the caller's TransGuard
 * transaction. Each table method reads every source row into a list and closes the reader before
 * it inserts anything, swapping foreign keys for new IDs through old-to-new dictionaries, and
 * records the identities it creates for later steps. This makes the call order strict:
 * m_OldNewSysProcIDPairs and m_OldNewSiteIDPairs must already be filled, primary devices must come
 * before data point sets, and data point sets before data points. Every loop checks m_Cancel, and
 * m_IgnoreProblems decides whether an unmapped key throws or the row is skipped. OrderNodeList is
 * a recursive helper that flattens a parent/child node list depth first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.IO;

using LorsaNor;
using Utility;

namespace DatabaseConversion7to8
{
	public partial class DatabaseConversion : IDisposable
	{
		/// <summary>
		/// Works in two passes over the source: it collects every primary device ID, then loads
		/// each full record through CPrimaryDevices on the source. It then inserts each converted
		/// device and rebuilds m_OldNewPrimaryDeviceIDPairs, which Populate_tblDataPointsSets
		/// needs.
		/// </summary>
		private void Populate_tblPrimaryDevices(TransGuard tg)
		{
			try
			{
				LogTraceMessage("Populate_tblPrimaryDevices");

				UpdateStatusCtrl("Populating tblPrimaryDevices");

				if (!IsSourceDbTableName("tblPrimaryDevices"))
				{
					return;
				}

				// Cleared so the map holds only pairs made in this run, so an earlier run's
				// entries cannot clash with the Add calls below.
				m_OldNewPrimaryDeviceIDPairs.Clear();

				List<PrimaryDeviceID> OldPrimaryDeviceIDs = new List<PrimaryDeviceID>();

				// The IDs are gathered and the reader disposed before the second pass runs its
				// per-ID lookups against the same source database.
				using (IDataReader DataReader = source_database_.CreateSQLCommand("SELECT uilPrimaryDeviceID FROM tblPrimaryDevices").ExecuteReader(null))
				{
					while (DataReader.Read())
					{
						if (m_Cancel == true)
						{
							break;
						}

						OldPrimaryDeviceIDs.Add(new PrimaryDeviceID(Convert.ToInt64(DataReader["uilPrimaryDeviceID"])));
					}
				}

				List<CPrimaryDeviceDataEx> ConvertedPrimaryDevices = new List<CPrimaryDeviceDataEx>();

				CPrimaryDevices PrimaryDevices_V7 = new CPrimaryDevices(source_database_);

				foreach (PrimaryDeviceID OldPrimaryDeviceID in OldPrimaryDeviceIDs)
				{
					if (m_Cancel == true)
					{
						break;
					}

					CPrimaryDeviceDataEx Neu_CPrimaryDeviceDataEx = new CPrimaryDeviceDataEx();

					// The record is filled by ref. The old key stored in the map later is read
					// from this filled record's m_nPrimaryDeviceID, not from OldPrimaryDeviceID.
					PrimaryDevices_V7.GetNamedPrimaryDeviceOnPrimaryDeviceID(null, OldPrimaryDeviceID, ref Neu_CPrimaryDeviceDataEx);

					// A device whose SysProcID has no mapping is logged. It then throws, or, when
					// problems are ignored, the device is skipped and gets no ID pair, so its data
					// point sets will fail their own lookup later.
					if (!m_OldNewSysProcIDPairs.ContainsKey(Neu_CPrimaryDeviceDataEx.m_nSysProcID))
					{
						LogErrorMessage("Populate_tblPrimaryDevices - Failed to find SysProcID: " + Neu_CPrimaryDeviceDataEx.m_nSysProcID.ToString());

						if (m_IgnoreProblems == false)
						{
							throw new Exception("Failed to find SysProcID");
						}
						else
						{
							continue;
						}
					}

					// Only the SysProcID is replaced in place; m_nPrimaryDeviceID still holds the
					// old ID and serves as the map key below.
					Neu_CPrimaryDeviceDataEx.m_nSysProcID = m_OldNewSysProcIDPairs[Neu_CPrimaryDeviceDataEx.m_nSysProcID];
					ConvertedPrimaryDevices.Add(Neu_CPrimaryDeviceDataEx);
				}

				int i = 1;

				CPrimaryDevices PrimaryDevices_V8 = new CPrimaryDevices(destination_database_);

				foreach (CPrimaryDeviceDataEx Neu_CPrimaryDeviceDataEx in ConvertedPrimaryDevices)
				{
					if (m_Cancel == true)
					{
						break;
					}

					// For example, the third of ten devices shows "Populating tblPrimaryDevices -
					// 3/10"; i starts at 1 so the count is 1-based.
					UpdateStatusCtrl("Populating tblPrimaryDevices - " + Convert.ToString(i++) + "/" + Convert.ToString(ConvertedPrimaryDevices.Count));

					// The %uilPrimaryDeviceID% column and the %% value mark the identity column
					// for CreateIdentityCommand, whose Execute returns the new ID. Enums are
					// written as Int16 numbers, and doubles and booleans go through the
					// destination's FormatDouble and FormatBoolean. The device name is left out
					// here and set by the UPDATE below.
					IIdentityCommand IdentityCommand = destination_database_.CreateIdentityCommand(
						"INSERT INTO tblPrimaryDevices ( " +
						"%uilPrimaryDeviceID%, " +
						"uilSysProcID, " +
						"eLevelUnits, " +
						"eFlowUnits, " +
						"eVolumeUnits, " +
						"eRainfallUnits, " +
						"eVelocityUnits, " +
						"eTemperatureUnits, " +
						"eDissolvedOUnits, " +
						"eConductivityUnits, " +
						"ePrimaryDevice, " +
						"ePrimaryDeviceType, " +
						"ePrimaryDeviceSize, " +
						"eUserEqLevelUnits, " +
						"eUserEqFlowUnits, " +
						"bDataPointSetFlag, " +
						"uiwDataPointSetNumber, " +
						"dMaximumHead, " +
						"dMaximumFlowCFS, " +
						"dCrestLength, " +
						"dPercentSlope, " +
						"dPercentRoughness, " +
						"dDiameter, " +
						"dWidth, " +
						"dTopWidth, " +
						"dBottomWidth, " +
						"dCoefficient1, " +
						"dPower1, " +
						"dCoefficient2, " +
						"dPower2, " +
						"dSiltLevel " +
						") VALUES ( " +
						"%%, " +
						Neu_CPrimaryDeviceDataEx.m_nSysProcID + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_eLevelUnits).ToString() + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_eFlowUnits).ToString() + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_eVolumeUnits).ToString() + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_eRainfallUnits).ToString() + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_eVelocityUnits).ToString() + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_eTemperatureUnits).ToString() + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_eDissolvedOxygenUnits).ToString() + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_eConductivityUnits).ToString() + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_ePrimaryDevice).ToString() + ", " +
						Neu_CPrimaryDeviceDataEx.m_nPrimaryDeviceType + ", " +
						Neu_CPrimaryDeviceDataEx.m_nPrimaryDeviceSize + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_eUserEqLevelUnits).ToString() + ", " +
						Convert.ToInt16(Neu_CPrimaryDeviceDataEx.m_eUserEqFlowUnits).ToString() + ", " +
						destination_database_.FormatBoolean(Neu_CPrimaryDeviceDataEx.m_bDataPointSetFlag) + ", " +
						Neu_CPrimaryDeviceDataEx.m_sDataPointSetNumber + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dMaxLevel) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dMaxFlowRate) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dCrestLength) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dPercentSlope) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dPercentRoughness) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dDiameter) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dWidth) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dTopWidth) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dBottomWidth) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dCoeff1) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dPower1) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dCoeff2) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dPower2) + ", " +
						destination_database_.FormatDouble(Neu_CPrimaryDeviceDataEx.m_dSiltLevel) + " )");

					// The generated identity is read within tg.Trans, so it is visible to the
					// later statements in the same transaction.
					PrimaryDeviceID New_nPrimaryDeviceID = new PrimaryDeviceID(Convert.ToInt64(IdentityCommand.Execute(tg.Trans)));

					// Maps old primary device ID to new.
					m_OldNewPrimaryDeviceIDPairs.Add(Neu_CPrimaryDeviceDataEx.m_nPrimaryDeviceID, New_nPrimaryDeviceID);

					// The name is written by a separate UPDATE so the string is passed as a
					// parameter rather than spliced into the SQL text.
					string PrimaryDeviceNameParamName = destination_database_.FormatParameter("stringparam");
					
					ISQLCommand UpdateCommand = destination_database_.CreateSQLCommand(
						"UPDATE tblPrimaryDevices SET " +
						"sPrimaryDeviceName = " + PrimaryDeviceNameParamName +
						" WHERE " +
						"uilPrimaryDeviceID =" + New_nPrimaryDeviceID);

					UpdateCommand.AddString(PrimaryDeviceNameParamName, Neu_CPrimaryDeviceDataEx.m_strPrimaryDeviceName);

					UpdateCommand.ExecuteNonQuery(tg.Trans);
				}
			}
			catch (Exception e)
			{
				// Rethrows with the method name as a prefix. Only the message is kept, so the
				// original exception type and stack are not carried along.
				throw new Exception("Populate_tblPrimaryDevices - " + e.Message);
			}
		}

		/// <summary>
		/// Reads all data point sets, swaps each PrimaryDeviceID for its new value, inserts the
		/// rows, and fills m_OldNewDataPointsSetsIDPairs, which Populate_tblDataPoints reads.
		/// </summary>
		private void Populate_tblDataPointsSets(TransGuard tg)
		{
			try
			{
				LogTraceMessage("Populate_tblDataPointsSets");

				UpdateStatusCtrl("Populating tblDataPointsSets");

				if (!IsSourceDbTableName("tblDataPointsSets"))
				{
					return;
				}

				m_OldNewDataPointsSetsIDPairs.Clear();

				List<DataPointsSetDef> DataPointSets = new List<DataPointsSetDef>();

				using (IDataReader DataReader = source_database_.CreateSQLCommand(
					"SELECT * FROM tblDataPointsSets").ExecuteReader(null))
				{
					while (DataReader.Read())
					{
						if (m_Cancel == true)
						{
							break;
						}

						DataPointsSetDef Neu_DataPointsSetDef = new DataPointsSetDef();

						Neu_DataPointsSetDef.m_nDataPointsSetID = Convert.ToInt64(DataReader["uilDataPointsSetID"]);
						Neu_DataPointsSetDef.m_nPrimaryDeviceID = new PrimaryDeviceID(Convert.ToInt64(DataReader["uilPrimaryDeviceID"]));

						// With m_IgnoreProblems set, the row is skipped. Its set then has no ID
						// pair, so its points are dropped in Populate_tblDataPoints.
						if (!m_OldNewPrimaryDeviceIDPairs.ContainsKey(Neu_DataPointsSetDef.m_nPrimaryDeviceID))
						{
							LogErrorMessage("Populate_tblDataPointsSets - Failed to find PrimaryDeviceID");

							if (m_IgnoreProblems == false)
							{
								throw new Exception("Failed to find PrimaryDeviceID");
							}

							continue;
						}

						Neu_DataPointsSetDef.m_nPrimaryDeviceID = m_OldNewPrimaryDeviceIDPairs[Neu_DataPointsSetDef.m_nPrimaryDeviceID];
						
						// These Int16 and Int32 conversions throw OverflowException on
						// out-of-range source values; that exception is caught and rethrown with
						// this method's prefix.
						Neu_DataPointsSetDef.m_sDataPointsSetNumber = Convert.ToInt16(DataReader["uiwDataPointsSetNumber"]);
						Neu_DataPointsSetDef.m_sNumberOfDataPoints = Convert.ToInt16(DataReader["uiwNumberOfDataPoints"]);
						Neu_DataPointsSetDef.m_bIsLevelToFlow = Convert.ToBoolean(DataReader["bIsLevelToFlow"]);
						Neu_DataPointsSetDef.m_nLevelUnitID = Convert.ToInt32(DataReader["uilLevelUnitID"]);
						Neu_DataPointsSetDef.m_nDataUnitID = Convert.ToInt32(DataReader["uilDataUnitID"]);

						DataPointSets.Add(Neu_DataPointsSetDef);
					}
				}

				int i = 1;

				foreach (DataPointsSetDef Neu_DataPointsSetDef in DataPointSets)
				{
					if (m_Cancel == true)
					{
						break;
					}

					UpdateStatusCtrl("Populating tblDataPointsSets - " + Convert.ToString(i++) + "/" + Convert.ToString(DataPointSets.Count));

					IIdentityCommand IdentityCommand = destination_database_.CreateIdentityCommand(
						"INSERT INTO tblDataPointsSets ( " +
						"%uilDataPointsSetID%, " +
						"uilPrimaryDeviceID, " +
						"uiwDataPointsSetNumber, " +
						"uiwNumberOfDataPoints, " +
						"bIsLevelToFlow, " +
						"uilLevelUnitID, " +
						"uilDataUnitID ) " +
						"VALUES ( %%, " +
						Neu_DataPointsSetDef.m_nPrimaryDeviceID + ", " +
						Neu_DataPointsSetDef.m_sDataPointsSetNumber + ", " +
						Neu_DataPointsSetDef.m_sNumberOfDataPoints + ", " +
						destination_database_.FormatBoolean(Neu_DataPointsSetDef.m_bIsLevelToFlow) + ", " +
						Neu_DataPointsSetDef.m_nLevelUnitID + ", " +
						Neu_DataPointsSetDef.m_nDataUnitID + ")");

					// The source set ID keys the new identity so the data point rows can be moved
					// to their new parent.
					long Neu_nDataPointsSetID = Convert.ToInt64(IdentityCommand.Execute(tg.Trans));

					m_OldNewDataPointsSetsIDPairs.Add(Neu_DataPointsSetDef.m_nDataPointsSetID, Neu_nDataPointsSetID);
				}
			}
			catch (Exception e)
			{
				throw new Exception("Populate_tblDataPointsSets - " + e.Message);
			}
		}

		/// <summary>
		/// Copies every data point under its new set ID. DataPointsSetDef is reused here as a
		/// carrier for one point. No identity is captured, because nothing in this code refers to
		/// points by ID.
		/// </summary>
		private void Populate_tblDataPoints(TransGuard tg)
		{
			try
			{
				LogTraceMessage("Populate_tblDataPoints");

				UpdateStatusCtrl("Populating tblDataPoints");

				if (!IsSourceDbTableName("tblDataPoints"))
				{
					return;
				}

				List<DataPointsSetDef> DataPoints = new List<DataPointsSetDef>();

				using (IDataReader DataReader = source_database_.CreateSQLCommand(
					"SELECT * FROM tblDataPoints").ExecuteReader(null))
				{
					while (DataReader.Read())
					{
						if (m_Cancel == true)
						{
							break;
						}

						DataPointsSetDef Neu_DataPointsSetDef = new DataPointsSetDef();

						Neu_DataPointsSetDef.m_nDataPointsSetID = Convert.ToInt64(DataReader["uilDataPointsSetID"]);

						// A point whose set was skipped or unmapped is logged, then either throws
						// or is dropped.
						if (!m_OldNewDataPointsSetsIDPairs.ContainsKey(Neu_DataPointsSetDef.m_nDataPointsSetID))
						{
							LogErrorMessage("Populate_tblDataPoints - Failed to find DataPointsSetsID");

							if (m_IgnoreProblems == false)
							{
								throw new Exception("Failed to find DataPointsSetsID");
							}

							continue;
						}

						Neu_DataPointsSetDef.m_nDataPointsSetID = m_OldNewDataPointsSetsIDPairs[Neu_DataPointsSetDef.m_nDataPointsSetID];

						Neu_DataPointsSetDef.m_dLevelPoint = Convert.ToDouble(DataReader["dLevelPoint"]);
						Neu_DataPointsSetDef.m_dDataPoint = Convert.ToDouble(DataReader["dDataPoint"]);

						DataPoints.Add(Neu_DataPointsSetDef);
					}
				}

				int i = 1;

				foreach (DataPointsSetDef Neu_DataPointsSetDef in DataPoints)
				{
					if (m_Cancel == true)
					{
						break;
					}

					UpdateStatusCtrl("Populating tblDataPoints - " + Convert.ToString(i++) + "/" + Convert.ToString(DataPoints.Count));

					// A plain insert: only the remapped set ID and the two formatted doubles are
					// written.
					destination_database_.CreateSQLCommand(
						"INSERT INTO tblDataPoints ( uilDataPointsSetID, dLevelPoint, dDataPoint ) " +
						"VALUES ( " +
						Neu_DataPointsSetDef.m_nDataPointsSetID + ", " +
						destination_database_.FormatDouble(Neu_DataPointsSetDef.m_dLevelPoint) + ", " +
						destination_database_.FormatDouble(Neu_DataPointsSetDef.m_dDataPoint) + ")"
						).ExecuteNonQuery(tg.Trans);
				}
			}
			catch (Exception e)
			{
				throw new Exception("Populate_tblDataPoints - " + e.Message);
			}
		}

		/// <summary>
		/// Copies alarm generation rows, swapping each SiteID through m_OldNewSiteIDPairs. Rows
		/// without a mapping throw or are skipped, depending on m_IgnoreProblems.
		/// </summary>
		private void Populate_tblAlarmGeneration(TransGuard tg)
		{
			try
			{
				LogTraceMessage("Populate_tblAlarmGeneration");

				UpdateStatusCtrl("Populating tblAlarmGeneration");

				if (!IsSourceDbTableName("tblAlarmGeneration"))
				{
					return;
				}

				List<CAlarmsData> AlarmInfo = new List<CAlarmsData>();

				using (IDataReader DataReader = source_database_.CreateSQLCommand(
					"SELECT * FROM tblAlarmGeneration").ExecuteReader(null))
				{
					while (DataReader.Read())
					{
						if (m_Cancel == true)
						{
							break;
						}

						CAlarmsData Neu_CAlarmsData = new CAlarmsData();

						Neu_CAlarmsData.m_nSiteID = new SiteID(Convert.ToInt64(DataReader["uilSiteID"]));

						if (!m_OldNewSiteIDPairs.ContainsKey(Neu_CAlarmsData.m_nSiteID))
						{
							LogErrorMessage("Populate_tblAlarmGeneration - Failed to find SiteID");

							if (m_IgnoreProblems == false)
							{
								throw new Exception("Failed to find SiteID");
							}

							continue;
						}

						Neu_CAlarmsData.m_nSiteID = m_OldNewSiteIDPairs[Neu_CAlarmsData.m_nSiteID];

						// The Int16 value is cast straight to the enum; no check is made that it
						// is a defined member.
						Neu_CAlarmsData.m_eTimeSpan = (ENUM_SITE_NOT_CONNECTED_TIME_SPAN_EX)Convert.ToInt16(DataReader["eTimeSpan"]);

						Neu_CAlarmsData.m_bAlarmSent = Convert.ToBoolean(DataReader["bAlarmSent"]);

						AlarmInfo.Add(Neu_CAlarmsData);
					}
				}

				int i = 1;

				foreach (CAlarmsData Neu_CAlarmsData in AlarmInfo)
				{
					if (m_Cancel == true)
					{
						break;
					}

					UpdateStatusCtrl("Populating tblAlarmGeneration - " + Convert.ToString(i++) + "/" + Convert.ToString(AlarmInfo.Count));

					// Unlike the other inserts, bAlarmSent is written as a literal 1 or 0 rather
					// than through FormatBoolean.
					destination_database_.CreateSQLCommand(
						"INSERT INTO tblAlarmGeneration (eTimeSpan, uilSiteID, bAlarmSent) " +
						"VALUES (" +
						Convert.ToInt16(Neu_CAlarmsData.m_eTimeSpan).ToString() + ", " +
						Neu_CAlarmsData.m_nSiteID + ", " +
						((Neu_CAlarmsData.m_bAlarmSent == true) ? 1 : 0).ToString() + ")"
						).ExecuteNonQuery(tg.Trans);
				}
			}
			catch (Exception e)
			{
				throw new Exception("Populate_tblAlarmGeneration - " + e.Message);
			}

		}

		/// <summary>
		/// Copies alarm notification contacts under their new SiteID. Name, email and SMS text are
		/// passed as parameters instead of being concatenated into the SQL.
		/// </summary>
		private void Populate_tblAlarmNotification(TransGuard tg)
		{
			try
			{
				LogTraceMessage("Populate_tblAlarmNotification");

				UpdateStatusCtrl("Populating tblAlarmNotification");

				if (!IsSourceDbTableName("tblAlarmNotification"))
				{
					return;
				}

				List<CAlarmInfo> AlarmInfo = new List<CAlarmInfo>();

				using (IDataReader DataReader = source_database_.CreateSQLCommand(
					"SELECT * FROM tblAlarmNotification").ExecuteReader(null))
				{
					while (DataReader.Read())
					{
						if (m_Cancel == true)
						{
							break;
						}

						CAlarmInfo Neu_CAlarmInfo = new CAlarmInfo();

						Neu_CAlarmInfo.m_nSiteID = new SiteID(Convert.ToInt64(DataReader["uilSiteID"]));

						if (!m_OldNewSiteIDPairs.ContainsKey(Neu_CAlarmInfo.m_nSiteID))
						{
							LogErrorMessage("Populate_tblAlarmNotification - Failed to find SiteID");

							if (m_IgnoreProblems == false)
							{
								throw new Exception("Failed to find SiteID");
							}

							continue;
						}

						Neu_CAlarmInfo.m_nSiteID = m_OldNewSiteIDPairs[Neu_CAlarmInfo.m_nSiteID];

						Neu_CAlarmInfo.m_strName = Convert.ToString(DataReader["sName"]);
						Neu_CAlarmInfo.m_strEmail = Convert.ToString(DataReader["sEmail"]);
						// The sSMSText column is stored in the m_strSMSEmail field and written
						// back from it to sSMSText below.
						Neu_CAlarmInfo.m_strSMSEmail = Convert.ToString(DataReader["sSMSText"]);

						AlarmInfo.Add(Neu_CAlarmInfo);
					}
				}

				int i = 1;

				foreach (CAlarmInfo Neu_CAlarmInfo in AlarmInfo)
				{
					if (m_Cancel == true)
					{
						break;
					}

					UpdateStatusCtrl("Populating tblAlarmNotification - " + Convert.ToString(i++) + "/" + Convert.ToString(AlarmInfo.Count));

					// Parameter names are formatted for the destination database's syntax and made
					// again for each row's new command.
					string NameParamName = destination_database_.FormatParameter("nameparam");
					string EmailParamName = destination_database_.FormatParameter("emailparam");
					string SMSTextParamName = destination_database_.FormatParameter("smstextparam");

					ISQLCommand InsertCommand = destination_database_.CreateSQLCommand(
						"INSERT INTO tblAlarmNotification (uilSiteID, sName, sEmail, sSMSText) " +
						"VALUES (" +
						Neu_CAlarmInfo.m_nSiteID + ", " +
						NameParamName + ", " +
						EmailParamName + ", " +
						SMSTextParamName + ")");

					InsertCommand.AddString(NameParamName, Neu_CAlarmInfo.m_strName);
					InsertCommand.AddString(EmailParamName, Neu_CAlarmInfo.m_strEmail);
					InsertCommand.AddString(SMSTextParamName, Neu_CAlarmInfo.m_strSMSEmail);

					InsertCommand.ExecuteNonQuery(tg.Trans);
				}
			}
			catch (Exception e)
			{
				throw new Exception("Populate_tblAlarmNotification - " + e.Message);
			}
		}

		/// <summary>
		/// Moves graphs by one of three paths. Excel sources do nothing. Access sources load every
		/// IGD file from the processor's original folder into the destination and map file name to
		/// GraphID. Other sources copy the blobs in tblGraph into Graphs and map old GraphID to
		/// new.
		/// </summary>
		private void Populate_Graphs(TransGuard tg)
		{
			try
			{
				LogTraceMessage("Populate_Graphs");

				UpdateStatusCtrl("Processing graphs table");
				
				if (source_database_.DatabaseType == DatabaseType.Excel)// this is not supported as a source database
				{
					return;
				}

				// read from MDB is different to that of .dat & .sql
				// MDB is read from a folder containing IGD files, each of which is stored in the destination database
				if (source_database_.DatabaseType == DatabaseType.Access) // MDB
				{					
					// The cast assumes databaseProcessor_ is an MDBDatabaseProcessor whenever the
					// source is Access. A failed cast lands in the catch below, which only logs
					// it.
					string igdFilesIGDFolderPath = ((MDBDatabaseProcessor)databaseProcessor_).OriginalDirectory;

					Graph graph = new Graph(destination_database_);

					DirectoryInfo di = new DirectoryInfo(igdFilesIGDFolderPath);
					foreach (FileInfo file in di.GetFiles())
					{
						// ToUpper makes the match case-insensitive, so "flow.igd" is included.
						if (file.Extension.ToUpper() == ".IGD")
						{
							string igdFilePath = igdFilesIGDFolderPath + "\\" + file.Name;

							// Starts at -1; FileToDB sets the real ID through the ref argument.
							GraphID newGraphID = new GraphID(-1);

							graph.FileToDB(tg.Trans, igdFilePath, "", ref newGraphID);

							// The key is the file name without its extension; "Pump1.IGD" becomes
							// "Pump1". Adding a key that is already present throws.
							m_IGDFileNameGraphIDPairs.Add(
								file.Name.Substring(0, file.Name.Length - file.Extension.Length),
								newGraphID);
						}
					}

					return;
				}
				
				// .sql and .dat
				LogTraceMessage("Populate_Graphs");

				// Only the old-to-new graph map is cleared here; m_IGDFileNameGraphIDPairs is left
				// as is on this path.
				m_OldNewGraphIDPairs.Clear();

				List<GraphInfoStruct> GraphInfo = new List<GraphInfoStruct>();

				ISQLCommand cmdTblGraph = source_database_.CreateSQLCommand("SELECT * FROM tblGraph");

				using (IDataReader DataReader = cmdTblGraph.ExecuteReader(null))
				{
					while (DataReader.Read())
					{
						if (m_Cancel == true)
						{
							break;
						}

						GraphInfoStruct Neu_CGraph = new GraphInfoStruct();

						Neu_CGraph.NodeID = new GraphID(Convert.ToInt32(DataReader["uilNodeID"]));

						// Ordinal 1 means the blob must be the second column of SELECT *. Under
						// IDataRecord, calling GetBytes with a null buffer returns the field's
						// full length, which sizes the array for the full read on the next call.
						int MaxSize = Convert.ToInt32(DataReader.GetBytes(1, 0, null, 0, 0));

						Neu_CGraph.GraphData = new byte[MaxSize];

						DataReader.GetBytes(1, 0, Neu_CGraph.GraphData, 0, MaxSize);

						GraphInfo.Add(Neu_CGraph);
					}
				}

				int i = 1;

				// Formatted once and reused, since each insert builds its own command and binds
				// its own blob.
				string graphDataParamName = destination_database_.FormatParameter("blobparam");

				foreach (GraphInfoStruct Neu_CGraph in GraphInfo)
				{
					if (m_Cancel == true)
					{
						break;
					}

					UpdateStatusCtrl("Populating Graphs - " + Convert.ToString(i++) + "/" + Convert.ToString(GraphInfo.Count));

					IIdentityCommand cmdInsertGraph = destination_database_.CreateIdentityCommand("INSERT INTO Graphs (%ID%, Graph, Username) VALUES (%%, " + graphDataParamName + ", NULL)");

					cmdInsertGraph.AddBlob(graphDataParamName, Neu_CGraph.GraphData);

					// The new identity is converted with ToInt32, so IDs above Int32.MaxValue
					// would overflow and end in the catch below.
					GraphID Neu_nGraphID = new GraphID(Convert.ToInt32(cmdInsertGraph.Execute(tg.Trans)));

					m_OldNewGraphIDPairs.Add(Neu_CGraph.NodeID, Neu_nGraphID);
				}
			}
			catch (Exception e)
			{
				// Unlike the other methods, this one only logs the failure and returns. The
				// conversion goes on with any graphs already inserted in the transaction and the
				// maps filled so far.
				Logger.LogInfo("Populate_Graphs - " + e.Message);
			}
		}

		/// <summary>
		/// Appends to OrderedNodeList, depth first, each node whose parent is ParentID, each
		/// followed at once by its own descendants. For example, if A and C are children of P and B
		/// is a child of A, the output is A, B, C. Nodes whose parent chain never reaches ParentID
		/// are left out. Each level rescans the whole unordered list.
		/// </summary>
		private static void OrderNodeList(
			ref List<CNodeEx> OrderedNodeList, List<CNodeEx> UnorderedNodeList, NodeID ParentID)
		{
			foreach (CNodeEx CNodeEx_data in UnorderedNodeList)
			{
				if (CNodeEx_data.m_nParentID == ParentID)
				{
					OrderedNodeList.Add(CNodeEx_data);
					OrderNodeList(ref OrderedNodeList, UnorderedNodeList, CNodeEx_data.m_nNodeID);
				}
			}
		}
	}
}
