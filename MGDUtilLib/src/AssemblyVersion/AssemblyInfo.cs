#region Using directives

using System;
using System.Reflection;

#endregion


namespace AssemblyVersion
{
    #region Class Info

    class Info
    {
        public const String CompanyName     = "Zenritro Elnono, Inc.";
        public const String ProductName     = "Telnovex ® 5";
        public const String LegalCopyright  = "Copyright © 1995-2020";
        public const String LegalTrademarks = "Telnovex ®";
    }
    #endregion
}

namespace AutoVer
{
    class CUtilityAutoVer
    {
        public const string AutoVer = "5.19.79.0";
    }
}
