/*
 * Finds Sampler sysprocs whose tblSysProcs values are wrong, using GetIncorrectSamplerSysProcs
 * from the base class, and either reports them or rewrites them. The Test operation logs each bad
 * sysproc ID and passes only when the list is empty. The Fix operation sets the type and both
 * qualifiers to the Sampler values and saves each record back. Both operations share the code
 * "SAM".
 */
using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Verify Sampler syprocs to Sampler 4.0 specifications
    /// </summary>
    public class Operation_VerifySampler_Test : Operation_VerifySampler, IOperation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Operation_VerifySampler_Test()
            : base("SAM", "Check if Sampler sysprocs have the correct tblSysProcs values")
        {
        }
        /// <summary>
        /// I implement the operation
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public bool Run(IDatabaseConnection conn, Logger log)
        {
            foreach (CSysProcDataEx data in GetIncorrectSamplerSysProcs(conn))
            {
                log.Log("Bad Sampler SysProcID " + data.m_nSysProcID.ToString());
            }
            // The list is fetched again here for the result, so the log above and the return value
            // come from two separate reads.
            return GetIncorrectSamplerSysProcs(conn).Count == 0;
        }
    }
    /// <summary>
    /// Verify Sampler syprocs to Sampler 4.0 specifications
    /// </summary>
    public class Operation_VerifySampler_Fix : Operation_VerifySampler, IOperation
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public Operation_VerifySampler_Fix()
            : base("SAM", "If incorrect, fix tblSysProcs values for Sampler sysprocs")
        {
        }
        /// <summary>
        /// I implement the operation
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        public bool Run(IDatabaseConnection conn, Logger log)
        {
            var badSysprocList = GetIncorrectSamplerSysProcs(conn);
            // With nothing to change, no CSysProcs object is created and the run passes.
            if(badSysprocList.Count == 0)
            {
                return true;
            }
            CSysProcs sysprocs = new CSysProcs(conn);
            foreach (CSysProcDataEx data in badSysprocList)
            {
                log.Log("Fixed Sampler SysProcID " + data.m_nSysProcID.ToString());
                // Edits are made on a new CSysProcDataEx built from the listed entry, which is
                // then written back under the same sysproc ID.
                CSysProcDataEx sysprocData = new CSysProcDataEx(data);
                sysprocData.m_eSysProcType = ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_SAMPLER;
                sysprocData.m_ePrimaryQualifier = ENUM_PRIMARY_QUAL.SAMPLER_SYS_PRO;
                sysprocData.m_eSubQualifier = ENUM_SUB_QUAL.NO_SUB_TYPE;
                sysprocs.SetSysProc(null, sysprocData.m_nSysProcID, ref sysprocData);
            }
            // Returns true whenever it gets this far, after every bad entry has been written back.
            return true;


        }
    }
}
