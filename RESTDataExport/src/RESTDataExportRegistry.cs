using System;

namespace RESTDataExport
{
    /// <summary>
    /// The window's settings in the user's registry, as DataExport keeps its own (DataExportRegistry),
    /// under this program's category; an instance name (a connect string) keeps a database's selection.
    /// </summary>
    class RESTDataExportRegistry
    {
        private const string ExportCategory = "RESTDataExport";

        public static string[] GetInstances()
        {
            return Utility.Registry.GetUserInstances(ExportCategory);
        }

        public static int GetInt(string instance, string valueName, int defaultValue)
        {
            return Utility.Registry.GetUserInt(ExportCategory, instance, valueName, defaultValue);
        }

        public static bool GetBool(string instance, string valueName, bool defaultValue)
        {
            return (GetInt(instance, valueName, defaultValue ? 1 : 0) != 0);
        }

        public static string GetString(string instance, string valueName, string defaultValue)
        {
            return Utility.Registry.GetUserString(ExportCategory, instance, valueName, defaultValue);
        }

        public static void SetInt(string instance, string valueName, int value)
        {
            Utility.Registry.SetUserInt(ExportCategory, instance, valueName, value);
        }

        public static void SetBool(string instance, string valueName, bool value)
        {
            SetInt(instance, valueName, value ? 1 : 0);
        }

        public static void SetString(string instance, string valueName, string value)
        {
            Utility.Registry.SetUserString(ExportCategory, instance, valueName, value);
        }

        public static DateTime GetDate(string instance, string valueName, DateTime defaultValue)
        {
            return Convert.ToDateTime(GetString(instance, valueName, defaultValue.ToShortDateString()));
        }

        public static void SetDate(string instance, string valueName, DateTime value)
        {
            SetString(instance, valueName, value.ToShortDateString());
        }

        public static DateTime GetTime(string instance, string valueName, DateTime defaultValue)
        {
            return Convert.ToDateTime(GetString(instance, valueName, defaultValue.ToShortTimeString()));
        }

        public static void SetTime(string instance, string valueName, DateTime value)
        {
            SetString(instance, valueName, value.ToShortTimeString());
        }

        /// <summary>The ingestion server as host[:port], as the window's URL field holds it.</summary>
        public static string RestApiHost
        {
            get { return GetString(null, "RestApiHost", ""); }
            set { SetString(null, "RestApiHost", value); }
        }

        public static string AuthUser
        {
            get { return GetString(null, "AuthUser", ""); }
            set { SetString(null, "AuthUser", value); }
        }

        /// <summary>
        /// The token server: https on the host, as the server configuration (FLServerCnfg2) forms it;
        /// an "AuthUrl" value set in this category takes its place.
        /// </summary>
        public static string AuthUrl
        {
            get { return GetString(null, "AuthUrl", "https://" + RestApiHost); }
        }

        /// <summary>The WebSocket server: wss on the host; a "WebSockerUrl" value takes its place.</summary>
        public static string DataUrl
        {
            get { return GetString(null, "WebSockerUrl", "wss://" + RestApiHost); }
        }
    }
}
