using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Site_Name event.
    /// </summary>
    public class History_Site_Name : HistoryEntryBase
    {
        /// <summary>
        /// Gets the site name.
        /// </summary>
        public string SiteName { get; private set; }

        /// <summary>
        /// Constructs the object.
        /// </summary>
        /// <param name="timeStamp">Timestamp of the event</param>
        /// <param name="siteName">Site Name</param>
        public History_Site_Name( DateTime timeStamp, string siteName ) : base( timeStamp )
        {
            SiteName = siteName;
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the event</returns>
        public override string ToString()
        {
            // SiteName is inserted into the format as given; a null or empty name is not replaced
            // with a default.
            return FLStrings.CM_SiteNameFormat(SiteName);
        }
    }
}
