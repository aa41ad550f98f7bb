/*
 * Reads and writes per-user settings under one fixed category through Utility.Registry, passing
 * null as the second argument on every call. Booleans are stored as integers, with true written as
 * 1 and false as 0.
 */
using System;
using System.Windows.Forms;

namespace SiteReport
{
    class SiteReportRegistry
    {
        private const string ExportCategory = "SiteReport";
        public static Int32 GetInt(string valueName, int defaultValue)
        {
            return Utility.Registry.GetUserInt(ExportCategory, null, valueName, defaultValue);
        }

        public static bool GetBool(string valueName, bool defaultValue)
        {
            // The default is turned into 1 or 0 before the lookup, so a missing value gives back
            // that default; on read, any nonzero value counts as true, so a stored 5 reads as
            // true.
            return GetInt(valueName, defaultValue ? 1 : 0) != 0;
        }

        public static string GetString(string valueName, string defaultValue)
        {
            return Utility.Registry.GetUserString(ExportCategory, null, valueName, defaultValue);
        }

        public static void SetInt(string valueName, int value)
        {
            Utility.Registry.SetUserInt(ExportCategory, null, valueName, value);
        }

        public static void SetBool(string valueName, bool value)
        {
            SetInt(valueName, value ? 1 : 0);
        }

        public static void SetString(string valueName, string value)
        {
            Utility.Registry.SetUserString(ExportCategory, null, valueName, value);
        }
    }
}
