//------------------------------------------------------------------------------
// Strongly-typed resource class for Resources.resx (the ingestion API's JSON schemas).
//------------------------------------------------------------------------------

namespace GalteLin.Resources {
    using System;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GalteLin.Resources.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string action_schema_json {
            get {
                return ResourceManager.GetString("action_schema_json");
            }
        }

        internal static string alarm_schema_json {
            get {
                return ResourceManager.GetString("alarm_schema_json");
            }
        }

        internal static string device_schema_json {
            get {
                return ResourceManager.GetString("device_schema_json");
            }
        }

        internal static string event_schema_json {
            get {
                return ResourceManager.GetString("event_schema_json");
            }
        }

        internal static string quantity_schema_json {
            get {
                return ResourceManager.GetString("quantity_schema_json");
            }
        }

        internal static string resource_schema_json {
            get {
                return ResourceManager.GetString("resource_schema_json");
            }
        }

        internal static string response_schema_json {
            get {
                return ResourceManager.GetString("response_schema_json");
            }
        }

        internal static string site_schema_json {
            get {
                return ResourceManager.GetString("site_schema_json");
            }
        }
    }
}
