/*
 * Supplies the version string that the assembly-level AssemblyVersion attribute reads.
 */
namespace AutoVer
{
	class CUtilityAutoVer
	{
		public const string AutoVer = "5.19.79.0";
	}
}
