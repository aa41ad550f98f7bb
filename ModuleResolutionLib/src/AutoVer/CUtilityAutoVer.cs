/*
 * Holds a single compile-time constant with the assembly version string, for shared use.
 */
namespace AutoVer
{
    internal class CUtilityAutoVer
    {
        public const string AutoVer = "5.19.79.0";
    }
}
