/*
 * Exposes one four-part version string as a const, which callers embed when compiled.
 */
namespace AutoVer
{
    class CUtilityAutoVer
    {
        public const string AutoVer = "5.19.79.0";
    }
}
