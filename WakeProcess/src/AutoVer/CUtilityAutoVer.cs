/*
 * Holds the version number as a compile-time string constant.
 */
namespace AutoVer
{
	internal class CUtilityAutoVer
	{
		public const string AutoVer = "5.19.79.0";
	};
}
