using System;
using System.Collections.Generic;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Verify pulse doppler ensemble reference counts
    /// </summary>
    public class Operation_VerifyPulseDopplerExtendedInfoReferenceCounts : OperationBase, IOperation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Operation_VerifyPulseDopplerExtendedInfoReferenceCounts()
            : base("PERC", "Verify pulse doppler ensemble reference counts")
        {

        }

        /// <summary>
        /// I implement the interface
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public bool Run(IDatabaseConnection conn, Logger log)
        {
            bool isOK = true;

            // Get the list of ExtendedDataInfoMGD records
            string sql = "SELECT ID, ReferenceCount, ExtendedInfo FROM ExtendedDataInfoMGD";
            ISQLCommand cmd = conn.CreateSQLCommand(sql);

            // The IDs are read in full first so the reader is closed before the per-record count
            // queries run.
            Dictionary<long, long> mgdExtInfoList = new Dictionary<long, long>();
            using (var rs = cmd.ExecuteReader(null))
            {
                while (rs.Read())
                {
                    mgdExtInfoList.Add(Convert.ToInt64(rs["ID"]), Convert.ToInt64(rs["ReferenceCount"]));
                }
            }

            foreach (var v in mgdExtInfoList.Keys)
            {
                // Check if the reference count is non-zero
                if (mgdExtInfoList[v] == 0)
                {
                    log.Log("ExtendedDataInfoMGD ID {0} has a reference count of zero", v);
                    isOK = false;
                    continue;
                }

                // Check how many Data records reference this record
                sql = "SELECT COUNT(*) FROM Data WHERE ExtendedInfoType = 1 AND ExtendedInfoID = " + v;
                long count = Convert.ToInt64(conn.CreateSQLCommand(sql).ExecuteScalar(null));
                if (mgdExtInfoList[v] != count)
                {
                    log.Log("ExtendedDataInfoMGD ID {0} has a data count of {1} which does not match a reference count of {2}", v, count, mgdExtInfoList[v]);
                    isOK = false;
                }

            }
            return isOK;
        }
    }
}
