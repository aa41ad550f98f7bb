namespace AssemblyVersion
{
    internal class Info
    {
        /// <summary>
        /// These constants are compile-time values that are copied into every assembly that uses
        /// them.
        /// </summary>
        public const string CompanyName = "Zenritro Elnono, Inc.";
        public const string ProductName = "Telnovex ® 5";
        public const string LegalCopyright = "Copyright © 1995-2020";
        public const string LegalTrademarks = "Telnovex ®";
    }
}
