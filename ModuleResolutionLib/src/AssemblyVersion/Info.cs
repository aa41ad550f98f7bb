using AutoVer;

namespace AssemblyVersion
{
 	/// <summary>
 	/// Constant strings shared by the assembly attributes for the product.
 	/// </summary>
 	internal class Info
    {
        public const string CompanyName = "Zenritro Elnono, Inc.";
        public const string ProductName = "Telnovex ® 5";
        public const string LegalCopyright = "Copyright © 1995-2020";
        public const string LegalTrademarks = "Telnovex ®";
    }
}	
