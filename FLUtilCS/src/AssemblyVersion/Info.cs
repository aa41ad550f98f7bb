/*
 * NOTE!!!
 * Microsoft says:  "It is recommended that direct modification of this assembly information file be avoided. 
 *  Doing so can lead to inconsistent information being compiled into an assembly."
 */
using AssemblyVersion;

namespace AssemblyVersion
{
    /// <summary>
    /// Constants are copied into each use at compile time, so dependents need rebuilding after a
    /// change.
    /// </summary>
    class Info
    {
        public const string CompanyName = @"Zenritro Elnono, Inc.";
        public const string ProductName = @"Telnovex ® 5";
        public const string LegalCopyright = @"Copyright © 1995-2020";
        public const string LegalTrademarks = @"Telnovex ®";
    }
}
