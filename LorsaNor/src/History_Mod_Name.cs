using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Mod_Name.
    /// </summary>
    public class History_Mod_Name : HistoryEntryBase
    {
        /// <summary>
        /// Gets the module name.
        /// </summary>
        public string ModuleName { get; private set; }

        /// <summary>
        /// Constructs the History_Mod_Name event.
        /// </summary>
        /// <param name="timeStamp">Timestamp of the event</param>
        /// <param name="moduleName">Module name</param>
        public History_Mod_Name( DateTime timeStamp, string moduleName ) : base( timeStamp )
        {
            ModuleName = moduleName;
        }
    
        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the event</returns>
        public override string ToString()
        {
            // ModuleName is inserted into the format as given; null or empty values are not
            // replaced.
            return FLStrings.CM_ModNameFormat(ModuleName);
        }
    }
}
