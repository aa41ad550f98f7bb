/*
 * Compile-time string constants for product metadata and a four-part version number; being const,
 * their values are copied into code referencing them.
 */
namespace AssemblyVersion
{
    class Info
    {
        public const string CompanyName = "Northwind Instruments, Inc.";
        public const string ProductName = "Telnovex ® 5";
        public const string LegalCopyright = "Copyright © 1995-2020";
        public const string LegalTrademarks = "Telnovex ®";
    }
}

namespace AutoVer
{
    internal class CUtilityAutoVer
    {
        public const string AutoVer = "5.19.79.0";
    }
}
