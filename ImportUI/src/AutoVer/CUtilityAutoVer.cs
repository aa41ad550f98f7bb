using System;


namespace AutoVer
{
    /// <summary>
    /// Being a const, AutoVer is copied into each caller when that caller compiles.
    /// </summary>
    class CUtilityAutoVer
    {
        // Update this for each cab build RELEASE
        public const String AutoVer = "5.19.79.0";
    }
}
