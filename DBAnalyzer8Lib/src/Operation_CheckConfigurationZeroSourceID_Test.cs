/*
 * Reports tblConfiguration rows that have a zero source ID. Each OnZeroFound call logs that row's
 * site and module names and clears isOk_, which Run returns after calling FindZeroes.
 */
using System;
using System.Data;

using LorsaNor;

namespace DBAnalyzer8Lib { 
  public class Operation_CheckConfigurationZeroSourceID_Test : Operation_CheckConfigurationZeroSourceID, IOperation {

    /// <summary>
    /// Never reset to true, so once a zero is found every later Run on this instance returns false.
    /// </summary>
    private bool isOk_ = true;

    public Operation_CheckConfigurationZeroSourceID_Test()
      : base("CZSI", "Check tblConfiguration for SourceID values of zero") { }

    protected override void OnZeroFound(IDatabaseConnection conn, Logger log, IDataReader r) {
      string sSite = Convert.ToString(r["sSiteName"]);
      string sModule = Convert.ToString(r["sModuleName"]);
      
      log.Log("Zero source ID found for site '{0}', module '{1}'", sSite, sModule);
      isOk_ = false;
    }

    public bool Run(IDatabaseConnection conn, Logger log) {
      FindZeroes(conn, log);
      return isOk_;
    }
  }
}
