using System.Reflection;
using System.Runtime.CompilerServices;
[assembly: AssemblyCompany("Zenritro Elnono, Inc.")]
[assembly: AssemblyProduct("Telnovex ® 5")]
[assembly: AssemblyCopyright("Copyright © 1995-2020")]
[assembly: AssemblyTrademark("Telnovex ®")]
namespace AssemblyVersion
{ 
    class Info
    {
		public const string CompanyName         = "Zenritro Elnono, Inc.";
		public const string ProductName         = "Telnovex ® 5";
		public const string LegalCopyright      = "Copyright © 1995-2020";
		public const string LegalTrademarks     = "Telnovex ®";
    }
}
