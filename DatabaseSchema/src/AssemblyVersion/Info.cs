using System.Reflection;

namespace AssemblyVersion
{
    class Info
    {
        #region Product Attributes
        public const string CompanyName =
            "Zenritro Elnono, Inc.";

        public const string ProductName =
            "Telnovex ® 5";

        public const string LegalCopyright =
            "Copyright © 1995-2020";

        public const string LegalTrademarks =
            "Telnovex ®";

        #endregion	// Product Attributes
    }
}
