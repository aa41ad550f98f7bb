using System;
using System.IO;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// Gets the current culture help file name.
    /// </summary>
    public class TelnovexHelpFile
    {
        /// <summary>
        /// TelnovexCulture object to get the culture language name.
        /// </summary>
        static private TelnovexCulture _culture = new TelnovexCulture();

        /// <summary>
        /// Gets the help file name for the current culture.
        /// </summary>
        /// <returns>help file name for the current culture.</returns>
       static public string GetName()
        {
            string s = "";
            // For "C:\App\Flow.exe" in English at tier A, this gives "C:\App\Flow-English.chm";
            // every ".exe" in the path is replaced, not only the extension.
            s = Application.ExecutablePath.Replace(".exe", "-") + _culture.GetCurrentCultureElnonoName();
           
            // For any tier not listed, no ".chm" suffix is appended.
            switch (Globals.CryptKeyLevel)
            {
                case ENUM_TIER_TYPE.TT_TIER_B:
                    s += "1.chm";
                    break;
                case ENUM_TIER_TYPE.TT_TIER_A:
                    s += ".chm";
                    break;
                case ENUM_TIER_TYPE.TT_TIER_C:
                    s += "2.chm";
                    break;
            }
            FileInfo fileInfo = new FileInfo(s);
            // A missing file is logged but its path is still returned.
            if (!fileInfo.Exists)
            {
                Logger.LogError("Failed to locate the help file " + s);
            }
            return s;
        }
    }
}
