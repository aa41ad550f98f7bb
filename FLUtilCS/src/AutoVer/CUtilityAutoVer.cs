/*
 * Holds one version string as a constant for other code to read.
 */
using AssemblyVersion;

namespace AutoVer
{
    class CUtilityAutoVer
    {
        /// <summary>
        /// Being const, the value is copied into any code that references it when that code is
        /// compiled.
        /// </summary>
        public const string AutoVer = @"5.19.79.0";
    }
}
