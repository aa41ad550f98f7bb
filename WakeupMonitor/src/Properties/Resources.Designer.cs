namespace WakeupMonitor.Properties {
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("WakeupMonitor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Icon AlarmClk {
            get { return (System.Drawing.Icon)ResourceManager.GetObject("AlarmClk"); }
        }
        
        internal static string CouldNotCommunicate {
            get { return ResourceManager.GetString("CouldNotCommunicate"); }
        }
        
        internal static string CouldNotShowMainFormUnexpected {
            get { return ResourceManager.GetString("CouldNotShowMainFormUnexpected"); }
        }
        
        internal static string CouldNotStartService {
            get { return ResourceManager.GetString("CouldNotStartService"); }
        }
        
        internal static string InitializationErrorTitle {
            get { return ResourceManager.GetString("InitializationErrorTitle"); }
        }
    }
}
