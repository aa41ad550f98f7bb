using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Create a History_Vol_Resolution which inherits from History_Entry_Base.
    /// </summary>
    public class History_Vol_Resolution : HistoryEntryBase
    {
        /// <summary>
        /// Gets the sysProcName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the resolution.
        /// </summary>
        public double Resolution { get; private set; }

        /// <summary>
        /// Construct a History_Vol_Resolution.
        /// </summary>
        /// <param name="timeStamp">The timestamp</param>
        /// <param name="resolution">resolution</param>
        /// <param name="sysprocName">sysProc name</param>
        public History_Vol_Resolution( DateTime timeStamp, double resolution, string sysprocName ) : base( timeStamp )
        {
            Resolution = resolution;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Translates the installation event to a string.
        /// </summary>
        /// <returns>the localized string</returns>
        public override string ToString()
        {
            // Resolution is passed as a raw double; its units and rounding are left to the format
            // string.
            return FLStrings.CM_VolResolutionFormat(Resolution, SysprocName);
        }
    }
}
