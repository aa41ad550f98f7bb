namespace ModuleResolutionGUILib.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ModuleResolutionGUILib.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ACTION {
            get {
                return ResourceManager.GetString("ACTION", resourceCulture);
            }
        }
        
        internal static string ADD_TO_DATABASE {
            get {
                return ResourceManager.GetString("ADD_TO_DATABASE", resourceCulture);
            }
        }
        
        internal static string CLONE_FROM_DATABASE {
            get {
                return ResourceManager.GetString("CLONE_FROM_DATABASE", resourceCulture);
            }
        }
        
        internal static string CONFIGURE_TO_DATABASE {
            get {
                return ResourceManager.GetString("CONFIGURE_TO_DATABASE", resourceCulture);
            }
        }
        
        internal static string CONNECTED_MODULES {
            get {
                return ResourceManager.GetString("CONNECTED_MODULES", resourceCulture);
            }
        }
        
        internal static string DATABASE_MODULES {
            get {
                return ResourceManager.GetString("DATABASE_MODULES", resourceCulture);
            }
        }
        
        internal static string ERROR_SITE_NAME_BLANK {
            get {
                return ResourceManager.GetString("ERROR_SITE_NAME_BLANK", resourceCulture);
            }
        }
        
        internal static string ERROR_SITE_NAME_INVALID {
            get {
                return ResourceManager.GetString("ERROR_SITE_NAME_INVALID", resourceCulture);
            }
        }
        
        internal static string HELP {
            get {
                return ResourceManager.GetString("HELP", resourceCulture);
            }
        }
        
        internal static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        internal static string INFO {
            get {
                return ResourceManager.GetString("INFO", resourceCulture);
            }
        }
        
        internal static string MATCHED_WITH {
            get {
                return ResourceManager.GetString("MATCHED_WITH", resourceCulture);
            }
        }
        
        internal static string NONE {
            get {
                return ResourceManager.GetString("NONE", resourceCulture);
            }
        }
        
        internal static string SITE_MISMATCH_CONNECT {
            get {
                return ResourceManager.GetString("SITE_MISMATCH_CONNECT", resourceCulture);
            }
        }
    }
}
