/*
 * Rewrites the config file of every system process that the inherited check flags as invalid. It
 * parses the stored text, reassembles it, and saves the process record through CSysProcs.
 */
using System.Collections.Generic;
using System.Data.Common;



using LorsaNor;
using ConfigManagementLib;

namespace DBAnalyzer8Lib
{
    public class Operation_VerifyConfigFiles_Fix : Operation_VerifyConfigFiles, IOperation
    {

        public Operation_VerifyConfigFiles_Fix() : base("VCF", "If incorrect, fix config files that do not conform to the specification") { }

        public bool Run(IDatabaseConnection conn, Logger log)
        {

            List<CSysProcDataEx> sysprocs = GetSysprocsWithInvalidConfigFiles(conn);

            // If nothing is flagged, the method returns true before any CSysProcs is created.
            if (sysprocs.Count == 0) return true;


            CSysProcs msysp = new CSysProcs(conn);
            
            foreach (CSysProcDataEx sp in sysprocs)
            {
                log.Log("Fixed config file for SysProcID " + sp.m_nSysProcID);

                // Works on a copy of the listed record. The stored text is parsed into named
                // sections, and AssembleFile turns them back into the text that is saved for that
                // SysProcID.
                CSysProcDataEx fixedsp = new CSysProcDataEx(sp);
                bool valid;
                Dictionary<string, SysProcSectionBase> parsed = SysProcParser.Parse(sp.m_strConfigFile, out valid,false);
                fixedsp.m_strConfigFile = AssembleFile(parsed);
                msysp.SetSysProc(null, fixedsp.m_nSysProcID, ref fixedsp);
            }

            return true;
        }
        
        
    }
}
