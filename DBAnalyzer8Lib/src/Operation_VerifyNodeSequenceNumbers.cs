using System;
using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Verify node sequence numbers
    /// </summary>
    public class Operation_VerifyNodeSequenceNumbers : OperationBase, IOperation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Operation_VerifyNodeSequenceNumbers()
            : base("NVSN", "Verify node sequence numbers")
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

            // Find nodes that share a sequence number with a sibling
            string sql = @"SELECT ID, ParentID, Sequence FROM Nodes N WHERE (SELECT COUNT(*) FROM Nodes WHERE Nodes.Sequence=N.Sequence AND Nodes.ParentID = N.ParentID) > 1 ORDER BY ID";
            using (var rs = conn.CreateSQLCommand(sql).ExecuteReader(null))
            {
                while (rs.Read())
                {
                    long nId = Convert.ToInt64(rs["ID"]);
                    long nParentId = Convert.ToInt64(rs["ParentID"]);
                    long nSeq = Convert.ToInt64(rs["Sequence"]);
                    log.Log("Node ID {0}, with parent node {1}, has a duplicated sequence number of {2}", nId, nParentId, nSeq);
                    isOK = false;
                }
            }

            return isOK;
        }

    }
}
