using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Equation_Saved.
    /// </summary>
    public class History_Equation_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the interval.
        /// </summary>
        public int Interval { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Construct a new History_Equation_Saved
        /// </summary>
        /// <param name="timeStamp">timestamp of equation saved</param>
        /// <param name="interval">interval</param>
        /// <param name="name">name of the equation</param>
        public History_Equation_Saved( DateTime timeStamp, int interval, String name ) : base( timeStamp )
        {
            Interval = interval;
            Name = name;
        }

        /// <summary>
        /// Translates the object to a string.
        /// </summary>
        /// <returns>Localized equation save</returns>
        public override String ToString()
        {
            // Interval is passed as a raw number and is not run through FormatSeconds.
            return FLStrings.CM_EquationSavedFormat(Interval, Name);
        }
    }
}
