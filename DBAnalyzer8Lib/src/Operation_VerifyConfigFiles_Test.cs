/*
 * Checks the config, calib and aux data files of the system processes and logs each process whose
 * file of a given kind the inherited queries flag as invalid. It reports success only when all
 * three lists are empty.
 */
using System.Collections.Generic;
using System.Data.Common;


using LorsaNor;

namespace DBAnalyzer8Lib
{
    public class Operation_VerifyConfigFiles_Test : Operation_VerifyConfigFiles, IOperation
    {

        public Operation_VerifyConfigFiles_Test() : base("VCF", "Verify that all config, calib and aux data files conform to the specification") { }

        public bool Run(IDatabaseConnection conn, Logger log)
        {
            bool allValid = true;

            List<CSysProcDataEx> sysprocs = GetSysprocsWithInvalidConfigFiles(conn);
          
            foreach (CSysProcDataEx sp in sysprocs)
            {
                log.Log("Bad config file in SysProcID " + sp.m_nSysProcID);
            }
            // allValid collects the first two checks, and the third list's emptiness is tested
            // directly in the return. So one bad file of any kind yields false, e.g. two bad calib
            // files with no other problems return false.
            allValid &= sysprocs.Count == 0;

            sysprocs = GetSysprocsWithInvalidCalibFiles(conn);
            foreach (CSysProcDataEx sp in sysprocs)
            {
                log.Log("Bad calib file in SysProcID " + sp.m_nSysProcID);
            }
            allValid &= sysprocs.Count == 0;

            sysprocs = GetSysprocsWithInvalidAuxDataFiles(conn);
            foreach (CSysProcDataEx sp in sysprocs)
            {
                log.Log("Bad aux data file in SysProcID " + sp.m_nSysProcID);
            }

            return allValid && sysprocs.Count == 0;
        }
        
        
    }
}
