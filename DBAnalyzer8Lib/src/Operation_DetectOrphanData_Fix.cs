/*
 * Removes unreferenced configuration rows from the database by running a fixed sequence of DELETE
 * statements, and repeats the whole sequence until one pass deletes nothing. Each pass works in a
 * set order: first system processes and what hangs off them, then the element tables that must be
 * pointed at by a Nodes row of the matching type, then nodes whose parent is gone, then Units
 * whose site or typed target is gone, and last the element tables that no Units row points at.
 * Deletions late in a pass can orphan rows that were checked earlier, so the outer loop runs again
 * until the pass total is zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;

using LorsaNor;
using Utility;

namespace DBAnalyzer8Lib
{
    public class Operation_DetectOrphanData_Fix : OperationBase, IOperation
    {

        public Operation_DetectOrphanData_Fix() : base("ORP", "Delete unreferenced (orphaned) database elements (not data)") { }

        /// <summary>
        /// Returns true whenever it reaches the end. An exception from any statement outside the
        /// two try blocks propagates to the caller and stops the remaining statements.
        /// </summary>
        public bool Run(IDatabaseConnection conn, Logger log)
        {

            // Holds the total rows deleted in the current pass. It is reset at the start of every
            // pass and tested by the do-while, so the method stops only after a pass in which
            // every statement reported zero rows.
            int count = 0;
            do
            {
                log.Log("*** START PASS");
                count = 0;

                // System processes go first because they hang off Units. If a Units row is deleted
                // later in this pass, its system processes stay until the next pass removes them
                // here.
                string sql = 
                    "DELETE FROM "
                    + "tblSysProcs "
                    + "WHERE "
                    + "UnitID NOT IN (SELECT ID FROM Units)";
                // ExecuteNonQuery returns the affected row count. That count is logged only when
                // it is nonzero, and it is always added to count.
                int records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if ( records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;
                
                // Depends on the statement above: data sets of system processes deleted just above
                // are caught in the same pass.
                sql =
                    "DELETE FROM "
                    + "tblDataSets "
                    + "WHERE "
                    + "uilSysProcID NOT IN (SELECT uilSysProcID FROM tblSysProcs)";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;


                // Primary device IDs are read into memory before anything is deleted. The data
                // point sets and data points are found through these IDs, and the device rows
                // themselves are removed last.
                sql =
                    "SELECT uilPrimaryDeviceID FROM "
                    + "tblPrimaryDevices "
                    + "WHERE "
                    + "uilSysProcID NOT IN (SELECT uilSysProcID FROM tblSysProcs)";
                ISQLCommand cmdd = conn.CreateSQLCommand(sql);
                List<Int64> PDIDs = new List<Int64>();
                using (IDataReader odr = cmdd.ExecuteReader(null))
                    while (odr.Read()) PDIDs.Add(Convert.ToInt64(odr["uilPrimaryDeviceID"]));

                // Builds the comma list that goes into the IN clauses. For IDs 4 and 9 this gives
                // "4,9", so later statements read IN (4,9).
                string olstpds = string.Join(",", PDIDs);

                // An empty list would produce IN (), so the dependent lookups and deletes run only
                // when at least one orphaned device was found.
                if (PDIDs.Count > 0)
                {

                    // Collects the data point set IDs of the orphaned devices so their data points
                    // can be deleted before the sets.
                    sql = "SELECT uilDataPointsSetID FROM tblDataPointsSets WHERE uilPrimaryDeviceID IN (" + olstpds + ")";
                    ISQLCommand cmdk = conn.CreateSQLCommand(sql);
                    List<Int64> DPSIDs = new List<Int64>();
                    using (IDataReader odk = cmdk.ExecuteReader(null))
                        while (odk.Read()) DPSIDs.Add(Convert.ToInt64(odk["uilDataPointsSetID"]));

                    string olstdps = string.Join(",", DPSIDs);



                    if (DPSIDs.Count > 0)
                    {
                        // Rows go child first: data points, then their sets, then the primary
                        // devices. As a result no step leaves data points whose set row is already
                        // gone.
                        sql = "DELETE FROM tblDataPoints WHERE uilDataPointsSetID IN (" + olstdps + ")";
                        records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                        log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                        count += records_changed;
                    }

                    if (!string.IsNullOrEmpty(olstdps))
                    {
                        sql = "DELETE FROM tblDataPointsSets WHERE uilDataPointsSetID IN (" + olstdps + ")";
                        records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                        if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                        count += records_changed;
                    }

                }

                // olstpds is empty exactly when PDIDs is, so this delete runs under the same
                // condition as the block above.
                if (!string.IsNullOrEmpty(olstpds))
                {
                    sql = "DELETE FROM tblPrimaryDevices WHERE uilPrimaryDeviceID IN (" + olstpds + ")";
                    records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                    if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                    count += records_changed;
                }


                // Each element table below keeps only rows whose ID appears as the Pointer of a
                // Nodes row with that table's node type. The enum value is cast to Int16 and
                // written into the SQL as a number. So a Sites ID that is pointed at only by a
                // node of another type is still deleted.
                sql =
                    "DELETE FROM "
                    + "Sites "
                    + "WHERE "
                    + "ID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" + Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_SITE).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                sql =
                    "DELETE FROM "
                    + "Devices "
                    + "WHERE "
                    + "ID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" + Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                sql =
                    "DELETE FROM "
                    + "Modules "
                    + "WHERE "
                    + "ID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" + Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                sql =
                    "DELETE FROM "
                    + "MGDDevices "
                    + "WHERE "
                    + "ID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" + Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_MGD).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                sql =
                    "DELETE FROM "
                    + "Graphs "
                    + "WHERE "
                    + "ID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" + Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                // The schedule and scheduled-item tables are matched the same way, using their own
                // ID columns, uilScheduleID and uilScheduledItemID, against Nodes.Pointer.
                sql =
                    "DELETE FROM "
                    + "tblSchedules "
                    + "WHERE "
                    + "uilScheduleID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" + Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                sql =
                    "DELETE FROM "
                    + "tblScheduledItems "
                    + "WHERE "
                    + "uilScheduledItemID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" + Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                // This is a second check on data sets. Besides needing a live system process
                // (checked above), each data set must also be pointed at by a dataset node.
                sql =
                    "DELETE FROM "
                    + "tblDataSets "
                    + "WHERE "
                    + "uilDataSetID NOT IN (SELECT Pointer FROM Nodes WHERE Nodes.Type=" + Convert.ToInt16(ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                // pass starts true so the first node sweep always runs. After that it stays true
                // only while a sweep deletes something.
                bool pass = true;

                // Each sweep removes one level of nodes whose parent row is missing, because their
                // children become orphans only after that delete. At most three levels go per
                // pass. For example, a five-level orphaned chain loses three levels here; count is
                // then above zero, so the next pass removes the other two.
                for (int  loops = 0; loops < 3 & pass; loops++)
                {

                    // Nodes with a ParentID of -1 are excluded, so this statement never removes
                    // them.
                    sql =
                        "DELETE FROM "
                        + "Nodes "
                        + "WHERE "
                        + "ParentID NOT IN (SELECT ID FROM Nodes) AND ParentID <> -1";

                    records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                    if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                    count += records_changed;

                    pass = records_changed > 0;
                }

                // Runs after the Sites delete earlier in this pass, so Units of sites removed in
                // this pass are removed now.
                sql =
                    "DELETE FROM "
                    + "Units "
                    + "WHERE "
                    + "SiteID NOT IN (SELECT ID FROM Sites)";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;


                // A Units row points at an element through UnitPointer, and UnitType tells which
                // table that element is in. Each statement checks one type against its own table,
                // so Units rows of other types are untouched.
                sql =
                    "DELETE FROM "
                    + "Units "
                    + "WHERE "
                    + "UnitPointer NOT IN (SELECT ID FROM Modules) AND UnitType = " + Convert.ToInt16(UNIT_TYPE.MODULE).ToString();
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;


                sql =
                    "DELETE FROM "
                    + "Units "
                    + "WHERE "
                    + "UnitPointer NOT IN (SELECT ID FROM Devices) AND UnitType = " + Convert.ToInt16(UNIT_TYPE.DEVICE).ToString();
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;


                sql =
                    "DELETE FROM "
                    + "Units "
                    + "WHERE "
                    + "UnitPointer NOT IN (SELECT ID FROM MGDDevices) AND UnitType = " + Convert.ToInt16(UNIT_TYPE.MGD).ToString();
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                // Any exception from this statement is discarded. The pass goes on, and this
                // statement adds nothing to count.
                try
                {

                    sql =
                        "DELETE FROM "
                        + "Units "
                        + "WHERE "
                        + "UnitPointer NOT IN (SELECT ID FROM CMDevices) AND UnitType = " + Convert.ToInt16(UNIT_TYPE.CMDEVICE).ToString();
                    records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                    if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                    count += records_changed;
                }
                catch (Exception) { }


                // Checks the reverse direction: element rows that no Units row of the matching
                // type points at are deleted.
                sql =
                        "DELETE FROM "
                        + "Modules "
                        + "WHERE "
                        + "ID NOT IN (SELECT UnitPointer FROM Units WHERE UnitType=" + Convert.ToInt16(UNIT_TYPE.MODULE).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                sql =
                        "DELETE FROM "
                        + "Devices "
                        + "WHERE "
                        + "ID NOT IN (SELECT UnitPointer FROM Units WHERE UnitType=" + Convert.ToInt16(UNIT_TYPE.DEVICE).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                sql =
                        "DELETE FROM "
                        + "MGDDevices "
                        + "WHERE "
                        + "ID NOT IN (SELECT UnitPointer FROM Units WHERE UnitType=" + Convert.ToInt16(UNIT_TYPE.MGD).ToString() + ")";
                records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                count += records_changed;

                // As with the Units statement above, an exception here is discarded and the pass
                // goes on to the count test.
                try
                {
                    sql =
                            "DELETE FROM "
                            + "CMDevices "
                            + "WHERE "
                            + "ID NOT IN (SELECT UnitPointer FROM Units WHERE UnitType=" + Convert.ToInt16(UNIT_TYPE.CMDEVICE).ToString() + ")";
                    records_changed = conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                    if (records_changed > 0) log.Log("sql: {0}, records changed: {1}", sql, records_changed);
                    count += records_changed;

                }
                catch (Exception) {  }





            }
            while (count > 0);

            // Reached only after a pass in which no statement deleted a row.
            log.Log("No changes");
            return true;

        }
        
        
    }
}
