namespace AutoVer {
    
    
    /// <remarks/>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Improved Visual Studio 2008 Auto Version Increment", "2.0")]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    internal class CUtilityAutoVer {
        /// <remarks/>
        public const string AutoVer = "5.19.79.0";
    }
}
