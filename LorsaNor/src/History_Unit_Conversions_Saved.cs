using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks when the unit conversions were changed.
    /// </summary>
    public class History_Unit_Conversions_Saved : HistoryEntryBase
    {
        /// <summary>
        /// This entry carries only its time stamp, not what changed.
        /// </summary>
        public History_Unit_Conversions_Saved(DateTime timeStamp)
            : base(timeStamp)
        {
        }

        public override string ToString()
        {
            return FLStrings.CM_UnitConversionsSaved;
        }
    }
}
