using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks purge events which are defined as instances when the
    /// sampler is purged, when pace fails, when the maximum volume is exceeded,
    /// and under other similar circumstances.
    /// </summary>
    public class History_Purge_Event : HistoryEntryBase
    {
        /// <summary>
        /// Gets the name of the sysproc.
        /// </summary>
        /// <value>The name of the sysproc.</value>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Builds an entry for a purge event; only the sysproc name is recorded, not the cause.
        /// </summary>
        public History_Purge_Event(DateTime timeStamp, string sysprocName)
            : base(timeStamp)
        {
            SysprocName = sysprocName;
        }

        public override string ToString()
        {
            return FLStrings.CM_PurgeEventFormat(SysprocName);
        }
    }
}
