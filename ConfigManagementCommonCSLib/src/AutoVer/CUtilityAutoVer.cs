/*
 * Holds a single four-part dotted version string as a compile-time constant in an internal class.
 */
using System.Diagnostics.CodeAnalysis;


namespace AutoVer
{
  [SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores", Justification = "Constant variable names cannot contain spaces.")]
  class CUtilityAutoVer
  {
    public const string AutoVer = "5.19.79.0";
  }
}
