using System.Collections.Generic;
using ConfigManagementLib;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// A module model's default network address and process set; each DefaultNNNN class fills
    /// sysProcs_ in its constructor.
    /// </summary>
    public abstract class DefaultDevice
    {
        protected List<SysProcInfo> sysProcs_ = new List<SysProcInfo>();

        protected long neuronID_;

        public DefaultDevice(long neuronID)
        {
            neuronID_ = neuronID;
        }

        /// <summary>
        /// Adds the model's rows of ConfigManagementLib's default sysproc table; their config files
        /// hold only the process name.
        /// </summary>
        protected void AddDefaultSysProcs(string model)
        {
            foreach (QUAL_DEF q in DefaultSysProcs.ForModel(model))
                sysProcs_.Add(new SysProcInfo(q.omegaSPID_, q.primaryQual_, q.subQual_, "!SPN\n\"" + q.sysProcName_ + "\"\n", "", ""));
        }

        /// <summary>
        /// The default address; 0 for the models whose default address the suite does not hold
        /// (2150, 2151, 2160, 2194).
        /// </summary>
        public virtual short Domain { get { return 0; } }

        public virtual short Subnet { get { return 0; } }

        public virtual short Node { get { return 0; } }

        public abstract string ModelNumber { get; }

        /// <summary>
        /// The default process with this name, or null when the model has none.
        /// </summary>
        public SysProcInfo FindSysProc(string name)
        {
            foreach (SysProcInfo sysProc in sysProcs_)
            {
                if (sysProc.Name == name)
                {
                    return sysProc;
                }
            }
            return null;
        }
    }
}
