using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Class for History_Equation_Deleted which inherits from History_Entry_Base.
    /// </summary>
    public class History_Equation_Deleted : HistoryEntryBase
    {
        /// <summary>
        /// Gets name of the event.
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Construct a History_Equation_Deleted.
        /// </summary>
        /// <param name="timeStamp">the timestamp</param>
        /// <param name="name">the name</param>
        public History_Equation_Deleted( DateTime timeStamp, String name ) : base( timeStamp )
        {
            Name = name;
        }

        /// <summary>
        /// Translates the object to a string.
        /// </summary>
        /// <returns>the localized name</returns>
        public override String ToString()
        {
            // Name is inserted into the format as given.
            return FLStrings.CM_EquationDeletedFormat(Name);
        }
    }
}
