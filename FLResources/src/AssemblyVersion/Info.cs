using System;
using System.Reflection;

namespace AssemblyVersion
{
    class Info
    {
        public const String CompanyName = "Zenritro Elnono, Inc.";
        public const String ProductName = "Telnovex ® 5";
        public const String LegalCopyright = "Copyright © 1995-2020";
        public const String LegalTrademarks = "Telnovex ®";
    }
}
