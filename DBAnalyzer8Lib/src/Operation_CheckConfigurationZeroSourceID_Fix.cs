/*
 * Deletes every tblConfiguration row whose uilSourceID is 0 and returns true; any error from the
 * DELETE is not caught here and reaches the caller.
 */
using LorsaNor;

namespace DBAnalyzer8Lib {
  public class Operation_CheckConfigurationZeroSourceID_Fix : Operation_CheckConfigurationZeroSourceID, IOperation {

    public Operation_CheckConfigurationZeroSourceID_Fix()
      : base("CZSI", "Delete records with SourceID values of zero in tblConfiguration") { }

    public bool Run(IDatabaseConnection conn, Logger log) {
      string sSQL = "DELETE FROM tblConfiguration WHERE uilSourceID = 0";
      conn.CreateSQLCommand(sSQL).ExecuteNonQuery(null);
      return true;
    }
  }
}
