/*
 * Repairs missing indices. Run hands control to the inherited MatchAndAct, and this class's
 * OnMatchFailure override receives a table and field list that lacks an index, then builds a
 * CREATE INDEX statement and runs it. A failed create is logged and recorded in isOk_, which Run
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

using LorsaNor;

namespace DBAnalyzer8Lib
{
    public class Operation_VerifyIndices_Fix : Operation_VerifyIndices, IOperation
    {
        /// <summary>
        /// Starts true and is only ever set false, so after one failure, later Run calls on the
        /// same instance also return false.
        /// </summary>
        private bool isOk_ = true;

        public Operation_VerifyIndices_Fix() : base("IDX", "Add missing indices to tables") { }

        protected override void OnMatchFailure(IDatabaseConnection conn, Logger log, List<IndexInfo> indices,bool clustered, string table, params string[] field_array)
        {
            string m = "";
            foreach (string f in field_array) m += f + " ";
            log.Log("Cannot find an index on table '" + table + "' with fields [ " + m + "]");


            log.Log("...creating");

        

            // The name is idx_, the table, an underscore and the field names run together. Past 30
            // characters only the last 30 are kept, e.g. idx_tblDataPoints_uilDataPointsSetID (36
            // characters) becomes lDataPoints_uilDataPointsSetID.
            string name = "idx_" + table + "_";

            foreach (string f in field_array) name += f;

            if (name.Length > 30)
                name = name.Substring(name.Length - 30, 30);


            // CLUSTERED is emitted only on SQL Server; elsewhere a clustered request becomes a
            // plain index.
            string createsql = "CREATE " + ((clustered && conn.DatabaseType==DatabaseType.SQLServer)? "CLUSTERED " : "") + "INDEX " + name + " ON " + table + " (";

            int n = field_array.Length;
            // On Access at most the first 10 fields are used, so the created index may cover
            // fewer columns than expected.
            if (conn.DatabaseType == DatabaseType.Access && n > 10) n = 10;

            for (int i = 0; i < n; i++)
            {
                createsql += field_array[i];
                if (i < n - 1) createsql += ", ";

            }
            createsql += ")";

            ISQLCommand cmmc = conn.CreateSQLCommand(createsql);
            // The exception is caught here, so it does not leave this method. The failing
            // statement and the exception text are logged, and only the result flag records the
            // failure.
            try
            {
                cmmc.ExecuteNonQuery(null);
                log.Log("...created");
            }
            catch (Exception e)
            {
                log.Log("Could not create index: " + createsql);
                log.Log(e.ToString());
                isOk_ = false;
            }

        }

        public bool Run(IDatabaseConnection conn, Logger log)
        {
            this.MatchAndAct(conn, log);
            return isOk_;
            
        }


    }
}
