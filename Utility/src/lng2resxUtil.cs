using System.Linq;

namespace Utility
{
    /// <summary>
    /// Provides an interface to extract the path and resx from a resx reference.
    /// </summary>
    public class lng2resxUtil
    {
        /// <summary>
        /// Parse the resx character encoded (unicode) file path and the string data field
        /// from the file out of a resx reference.
        /// </summary>
        /// <param name="s">The string to parse.</param>
        /// <param name="resxPath">The resx encoded path.</param>
        /// <param name="resxField">The string data field in the file to extract.</param>
        /// <returns>true if successful otherwise false.</returns>
        public static bool ParseResxReference(string s, out string resxPath, out string resxField)
        {
            resxPath = "";
            resxField = "";
            // "[Strings.resx:Title]" gives the path "Strings.resx" and the field "Title"; the path
            // cannot contain ':', so an absolute path with a drive letter does not match.
            System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex("\\s*\\[([^:]+)[:]([^\\]]+)\\]\\s*");
            System.Text.RegularExpressions.Match match = regEx.Match(s);
            if (match.Success)
            {
                resxPath = match.Groups[1].Value;
                resxField = match.Groups[2].Value;
                return true;
            }
            return false;
        }
    }
}
