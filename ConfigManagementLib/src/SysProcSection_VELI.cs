using System;
using System.Linq;
using ConfigManagementSPALib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// This classes holds the "!VELI" section. 
    /// The section contains the following fields:
    /// 1. The spa of a level transducer to be used for VELI
    /// 2. The update interval between VELI's for tank level when mixing state.
    /// 3. The spa of a temperature transducer to be used for VELI.
    /// 4. The update interval between VELI's for average temperature when mixing state.
    ///
    /// </summary>
    public class SysProcSection_VELI : SysProcSectionBase
    {
        /// <summary>
        /// All four values are on one line in the order
        /// "levelSPA,levelInterval,temperatureSPA,temperatureInterval", followed by a newline.
        /// </summary>
        private SysProcAddress levelSPA_;
        private int levelInterval_;
        private SysProcAddress temperatureSPA_;
        private int temperatureInterval_;

        /// <summary>
        /// Constructor. Clears all the values to their defaults.
        /// </summary>
        public SysProcSection_VELI() { Clear(); }


        /// <summary>
        /// Constructor. Sets the fields to the given values.
        /// </summary>
        /// <param name="levelSPA">SPA of the tank level transducer.</param>
        /// <param name="levelInterval">Update interval in seconds when the DA is in mixing state.</param>
        /// <param name="temperatureSPA">SPA of the tank temperature transducer.</param>
        /// <param name="temperatureInterval">Update interval in seconds when the DA is in mixing state.</param>
        public SysProcSection_VELI(SysProcAddress levelSPA, int levelInterval, SysProcAddress temperatureSPA, int temperatureInterval)
        {
            // Values are stored as given. Neither interval is range-checked here or in Parse.
            levelSPA_ = levelSPA; levelInterval_ = levelInterval; temperatureSPA_ = temperatureSPA; temperatureInterval_ = temperatureInterval;
        }

        /// <summary>
        /// The name of the section "!VELI".
        /// </summary>
        public override string SectionName { get { return "!VELI"; } }

        /// <summary>
        /// The full parser implementation for the section "!VELI". It fills the fields of the 
        /// object with the contents of the section and stores any error tat occurs in
        /// the file.
        /// 
        /// This method sets the IsModified flag to its unmodified value.
        /// </summary>
        /// <param name="file">The file to read from.</param>
        /// <param name="offset">The parser index into the file.</param>
        internal override void Parse(String file, ref int offset)
        {
            // The parse order must match the field order above, because each value is followed by
            // the separator that precedes the next one.
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            //level spa
            levelSPA_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);

            //level interval
            levelInterval_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);

            //temperature spa
            temperatureSPA_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);

            //temperature interval
            temperatureInterval_ = ParseInt(file, ref offset);
            // The temperature interval is the last value, so a newline follows it instead of a
            // comma.
            ParseNL(file, ref offset);
        }


        /// <summary>
        /// Deep clone of all fields.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_VELI(levelSPA_, levelInterval_, temperatureSPA_, temperatureInterval_); ;
        }

        /// <summary>
        /// Clears all the values to their defaults. Sets the IsModified flag tot 
        /// its unmodified value.
        /// </summary>
        public sealed override void Clear()
        {
            // After Clear both addresses are new SysProcAddress values and both intervals are 0.
            levelSPA_ = new SysProcAddress();
            levelInterval_ = 0;
            temperatureSPA_ = new SysProcAddress();
            temperatureInterval_ = 0;
        }

        /// <summary>
        /// The SPA of the level transducer.
        /// </summary>
        public SysProcAddress LevelSPA
        {
            get
            {
                return levelSPA_;
            }
            set
            {
                // The change test uses the != operator of SysProcAddress. IsModified is raised
                // only when that reports a difference.
                if (value != levelSPA_) { levelSPA_ = value; IsModified = true; }
            }
        }

        /// <summary>
        /// Level update interval in seconds.
        /// </summary>
        public int LevelInterval
        {
            get
            {
                return levelInterval_;
            }
            set
            {
                // IsModified is raised only when the interval actually changes.
                if (value != levelInterval_) { levelInterval_ = value; IsModified = true; }
            }
        }


        /// <summary>
        /// The SPA of the temperature transducer.
        /// </summary>
        public SysProcAddress TemperatureSPA
        {
            get
            {
                return temperatureSPA_;
            }
            set
            {
                if (value != temperatureSPA_) { temperatureSPA_ = value; IsModified = true; }
            }
        }

        /// <summary>
        /// Temperature update interval in seconds.
        /// </summary>
        public int TemperatureInterval
        {
            get
            {
                return temperatureInterval_;
            }
            set
            {
                if (value != temperatureInterval_) { temperatureInterval_ = value; IsModified = true; }
            }
        }


        /// <summary>
        /// Creates a new string form of the object.
        /// </summary>
        /// <returns>The object as a string as it would be in the config file.</returns>
        public override string ToString()
        {
            // With intervals 60 and 120 the data line reads "<levelSPA>,60,<temperatureSPA>,120"
            // followed by a newline.
            return SectionName + "\n" +
                    ConfigFormat.FormatSysProcAddress(levelSPA_) + "," + 
                    levelInterval_.ToString() + "," +
                    ConfigFormat.FormatSysProcAddress(temperatureSPA_) + "," +
                    temperatureInterval_.ToString() + "\n";
        }

        static public bool operator ==(SysProcSection_VELI a, SysProcSection_VELI b)
        {
            if (((object)a == null) && ((object)b == null)) return true;
            if (((object)a == null) || ((object)b == null)) return false;
            return (a.levelSPA_ == b.levelSPA_) &&
                    (a.levelInterval_ == b.levelInterval_) &&
                    (a.temperatureSPA_ == b.temperatureSPA_) &&
                    (a.temperatureInterval_ == b.temperatureInterval_);
        }

        static public bool operator !=(SysProcSection_VELI a, SysProcSection_VELI b)
        {
            return (!(a == b));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_VELI)) return false;
            return (this == (SysProcSection_VELI)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses the two addresses, which == also compares, so equal sections give equal
            // hashes.
            return levelSPA_.GetHashCode() ^ temperatureSPA_.GetHashCode();
        }
    }
}
