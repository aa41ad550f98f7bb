namespace DatabaseConversion7to8.Properties {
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
                    resourceMan = new global::System.Resources.ResourceManager("DatabaseConversion7to8.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar to Closing database.
        /// </summary>
        internal static string IDS_CLOSING_DATABASE {
            get {
                return ResourceManager.GetString("IDS_CLOSING_DATABASE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Creating source working copy.
        /// </summary>
        internal static string IDS_CREATE_SOURCE_WORKING_COPY {
            get {
                return ResourceManager.GetString("IDS_CREATE_SOURCE_WORKING_COPY", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Opening source database.
        /// </summary>
        internal static string IDS_OPENING_SOURCE_DATABASE {
            get {
                return ResourceManager.GetString("IDS_OPENING_SOURCE_DATABASE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Source database opened.
        /// </summary>
        internal static string IDS_SOURCE_DATABASE_OPENED {
            get {
                return ResourceManager.GetString("IDS_SOURCE_DATABASE_OPENED", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Working copy created.
        /// </summary>
        internal static string IDS_WORKING_COPY_CREATED {
            get {
                return ResourceManager.GetString("IDS_WORKING_COPY_CREATED", resourceCulture);
            }
        }
    }
}
