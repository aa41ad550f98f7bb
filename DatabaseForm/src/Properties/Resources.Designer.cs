namespace DatabaseForm.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("DatabaseForm.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Database Config (*.cfg)|*.cfg|All Files (*.*)|*.*.
        /// </summary>
        internal static string ConfigFileFilters {
            get {
                return ResourceManager.GetString("ConfigFileFilters", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Database Files (*.mdb;*.sdb)|*.mdb;*.sdb|All Files (*.*)|*.*.
        /// </summary>
        internal static string DatabaseFileFilters {
            get {
                return ResourceManager.GetString("DatabaseFileFilters", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Failed to connect to the server..
        /// </summary>
        internal static string FailedToConnectToServer {
            get {
                return ResourceManager.GetString("FailedToConnectToServer", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The database version is not supported..
        /// </summary>
        internal static string InvalidDatabaseVersion {
            get {
                return ResourceManager.GetString("InvalidDatabaseVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid user name or password..
        /// </summary>
        internal static string InvalidUsernamePassword {
            get {
                return ResourceManager.GetString("InvalidUsernamePassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You must select a database..
        /// </summary>
        internal static string MustSelectDatabase {
            get {
                return ResourceManager.GetString("MustSelectDatabase", resourceCulture);
            }
        }
    }
}
