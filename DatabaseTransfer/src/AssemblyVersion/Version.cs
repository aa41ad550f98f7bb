namespace AssemblyVersion
{
    /// <summary>
    /// Assembly constants.
    /// </summary>
    class Info
    {
        // Company name
        public const string CompanyName = "Zenritro Elnono, Inc.";

        // Product name
        public const string ProductName = "Telnovex ® 5";

        // Legal copyright years
        public const string LegalCopyright = "Copyright © 1995-2020";

        // Legal trademark names
        public const string LegalTrademarks  = "Telnovex ®";
    }
}

namespace AutoVer
{
    /// <summary>
    /// Overriding utility constants.
    /// </summary>
    class CUtilityAutoVer
    {
        // Version number
        public const string AutoVer = "5.19.79.0";   // Major.Minor.Build.Revision
    }
}
