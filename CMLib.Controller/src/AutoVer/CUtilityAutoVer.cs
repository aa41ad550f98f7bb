namespace AutoVer
{
    // This file is generated automatically DO NOT MODIFY!
    internal class CUtilityAutoVer
    {
        /// <summary>
        /// This file is generated, so any manual edit here is overwritten when it is regenerated.
        /// </summary>
        public const string AutoVer = "5.19.79.0";
    }
}
