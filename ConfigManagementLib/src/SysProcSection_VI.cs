using System;
using System.Linq;
using ConfigManagementSPALib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// This classes holds the "!VI" section. 
    /// The section contains the following fields:
    /// 1. The spa of a level transducer which is in VI valve test.
    /// 2. The minimum measurement interval of a Vertex LDU's. See Vertex manual D37228.
    ///
    /// </summary>
    public class SysProcSection_VI : SysProcSectionBase
    {
        /// <summary>
        /// Both values are on one line, "spa,minMeasInt", followed by a newline.
        /// </summary>
        private SysProcAddress spa_;
        private double minMeasInt_;

        /// <summary>
        /// Constructor. Clears all the values to their defaults.
        /// </summary>
        public SysProcSection_VI() { Clear(); }


        /// <summary>
        /// Constructor. Sets the fields to the given values.
        /// </summary>
        /// <param name="spa">The SPA of a level transducer which is in VI test.</param>
        /// <param name="minMeasInt">Minimum measurement interval of a Vertex LDU's. See Vertex manual D37228.</param>
        public SysProcSection_VI(SysProcAddress spa, double minMeasInt) { spa_ = spa; minMeasInt_ = minMeasInt; }

        /// <summary>
        /// The name of the section "!VI".
        /// </summary>
        public override string SectionName { get { return "!VI"; } }

        /// <summary>
        /// The full parser implementation for the section "!VI". It fills the fields of the 
        /// object with the contents of the section and stores any error tat occurs in
        /// the file.
        /// 
        /// This method sets the IsModified flag to its unmodified value.
        /// </summary>
        /// <param name="file">The file to read from.</param>
        /// <param name="offset">The parser index into the file.</param>
        internal override void Parse(String file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            //spa
            spa_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);

            //minMeasInt
            minMeasInt_ = ParseDataValue(file, ref offset);
            // The interval is the last value on the line, so a newline follows it instead of a
            // comma.
            ParseNL(file, ref offset);
        }


        /// <summary>
        /// Deep clone of all fields.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_VI(spa_, minMeasInt_);
        }

        /// <summary>
        /// Clears all the values to their defaults. Sets the IsModified flag tot 
        /// its unmodified value.
        /// </summary>
        public sealed override void Clear()
        {
            spa_ = new SysProcAddress();
            // After Clear the interval is 0.0 and the address is a new SysProcAddress.
            minMeasInt_ = 0.0;
        }

        /// <summary>
        /// The SPA of the level transducer.
        /// </summary>
        public SysProcAddress SPA
        {
            get
            {
                return spa_;
            }
            set
            {
                if (value != spa_) { spa_ = value; IsModified = true; }
            }
        }

        /// <summary>
        /// Minimum Vertex LDU Measurement interval. Updated when test is started.
        /// </summary>
        public double MinimumMeasurementInterval
        {
            get
            {
                return minMeasInt_;
            }
            set
            {
                // The doubles are compared exactly, so any difference in the value, however small,
                // raises IsModified.
                if (value != minMeasInt_) { minMeasInt_ = value; IsModified = true; }
            }
        }

        /// <summary>
        /// Creates a new string form of the object.
        /// </summary>
        /// <returns>The object as a string as it would be in the config file.</returns>
        public override string ToString()
        {
            // The interval is written with FormatDataValueSingle, which is the counterpart of
            // ParseDataValue in Parse.
            return SectionName + "\n" +
                    ConfigFormat.FormatSysProcAddress(spa_) + "," +
                    ConfigFormat.FormatDataValueSingle(minMeasInt_) + "\n";
        }

        static public bool operator ==(SysProcSection_VI a, SysProcSection_VI b)
        {
            if (((object)a == null) && ((object)b == null)) return true;
            if (((object)a == null) || ((object)b == null)) return false;
            // The interval is compared with exact double equality, as in the setter.
            return (a.spa_ == b.spa_) && (a.minMeasInt_ == b.minMeasInt_);
        }

        static public bool operator !=(SysProcSection_VI a, SysProcSection_VI b)
        {
            return (!(a == b));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_VI)) return false;
            return (this == (SysProcSection_VI)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses the same two fields that == compares, so equal sections give equal
            // hashes.
            return spa_.GetHashCode() ^ minMeasInt_.GetHashCode();
        }
    }
}
