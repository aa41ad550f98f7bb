/*
 * Checks that each sysproc is used by at most one data set in tblDataSets. A grouped query first
 * collects the sysproc IDs that appear on more than one data set row. A second query for each such
 * ID then lists its data sets, and one log line names them all. Any duplicate makes the run fail.
 */
using System;
using System.Collections.Generic;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Verify sysproc/data set uniqueness (one to one)
    /// </summary>
    public class Operation_VerifySysProcDataSetUniqueness_Test : OperationBase, IOperation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Operation_VerifySysProcDataSetUniqueness_Test()
            : base("SPDSU", "Verify sysproc/data set uniqueness")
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

            List<long> reusedSysprocs = new List<long>();

            // Within a group every row has the same uilSysProcID, so MAX simply returns that ID;
            // HAVING keeps only groups with two or more rows.
            string sql = "SELECT MAX(uilSysProcID) AS SysProcID FROM tblDataSets GROUP BY uilSysProcID HAVING COUNT (uilSysProcID)>1";
            using (var rs = conn.CreateSQLCommand(sql).ExecuteReader(null))
            {
                while (rs.Read())
                {
                    long sysprocId = Convert.ToInt64(rs["SysProcID"]);
                    reusedSysprocs.Add(sysprocId);
                    isOK = false;
                }
            }

            foreach (var sysPocId in reusedSysprocs)
            {
                sql = "SELECT uilDataSetID AS DataSetID FROM tblDataSets WHERE uilSysProcID = " + sysPocId;

                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                // For example, sysproc 7 used by data sets 12 and 15 gives "SysProcID 7 is used by
                // data sets with IDs: 12 15 ", with a trailing space.
                string sMsg = "SysProcID " + sysPocId.ToString() + " is used by data sets with IDs: ";
                using (var rs = cmd.ExecuteReader(null))
                {
                    while(rs.Read())
                    {
                        long dsId = Convert.ToInt64(rs["DataSetID"]);
                        sMsg += dsId.ToString() + " ";
                        isOK = false;
                    }
                }
                log.Log(sMsg);
            }
            return isOK;
        }
    }
}
