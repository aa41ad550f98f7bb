using System.Reflection;

namespace AssemblyVersion
{
	/// <summary>
	/// Constants, not properties, because assembly attributes in AssemblyInfo.cs need compile-time
	/// values.
	/// </summary>
	class Info
	{
		public const string CompanyName		= "Zenritro Elnono, Inc.";
		public const string ProductName		= "Telnovex ® 5";
		public const string LegalCopyright	= "Copyright © 1995-2020";
		public const string LegalTrademarks	= "Telnovex ®";
	}
}
