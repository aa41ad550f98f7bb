using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks when the sampler latch was reset.
    /// </summary>
    public class History_Sampler_Latch_Reset : HistoryEntryBase
    {
        /// <summary>
        /// Gets the name of the sysproc.
        /// </summary>
        /// <value>The name of the sysproc.</value>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Builds an entry naming the sysproc whose sampler latch was reset.
        /// </summary>
        public History_Sampler_Latch_Reset(DateTime timeStamp, string sysprocName)
            : base(timeStamp)
        {
            SysprocName = sysprocName;
        }

        public override string ToString()
        {
            return FLStrings.CM_SamplerLatchResetFormat(SysprocName);
        }
    }
}
