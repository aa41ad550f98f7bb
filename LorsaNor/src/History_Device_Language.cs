using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Class for History_Device_Language which inherits from History_Entry_Base.
    /// </summary>
    public class History_Device_Language : HistoryEntryBase
    {
        #region Enumerated items
        /// <summary>
        /// Value listings the designated language.
        /// </summary>
        public enum Lang
        {
            AMERICAN,
            ENGLISH,
            FRENCH,
            SIMPLIFIED_CHINESE,
            UNKNOWN
        };
        #endregion

        /// <summary>
        /// Gets the language.
        /// </summary>
        public String Language { get; private set; }

        /// <summary>
        /// Construct History_Device_Language.
        /// </summary>
        /// <param name="timeStamp">timestamp</param>
        /// <param name="language">language</param>
        public History_Device_Language( DateTime timeStamp, Lang language ) : base( timeStamp )
        {
            // The enum constructor stores the member name, such as "FRENCH", not localized text.
            Language = language.ToString();
        }

        /// <summary>
        /// Construct History_Device_Language.
        /// </summary>
        /// <param name="timeStamp">timestamp</param>
        /// <param name="language">language</param>
        public History_Device_Language( DateTime timeStamp, String language ) : base( timeStamp )
        {
            // The string constructor takes the language as given, so text from the device can name
            // languages not in Lang.
            Language = language;
        }

        /// <summary>
        /// Translates the object to a string.
        /// </summary>
        /// <returns>the localized string</returns>
        public override String ToString()
        {
            return FLStrings.CM_DeviceLanguageFormat(Language);
        }
    }
}
