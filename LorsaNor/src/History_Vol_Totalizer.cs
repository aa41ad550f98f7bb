using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Class for History_Vol_Totalizer which inherits from HistoryEntryBase 
    /// </summary>
    public class History_Vol_Totalizer : HistoryEntryBase
    {
        /// <summary>
        /// What the event's int translates to
        /// </summary>
        public enum VolTot
        {
            /// <summary>
            /// The values are signed: -1 is negative, 0 is net and 1 is positive, so a cast from
            /// the event's int keeps its sign.
            /// </summary>
            VOL_NEGATIVE = -1,
            VOL_NET,
            VOL_POSITIVE
        }

        /// <summary>
        /// Gets SysProcName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the volume totalizer.
        /// </summary>
        public VolTot VolumeTotalizer { get; private set; }

        /// <summary>
        /// Construct History_Vol_Totalizer.
        /// </summary>
        /// <param name="timeStamp">The timestamp</param>
        /// <param name="volTot">volTot</param>
        /// <param name="sysprocName">sysProc name</param>
        public History_Vol_Totalizer( DateTime timeStamp, VolTot volTot, string sysprocName  ) : base( timeStamp )
        {
            VolumeTotalizer = volTot;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Tanslates the object to a string.
        /// </summary>
        /// <returns>The localized string of the object</returns>
        public override string ToString()
        {
            // The totalizer direction is passed as the enum and turned into text by the string
            // table.
            return FLStrings.CM_VolTotalizerFormat(VolumeTotalizer, SysprocName);
        }
    }
}
