/*
 * Reports missing indices without changing the database. The inherited MatchAndAct drives the
 * check, this OnMatchFailure override logs each table and field list that lacks an index, and Run
 * returns false if any were reported.
 */
using System.Collections.Generic;
using System.Data.Common;


using LorsaNor;

namespace DBAnalyzer8Lib
{
    public class Operation_VerifyIndices_Test : Operation_VerifyIndices, IOperation
    {

        /// <summary>
        /// Starts true and is only ever set false, so once a missing index is reported, later Run
        /// calls on the same instance also return false.
        /// </summary>
        private bool isOk_ = true;

        public Operation_VerifyIndices_Test() : base("IDX", "Verify tables have the expected indices") { }

        protected override void OnMatchFailure(IDatabaseConnection conn, Logger log, List<IndexInfo> indices,bool clustered, string table, params string[] field_array)
        {
            string m = "";
            foreach (string f in field_array) m += f + " ";
            log.Log("Cannot find an index on table '" + table + "' with fields [ " + m + "]");
            isOk_ = false;
        }

        public bool Run(IDatabaseConnection conn, Logger log)
        {
            this.MatchAndAct(conn, log);
            return isOk_;
            
        }


    }
}
