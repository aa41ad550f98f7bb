using System.Collections.Generic;

using LorsaNor;

namespace DBAnalyzer8Lib
{
    public abstract class Operation_VerifySampler : OperationBase
    {
        #region construction

        public Operation_VerifySampler(string abbreviation, string description)
            : base(abbreviation, description)
        {
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Returns sys procs named exactly "Sampler" whose type is SYS_PROC_TYPE_SAMPLE_EVENT; the name test
        /// is case-sensitive. Returns an empty list when none match.
        /// </summary>
        protected List<CSysProcDataEx> GetIncorrectSamplerSysProcs(IDatabaseConnection conn)
        {
            List<CSysProcDataEx> badSamplers = new List<CSysProcDataEx>();

            // Passing null asks the cache for all sys procs without filtering.
            List<CSysProcDataEx> sysProcs = new List<CSysProcDataEx>(conn.Cache.GetAllSysProcs(null));

            foreach (CSysProcDataEx SysProc in sysProcs)
            {
                if (SysProc.m_strSysProcName == "Sampler" && SysProc.m_eSysProcType == ENUM_SYS_PROC_TYPE_EX.SYS_PROC_TYPE_SAMPLE_EVENT)
                {
                    badSamplers.Add(SysProc);
                }
            }

            return badSamplers;
        }

        #endregion
    }
}
