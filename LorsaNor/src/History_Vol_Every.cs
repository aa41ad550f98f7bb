using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Vol_Every.
    /// </summary>
    public class History_Vol_Every : HistoryEntryBase
    {
        /// <summary>
        /// Gets SysProcName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the total flow update.
        /// </summary>
        public double TotalFlowUpdate { get; private set; }

        /// <summary>
        /// Constructs the History_Vol_Every.
        /// </summary>
        /// <param name="timeStamp">Timestamp for the event</param>
        /// <param name="totalFlowUpdate">totalFlowUpdate for the event</param>
        /// <param name="sysprocName">sysProc name</param>
        public History_Vol_Every( DateTime timeStamp, double totalFlowUpdate, string sysprocName ) : base( timeStamp )
        {
            TotalFlowUpdate = totalFlowUpdate;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Translates the installation event to a string.
        /// </summary>
        /// <returns>Localized string</returns>
        public override string ToString()
        {
            // TotalFlowUpdate is passed without units and without rounding.
            return FLStrings.CM_VolEveryFormat(TotalFlowUpdate, SysprocName);
        }
    }
}
