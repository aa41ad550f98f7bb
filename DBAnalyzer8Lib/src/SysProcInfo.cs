using LorsaNor;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// One process of a module's default set: its process ID, qualifiers and default config, calib
    /// and aux data files. Its name is the one the config file gives in its !SPN section.
    /// </summary>
    public class SysProcInfo
    {
        private int id_;
        private ENUM_PRIMARY_QUAL primaryQual_;
        private ENUM_SUB_QUAL subQual_;
        private string configFile_;
        private string calibFile_;
        private string auxDataFile_;

        public SysProcInfo(int id, ENUM_PRIMARY_QUAL primaryQual, ENUM_SUB_QUAL subQual, string configFile, string calibFile, string auxDataFile)
        {
            id_ = id;
            primaryQual_ = primaryQual;
            subQual_ = subQual;
            configFile_ = configFile;
            calibFile_ = calibFile;
            auxDataFile_ = auxDataFile;
        }

        public ENUM_PRIMARY_QUAL PrimaryQual { get { return primaryQual_; } }

        public ENUM_SUB_QUAL SubQual { get { return subQual_; } }

        /// <summary>
        /// The quoted text after !SPN, e.g. Time for "!SPN\n\"Time\"\n"; empty when there is none.
        /// </summary>
        public string Name
        {
            get
            {
                int start = configFile_.IndexOf("!SPN\n\"");
                if (start < 0)
                {
                    return "";
                }
                start += 6;
                return configFile_.Substring(start, configFile_.IndexOf('"', start) - start);
            }
        }
    }
}
