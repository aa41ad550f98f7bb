/*
 * Maps between a sysproc and its data set in both directions, each lookup returning an ID of 0
 * when the underlying call reports failure. Calculate uses GetSysProcID to find the sysproc whose
 * primary device converts levels to flow.
 */
using LorsaNor;

namespace DataMgrLib {
   public class CalcFlowUtil {
      /// <summary>
      /// Returns DataSetID associated with SysProcID.
      /// </summary>
      public static DataSetID GetDataSetID(IDatabaseConnection conn, IDatabaseTransaction trans, SysProcID sysProcID) {
         bool bRet;
         CDataSetEx dataSetEx = new CDataSetEx();
         CDataSets dataSets = new CDataSets(conn);

         bRet = dataSets.GetDataSetOnSysProcID(trans, sysProcID, ref dataSetEx);
         if (!bRet) {
            // Callers detect a missing data set by comparing with new DataSetID(0).
            return new DataSetID(0);
         }

         return dataSetEx.m_nDataSetID;
      }

      /// <summary>
      /// Returns source SysProcID for the destination DataSetID.
      /// </summary>
      public static SysProcID GetSysProcID(IDatabaseConnection conn, IDatabaseTransaction trans, DataSetID dataSetID) {
         bool bRet;
         SysProcID procID = new SysProcID();
         CSysProcs sysProcs = new CSysProcs(conn);

         bRet = sysProcs.GetSysProcIDFromDataSetID(trans, dataSetID, out procID);
         if (!bRet) {
            // An out parameter is always assigned by the call, so this zero ID, not procID, marks
            // the failure.
            return new SysProcID(0);
         }

         return procID;
      }
   }
}
