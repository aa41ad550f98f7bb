using System;

namespace Utility
{
    /// <summary>
    /// Provides an convenience encapsulation for FL_ROOT environment variable.
    /// </summary>
    public static class FLEnvironment
    {
        /// <summary>
        /// Gets the FL_ROOT path.
        /// </summary>
        public static string FL_ROOT
        {
            get
            {
                string flRoot = System.Environment.GetEnvironmentVariable("FL_ROOT");
                // A missing or empty variable throws; it is not defaulted.
                if (string.IsNullOrEmpty(flRoot))
                {
                    throw new Exception("FL_ROOT must be set");
                }
                // A trailing backslash is added so callers can append a file name directly;
                // "C:\FL" becomes "C:\FL\".
                if (flRoot.EndsWith("/") == false && flRoot.EndsWith("\\") == false)
                {
                    flRoot += @"\";
                }
                return flRoot;
            }
        }
    }
}
