/*
 * Finds or removes rows in the data, unit and node tables that reference nothing or are referenced
 * by nothing. Operation_DetectOrphans_Fix deletes Data rows whose data set, unit or parent is
 * gone. It then deletes extended event and MGD rows no longer named by a Data row of their type,
 * repeating whole passes until a pass deletes nothing. Operation_DetectOrphans_Test only reads: it
 * runs a fixed series of NOT IN queries over sysprocs, data sets, devices, sites, modules, graphs,
 * schedules, nodes and units, logging every hit and returning false if any query returned a row.
 */
using System;
using System.Data;
using LorsaNor;

namespace DBAnalyzer8Lib
{
	/// <summary>
	/// Delete unreferenced data set info
	/// </summary>
	public class Operation_DetectOrphans_Fix : OperationBase, IOperation
	{
		public Operation_DetectOrphans_Fix()
			: base("ORPD", "Delete unreferenced (orphaned) database data elements")
		{ }

		/// <summary>
		/// Always returns true, so the outcome shows only in the deletions and log lines. There is
		/// no catch here, so an exception from a statement propagates to the caller.
		/// </summary>
		public bool Run(IDatabaseConnection conn, Logger log)
		{
			int totalCount = 0;

			// Deleting Data rows can orphan other rows, such as children whose ParentID named a
			// deleted row and extended rows no longer referenced, so whole passes repeat until one
			// deletes nothing. For example, a pass removing 4 Data rows and 2 MGD rows gives
			// totalCount 6 and triggers another pass, and a following pass that removes 0 ends the
			// loop.
			do
			{
				log.Log("*** START PASS");
				// Reset each pass so the loop condition sees only this pass's deletions.
				totalCount = 0;

				// Look for dataset references to non-existant tables
				string sql = "DELETE FROM Data WHERE DataSetID NOT IN " +
				"(SELECT uilDataSetID FROM tblDataSets)";
				// Each statement's affected-row count is summed into totalCount, but only non-zero
				// counts are logged, so a pass with no deletions logs just its start marker.
				int count = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
				if (count > 0)
				{
					log.Log("sql: {0}, records changed: {1}", sql, count);
				}
				totalCount += count;

				sql = "DELETE FROM Data WHERE UnitID NOT IN (SELECT ID FROM Units)";
				count = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
				if (count > 0)
				{
					log.Log("sql: {0}, records changed: {1}", sql, count);
				}
				totalCount += count;

				// Detect data/parent references to non-existant tables
				sql = "DELETE FROM Data WHERE ParentID NOT IN (SELECT ID FROM Data)";
				count = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
				if (count > 0)
				{
					log.Log("sql: {0}, records changed: {1}", sql, count);
				}
				totalCount += count;

				// event extended tables have no link in them back to the main data table
				sql = "DELETE FROM ExtendedEventInfo WHERE ID NOT IN (SELECT ExtendedInfoID FROM Data WHERE ExtendedInfoType = " +
			Convert.ToInt16(ExtendedDataInfoType.EVENT).ToString() + ")";
				// The enum is converted to its Int16 number and spliced into the SQL text. An
				// extended event row survives only if some Data row of the event type names its
				// ID.
				count = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
				if (count > 0)
				{
					log.Log("sql: {0}, records changed: {1}", sql, count);
				}
				totalCount += count;

				// Runs after the Data deletions in the same pass, so MGD rows whose only
				// referencing Data rows were just removed go now rather than in a later pass.
				sql = "DELETE FROM ExtendedDataInfoMGD WHERE ID NOT IN (SELECT ExtendedInfoID FROM Data WHERE ExtendedInfoType = " +
			Convert.ToInt16(ExtendedDataInfoType.MGD).ToString() + ")";
				count = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
				if (count > 0)
				{
					log.Log("sql: {0}, records changed: {1}", sql, count);
				}
				totalCount += count;

			} while (totalCount > 0);

			// Reached only after a pass with zero deletions, so every run ends with this line even
			// when earlier passes removed rows.
			log.Log("No changes");
			return true;
		}
	}

	/// <summary>
	/// Detect unreferenced elements
	/// </summary>
	public class Operation_DetectOrphans_Test : OperationBase, IOperation
	{
		public Operation_DetectOrphans_Test()
			: base("ORP", "Look for unreferenced (orphaned) database elements (not data)")
		{ }

		/// <summary>
		/// Each query's rows are logged and set result to false, and every query runs regardless of
		/// earlier hits; nothing is modified.
		/// </summary>
		public bool Run(IDatabaseConnection conn, Logger log)
		{
			bool result = true;

			// Detect sysproc references to non-existant units
			string sql = "SELECT uilSysProcID FROM tblSysProcs WHERE UnitID NOT IN (SELECT ID FROM Units)";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["uilSysProcID"]);
					log.Log("Sysproc ID {0} is not in the units table", id);
					result = false;
				}
			}

			// Detect sysproc references to non-existant tables
			sql = "SELECT uilDataSetID FROM tblDataSets WHERE uilSysProcID NOT IN (SELECT uilSysProcID FROM tblSysProcs)";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["uilDataSetID"]);
					log.Log("Data set ID {0} references a sysproc that does not exist", id);
					result = false;
				}
			}

			// Detect device references to non-existant sysprocs
			sql = "SELECT uilPrimaryDeviceID FROM tblPrimaryDevices WHERE uilSysProcID NOT IN (SELECT uilSysProcID FROM tblSysProcs)";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["uilPrimaryDeviceID"]);
					log.Log("Primary device ID {0} references a sysproc that does not exist", id);
					result = false;
				}
			}

			// Detect site references to non-existant node links
			sql = "SELECT ID FROM Sites WHERE ID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" +
				Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_SITE).ToString() + ")";
			// A site counts as linked if any Nodes row of the site type has its ID as Pointer. The
			// same pattern with other node types covers devices, modules, MGD devices, graphs,
			// schedules, scheduled items and data sets below.
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Site ID {0} is not linked into the node tree", id);
					result = false;
				}
			}

			// Detect device references to non-existant node links
			sql = "SELECT ID FROM Devices WHERE ID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" +
				Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE).ToString() + ")";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Device ID {0} is not linked into the node tree", id);
					result = false;
				}
			}

			// Detect module references to non-existant node links
			sql = "SELECT ID FROM Modules WHERE ID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" +
				Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE).ToString() + ")";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Module ID {0} is not linked into the node tree", id);
					result = false;
				}
			}

			// Detect pulse doppler references to non-existant node links
			sql = "SELECT ID FROM MGDDevices WHERE ID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" +
				Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_MGD).ToString() + ")";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Pulse doppler ID {0} is not linked into the node tree", id);
					result = false;
				}
			}

			// Detect graph references to non-existant node links
			sql = "SELECT ID FROM Graphs WHERE ID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" +
				Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH).ToString() + ")";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Graph ID {0} is not linked into the node tree", id);
					result = false;
				}
			}

			// Detect scheduled time references to non-existant node links
			sql = "SELECT uilScheduleID FROM tblSchedules WHERE uilScheduleID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" +
				Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME).ToString() + ")";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["uilScheduleID"]);
					log.Log("Scheduled time ID {0} is not linked into the node tree", id);
					result = false;
				}
			}

			// Detect scheduled task references to non-existant node links
			sql = "SELECT uilScheduledItemID FROM tblScheduledItems WHERE uilScheduledItemID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" +
				Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK).ToString() + ")";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["uilScheduledItemID"]);
					log.Log("Scheduled task ID {0} is not linked into the node tree", id);
					result = false;
				}
			}

			// Detect data set references to non-existant node links
			sql = "SELECT uilDataSetID FROM tblDataSets WHERE uilDataSetID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" +
				Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET).ToString() + ")";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["uilDataSetID"]);
					log.Log("Data set ID {0} is not linked into the node tree", id);
					result = false;
				}
			}

			// Detect node references to non-existant parent nodes
			sql = "SELECT ID FROM Nodes WHERE ParentID NOT IN (SELECT ID FROM Nodes) AND ParentID <> -1";
			// Rows whose ParentID is -1 are excluded by the query and node ID 1 is skipped in
			// code, so neither is ever reported.
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					if (id == 1)
					{
						continue;
					}
					log.Log("Node ID {0} references a parent node that does not exist", id);
					result = false;
				}
			}

			// Detect unit references to non-existant sites
			sql = "SELECT ID FROM Units WHERE SiteID NOT IN (SELECT ID FROM Sites)";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Unit ID {0} references a site that does not exist", id);
					result = false;
				}
			}

			// Detect unit references to non-existant modules
			sql = "SELECT ID FROM Units WHERE UnitPointer NOT IN (SELECT ID FROM Modules) AND UnitType = " +
				Convert.ToInt16(UNIT_TYPE.MODULE).ToString();
			// UnitPointer names a row in a different table depending on UnitType, so each check
			// filters to one type. A module-type unit whose pointer matches only a Devices ID is
			// still reported here.
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Unit ID {0} references a module that does not exist", id);
					result = false;
				}
			}

			// Detect unit references to non-existant devices
			sql = "SELECT ID FROM Units WHERE UnitPointer NOT IN (SELECT ID FROM Devices) AND UnitType = " +
				Convert.ToInt16(UNIT_TYPE.DEVICE).ToString();
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Unit ID {0} references a device that does not exist", id);
					result = false;
				}
			}

			// Detect unit references to non-existant pulse doppler meters
			sql = "SELECT ID FROM Units WHERE UnitPointer NOT IN (SELECT ID FROM MGDDevices) AND UnitType = " +
				Convert.ToInt16(UNIT_TYPE.MGD).ToString();
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Unit ID {0} references a pulse doppler device that does not exist", id);
					result = false;
				}
			}

			// Detect unit references to non-existant signature meters
			try
			{
				// Any exception from this query, including one raised while rows are being read,
				// is caught below. Rows already logged stay logged and result keeps its value, so
				// a missing CMDevices table does not fail the check.
				sql = "SELECT ID FROM Units WHERE UnitPointer NOT IN (SELECT ID FROM CMDevices) AND UnitType = " +
					Convert.ToInt16(UNIT_TYPE.CMDEVICE).ToString();
				using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
				{
					while (reader.Read())
					{
						long id = Convert.ToInt64(reader["ID"]);
						log.Log("Unit ID {0} references a Signature meter that does not exist", id);
						result = false;
					}
				}
			}
			catch (Exception)
			{
				//old database
			}

			// Detect orphaned module units
			sql = "SELECT ID FROM Modules WHERE ID NOT IN (SELECT UnitPointer FROM Units WHERE UnitType=" +
				Convert.ToInt16(UNIT_TYPE.MODULE).ToString() + ")";
			// These checks run in the reverse direction: a module, device, MGD or CMDevices row is
			// reported when no unit of the matching type points at it.
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Module ID {0} is not in the Units table", id);
					result = false;
				}
			}

			// Detect orphaned device units
			sql = "SELECT ID FROM Devices WHERE ID NOT IN (SELECT UnitPointer FROM Units WHERE UnitType=" +
				Convert.ToInt16(UNIT_TYPE.DEVICE).ToString() + ")";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Device ID {0} is not in the Units table", id);
					result = false;
				}
			}

			// Detect orphaned pulse doppler units
			sql = "SELECT ID FROM MGDDevices WHERE ID NOT IN (SELECT UnitPointer FROM Units WHERE UnitType=" +
				Convert.ToInt16(UNIT_TYPE.MGD).ToString() + ")";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Pulse doppler ID {0} is not in the Units table", id);
					result = false;
				}
			}

			// Detect orphaned signature meter units
			try
			{
				sql = "SELECT ID FROM CMDevices WHERE ID NOT IN (SELECT UnitPointer FROM Units WHERE UnitType=" +
					Convert.ToInt16(UNIT_TYPE.CMDEVICE).ToString() + ")";
				using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
				{
					while (reader.Read())
					{
						long id = Convert.ToInt64(reader["ID"]);
						log.Log("Signature ID {0} is not in the Units table", id);
						result = false;
					}
				}
			}
			catch (Exception)
			{
				//old database
			}
			// False if any query that completed returned a row; the method only reports and
			// repairs nothing.
			return result;
		}
	}
}
