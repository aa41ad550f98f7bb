namespace Telnovex.Services.Scheduler.Configuration.Properties {
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Telnovex.Services.Scheduler.Configuration.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static string ErrUnexpectedWMIError {
            get { return ResourceManager.GetString("ErrUnexpectedWMIError"); }
        }
        
        internal static string ErrLoadingConfiguration {
            get { return ResourceManager.GetString("ErrLoadingConfiguration"); }
        }
        
        internal static string ErrSavingConfiguration {
            get { return ResourceManager.GetString("ErrSavingConfiguration"); }
        }
    }
}
