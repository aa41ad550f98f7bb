/*
 * Holds one version string as a const, copied into callers at compile time.
 */
namespace AutoVer
{
    internal class CUtilityAutoVer
    {
        public const string AutoVer = "5.19.79.0";
    }
}
