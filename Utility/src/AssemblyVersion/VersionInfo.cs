using System.Reflection;

namespace AssemblyVersion {
    internal class Info
    {
        /// <summary>
        /// These constants are compiled into every assembly that includes this file, so a change
        /// takes effect only on rebuild.
        /// </summary>
        public const string CompanyName = "Zenritro Elnono, Inc.";
        public const string ProductName = "Telnovex ® 5";
        public const string LegalCopyright = "Copyright © 1995-2020";
        public const string LegalTrademarks = "Telnovex ®";
    }
}

namespace AutoVer {
    internal class CUtilityAutoVer
    {
        /// <summary>
        /// This string is written at the start of every log line by Logger.CreateLogEntry.
        /// </summary>
        public const string AutoVer = "5.19.79.0";
    }
}
