using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks the system's digital output/
    /// </summary>
    public class History_Digital_Output_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the name of the condition.
        /// </summary>
        /// <value>The name of the condition.</value>
        public string ConditionName { get; private set; }

        /// <summary>
        /// Builds an entry naming the condition that drives the digital output.
        /// </summary>
        public History_Digital_Output_Saved(DateTime timeStamp, string conditionName)
            : base(timeStamp)
        {
            ConditionName = conditionName;
        }

        public override string ToString()
        {
            return FLStrings.CM_DigitalOutputSavedFormat(ConditionName);
        }
    }
}
