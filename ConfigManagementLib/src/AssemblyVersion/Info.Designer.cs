namespace AssemblyVersion {
    
    
    /// <remarks/>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Improved Visual Studio 2008 Auto Version Increment", "2.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    internal class Info {
        /// <remarks/>
        public const string CompanyName = "Zenritro Elnono, Inc.";
        
        /// <remarks/>
        public const string ProductName = "Telnovex ® 5";
        
        /// <remarks/>
        public const string LegalCopyright = "Copyright © 1995-2020";
        
        /// <remarks/>
        public const string LegalTrademarks = "Telnovex ®";
    }
}
