using System;

namespace AutoVer
{
	/// <summary>
	/// This class provides assembly version number information.
	/// </summary>
	class CUtilityAutoVer
	{
		/// <summary>
		/// Used as both AssemblyVersion and AssemblyFileVersion, so it must stay in four-part
		/// numeric form.
		/// </summary>
		public const String AutoVer = "5.19.79.0";
	};

};
