using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks the status of sampling conditions or trigger conditions, including rain, range,
    /// rate, error, threshold, and when there is no condition.
    /// </summary>
    public class History_Condition_Saved : HistoryEntryBase
    {
        /// <summary>
        /// This enumeration defines the possible condition types.
        /// </summary>
        public enum CondType
        {
            /// <summary>
            /// This value represents no condition.
            /// </summary>
            Empty,
            /// <summary>
            /// This value represents a rain condition.
            /// </summary>
            Rain,
            /// <summary>
            /// This value represents a range condition.
            /// </summary>
            Range,
            /// <summary>
            /// This value represents a rate condition.
            /// </summary>
            Rate,
            /// <summary>
            /// This value represents an error condition.
            /// </summary>
            Error,
            /// <summary>
            /// This value represents a threshold condition.
            /// </summary>
            Threshold,
            /// <summary>
            /// This value represents a time condition.
            /// </summary>
            Time
        };

        /// <summary>
        /// Gets the type of the condition.
        /// </summary>
        /// <value>The type of the condition.</value>
        public CondType ConditionType { get; private set; }
        /// <summary>
        /// Gets the name of the condition.
        /// </summary>
        /// <value>The name of the condition.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Builds an entry for a saved condition; the name is passed through as given for every
        /// condition type, Empty included.
        /// </summary>
        public History_Condition_Saved(DateTime timeStamp, CondType condType, string name)
            : base(timeStamp)
        {
            ConditionType = condType;
            Name = name;
        }

        public override string ToString()
        {
            // The condition type and name always go to one format, so every condition type, Empty
            // included, shares the same text.
            return FLStrings.CM_ConditionSavedFormat(ConditionType, Name);
        }
    }
}
