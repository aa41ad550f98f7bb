using System.Diagnostics.CodeAnalysis;
using System.Reflection;


namespace AssemblyVersion
{
  /// <summary>
  /// These constants are compile-time values, so any assembly that reads them keeps the text it was
  /// built with until it is rebuilt.
  /// </summary>
  [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Class Info is not ambiguous.")]
  [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Constant variable names cannot contain spaces.")]
  class Info
  {
    public const string CompanyName      = "Zenritro Elnono, Inc.";
    public const string ProductName      = "Telnovex ® 5";
    public const string LegalCopyright    = "Copyright © 1995-2020";
    public const string LegalTrademarks   = "Telnovex ®";
  }
}
