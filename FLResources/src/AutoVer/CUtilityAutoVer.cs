/*
 * Holds a fixed four-part version string as a compile-time constant.
 */
namespace AutoVer
{
	class CUtilityAutoVer
	{
		public const string AutoVer = "5.19.79.0";
	}
}
