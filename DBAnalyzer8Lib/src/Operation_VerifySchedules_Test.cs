/*
 * Reads every row of tblScheduledItems, hands each action string to StringEncoder, and logs any
 * item whose string yields no elements as using deprecated Wake syntax. The result is false once
 * any such item is found.
 */
using System;
using LorsaNor;
using Utility;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Verfiy that all Wake scheduled items are using the new syntax
    /// </summary>
    public class Operation_VerifySchedules_Test : Operation_VerifySchedules, IOperation
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public Operation_VerifySchedules_Test()
            : base("SCH", "Verify Wake schedules")
        {

        }

        private bool isOk_ = true;
        /// <summary>
        /// I implement the interface
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public bool Run(IDatabaseConnection conn, Logger log)
        {

            string sql = @"SELECT uilScheduledItemID, sActionData FROM tblScheduledItems";
            using (var rs = conn.CreateSQLCommand(sql).ExecuteReader(null))
            {
                while (rs.Read())
                {
                    long nId = Convert.ToInt64(rs["uilScheduledItemID"]);
                    string sActionCmd = Convert.ToString(rs["sActionData"]);

                    // A count of zero is the only sign taken of the old syntax; rows that give one
                    // or more elements pass.
                    StringEncoder macroElements = new StringEncoder(sActionCmd);
                    if(macroElements.Count == 0)
                    {
                        log.Log("Scheduled item ID {0} uses deprecated Wake syntax", nId);
                        isOk_ = false;
                    };
                }
            }

            return isOk_;
        }
    }
}
