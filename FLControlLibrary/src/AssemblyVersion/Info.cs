namespace AssemblyVersion
{
    /// <summary>
    /// Consts are baked into callers at compile time; rebuild after changing.
    /// </summary>
    internal class Info
    {
        public const string CompanyName = "Zenritro Elnono, Inc.";
        public const string ProductName = "Telnovex ® 5";
        public const string LegalCopyright = "Copyright © 1995-2020";
        public const string LegalTrademarks = "Telnovex ®";
    }
}
