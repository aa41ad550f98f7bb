/*
 * Exposes one four-part, dot-separated version string as a compile-time constant that other code
 * can read.
 */
namespace AutoVer
{
    class CUtilityAutoVer
    {
        public const string AutoVer = "5.19.79.0";
    }
}
