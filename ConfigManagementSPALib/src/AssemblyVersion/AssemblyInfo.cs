using System.Reflection;

//
// General Information for this managed component is provided through the
// following set of attributes. Change these attribute values to alter the
// information associated with this managed component.
//
[assembly: AssemblyTitle("Configuration Management Controller and Telnovex SPA Library")]
[assembly: AssemblyDescription("Controller and Telnovex SPA Routines for the Configuration Management application.")]

[assembly: AssemblyVersion(AutoVer.CUtilityAutoVer.AutoVer)]


namespace AssemblyVersion
{
  class Info
  {
    public const string CompanyName = "Zenritro Elnono, Inc.";
    public const string ProductName = "Telnovex \u00AE 5";
    public const string LegalCopyright = "Copyright \u00A9 1995-2020";
    public const string LegalTrademarks = "Telnovex \u00AE";

  };
}

namespace AutoVer
{
    class CUtilityAutoVer
    {
        public const string AutoVer = "5.19.79.0";
    };
}
