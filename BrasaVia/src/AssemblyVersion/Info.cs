namespace AssemblyVersion
{
    /// <summary>
    /// This class is for the Assembly info not covered by the AssemblyInfo attributes.
    /// </summary>
    internal class Info
    {
        /// <summary>
        /// Const values are copied into each calling assembly at compile time, so changing them
        /// needs those callers rebuilt.
        /// </summary>
        public const string CompanyName = "Example Instruments, Inc.";
        public const string ProductName = "Telnovex ® 5";
        public const string LegalCopyright = "Copyright © 1995-2020";
        public const string LegalTrademarks = "Telnovex ®";

    }
}
