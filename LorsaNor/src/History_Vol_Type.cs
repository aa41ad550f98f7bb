using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Vol_Type
    /// </summary>
    public class History_Vol_Type : HistoryEntryBase
    {
        /// <summary>
        /// Given numeric values in event
        /// </summary>
        public enum VolType
        {
            VOL_NORMAL = 0,
            /// <summary>
            /// The numbers do not follow the order of the names: SAMPLER_ENABLED is 2 and BATCH is
            /// 1, to match the values stored in events.
            /// </summary>
            VOL_SAMPLER_ENABLED = 2,  // backwards
            VOL_BATCH = 1 // backwards
        };

        /// <summary>
        /// Gets SysProcName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets VolumeType
        /// </summary>
        public VolType VolumeType { get; private set; }

        /// <summary>
        /// Constructs the History_Vol_Type.
        /// </summary>
        /// <param name="timeStamp">Timestamp of the object</param>
        /// <param name="volType">Volume type</param>
        /// <param name="sysprocName">SysProcName of the object</param>
        public History_Vol_Type( DateTime timeStamp, VolType volType, string sysprocName ) : base( timeStamp )
        {
            VolumeType = volType;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Translates the saved event to a string.
        /// </summary>
        /// <returns>the localzed string</returns>
        public override string ToString()
        {
            // VolumeType is passed as the enum, so a raw value that is not defined is given to the
            // format unchanged.
            return FLStrings.CM_VolTypeFormat(VolumeType, SysprocName);
        }
    }
}
