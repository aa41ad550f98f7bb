/*
 * Checks that each Data row tied to a pulse-doppler ensemble points at a readable
 * ExtendedDataInfoMGD blob whose embedded timestamp equals the row's AcquisitionTime. Run first
 * decodes every ensemble into a dictionary keyed by ID, storing null for NULL, empty or invalid
 * blobs. It then preloads unit-to-site and data-set-to-name lookups, used only to make mismatch
 * messages readable. Finally it walks the qualifying Data rows and logs each missing, null or
 * time-mismatched reference. Every problem is logged without stopping the scan, and any one of
 * them makes Run return false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LorsaNor;

namespace DBAnalyzer8Lib
{
	/// <summary>
	/// Compare pulse-doppler data ensembles to SQL record
	/// </summary>
	public class Operation_CompareDataToPulseDopplerExtendedInfo : OperationBase, IOperation
	{
		public Operation_CompareDataToPulseDopplerExtendedInfo()
			: base("PVDE", "Compare pulse doppler data reading to ensemble contents")
		{ }

		public bool Run(IDatabaseConnection conn, Logger log)
		{
			// Starts true and is only ever set to false, so a single bad ensemble or reference
			// fails the whole check.
			bool result = true;

			// First grab all the actual ensembles for comparison
			Dictionary<long, Telnovex.NORVIVOIntegration.NORVIVODataReading> allMgRecords =
				new Dictionary<long, Telnovex.NORVIVOIntegration.NORVIVODataReading>();
			string sql = "SELECT ID, ReferenceCount, ExtendedInfo FROM ExtendedDataInfoMGD ORDER BY ID";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long thisOne = Convert.ToInt64(reader["ID"]);
					Telnovex.NORVIVOIntegration.NORVIVODataReading reading = null;
					if (reader.IsDBNull(2) == false)
					{
						// retrieve and check the ensemble
						long byteSz = reader.GetBytes(2, 0, null, 0, Int32.MaxValue);
						// GetBytes with a null buffer returns the field's length without copying
						// anything. A zero-length blob skips decoding and leaves reading null, the
						// same as a NULL column.
						if (byteSz > 0)
						{
							var blob = new byte[byteSz];
							reader.GetBytes(2, 0, blob, 0, blob.Length);
							reading = new Telnovex.NORVIVOIntegration.NORVIVODataReading();
							// The blob is fed in one byte at a time and validity is judged only
							// after the last byte. A 10-byte blob makes 10 AddByte calls before
							// IsValid is read.
							for (int idx = 0; idx < blob.Length; ++idx)
							{
								reading.AddByte(blob[idx]);
							}
							if (reading.IsValid == false)
							{
								log.Log("ExtendedDataInfoMGD ID {0} is not a valid ensemble (checksum failure)", thisOne);
								// Invalid ensembles are stored as null rather than left out, so a
								// Data row pointing at one is reported below as referencing a NULL
								// record, not a missing one.
								reading = null;
								result = false;
							}
						}
					}
					// Every ExtendedDataInfoMGD row gets an entry, null or not, which lets the
					// later walk tell a missing ID from an unusable one; Dictionary.Add throws if
					// an ID repeats.
					allMgRecords.Add(thisOne, reading);
				}
			}

			// Preload siteid data for reference
			Dictionary<long, string> siteIdCache = new Dictionary<long, string>();
			sql = "SELECT UnitID, SiteID FROM MGDDevices";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					// Used only for log text; Add throws ArgumentException if two MGDDevices rows
					// share a UnitID.
					siteIdCache.Add(Convert.ToInt64(reader["UnitID"]), Convert.ToString(reader["SiteID"]));
				}
			}

			// Preload data set data for reference
			Dictionary<long, string> dataSetCache = new Dictionary<long, string>();
			sql = "SELECT tblDataSets.uilDataSetID AS ID, tblSysProcs.sSysProcName AS Name " +
				"FROM tblDataSets, tblSysProcs WHERE tblDataSets.uilSysProcID = tblSysProcs.uilSysProcID";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					dataSetCache.Add(Convert.ToInt64(reader["ID"]), Convert.ToString(reader["Name"]));
				}
			}

			// second: walk Data records, referencing ensemble data
			sql = "SELECT ID, AcquisitionTime, UnitID, DataSetID, ExtendedInfoType, ExtendedInfoID " +
				"FROM Data WHERE ExtendedInfoType = 1 AND ExtendedInfoID IS NOT NULL ORDER BY ID";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					long mgdId = Convert.ToInt64(reader["ExtendedInfoID"]);
					// Checked before the other columns are converted, so a dangling reference is
					// logged and skipped without reading them.
					if (allMgRecords.ContainsKey(mgdId) == false)
					{
						log.Log("Data ID {0} references ExtendedDataInfoMGD ID {1} which is not found in the database", id, mgdId);
						result = false;
						continue;
					}
					DateTime ts = Convert.ToDateTime(reader["AcquisitionTime"]);
					long unitId = Convert.ToInt64(reader["UnitID"]);
					long dataSet = Convert.ToInt64(reader["DataSetID"]);
					Telnovex.NORVIVOIntegration.NORVIVODataReading read = allMgRecords[mgdId];
					if (read == null)
					{
						log.Log("Data ID {0} references ExtendedDataInfoMGD ID {1} which is NULL", id, mgdId);
						result = false;
						continue;
					}
					DateTime ensTS = read.Timestamp;
					// DateTime equality compares ticks only, so a difference of a single tick is
					// reported and the Kind of either value is ignored.
					if (ts != ensTS)
					{
						// A unit or data set that was not preloaded is logged with an empty name.
						string siteName, dataSetName;
						siteIdCache.TryGetValue(unitId, out siteName);
						dataSetCache.TryGetValue(dataSet, out dataSetName);
						// Placeholder numbers follow argument order, so {2} is the ensemble time
						// and {3} the ensemble ID, even though they appear in the other order in
						// the text.
						log.Log("Data ID {0} acquisition time of {1} does not match ExtendedDataInfoMGD ID {3} time of {2}, for unitID {4}({5}), dataSetID {6}({7})",
							id, ts, ensTS, mgdId, unitId, siteName, dataSet, dataSetName);
						result = false;
					}
				}
			}

			return result;
		}
	}
}
