namespace FLServerCnfg2.Properties {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("FLServerCnfg2.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cipher server could not be contacted..
        /// </summary>
        internal static string CipherContactBad {
            get {
                return ResourceManager.GetString("CipherContactBad");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The cipher server was contacted..
        /// </summary>
        internal static string CipherContactGood {
            get {
                return ResourceManager.GetString("CipherContactGood");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test the cipher settings before adding the IPListener..
        /// </summary>
        internal static string CipherTestRequired {
            get {
                return ResourceManager.GetString("CipherTestRequired");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Database created successfully..
        /// </summary>
        internal static string DatabaseCreatedSuccessfully {
            get {
                return ResourceManager.GetString("DatabaseCreatedSuccessfully");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error registering the service..
        /// </summary>
        internal static string ErrorRegisteringService {
            get {
                return ResourceManager.GetString("ErrorRegisteringService");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error registering the service: security error..
        /// </summary>
        internal static string ErrorRegisteringServiceSecurityError {
            get {
                return ResourceManager.GetString("ErrorRegisteringServiceSecurityError");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid database properties..
        /// </summary>
        internal static string IDS_INVALID_DB_PROP {
            get {
                return ResourceManager.GetString("IDS_INVALID_DB_PROP");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid parameters..
        /// </summary>
        internal static string InvalidParameters {
            get {
                return ResourceManager.GetString("InvalidParameters");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to License validation failed..
        /// </summary>
        internal static string LicenseValidationFailed {
            get {
                return ResourceManager.GetString("LicenseValidationFailed");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start.
        /// </summary>
        internal static string Start {
            get {
                return ResourceManager.GetString("Start");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stop.
        /// </summary>
        internal static string Stop {
            get {
                return ResourceManager.GetString("Stop");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to URI format error.
        /// </summary>
        internal static string URIFormatError {
            get {
                return ResourceManager.GetString("URIFormatError");
            }
        }
    }
}
