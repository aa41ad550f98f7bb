using System;
using System.Linq;
using ConfigManagementSPALib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// This classes holds the "!TLA" section. 
    /// The section contains the following fields:
    /// 1. The time when the tank level offset was calculated 
    ///    see Diagnostic Monitor Theory Manual for an explanation fo the tank level arm.
    /// 2. The tank level arm.
    /// </summary>
    public class SysProcSection_TLA : SysProcSectionBase
    {
        /// <summary>
        /// Time at which the level arm was calculated. Clear sets it to Constants.ElnonoEpoch.
        /// </summary>
        private DateTime time_;
        private DataItem levelOffset_;

        /// <summary>
        /// Constructor. Clears all the values to their defaults.
        /// </summary>
        public SysProcSection_TLA() { Clear(); }

        /// <summary>
        /// Constructor. Fills the fields with the given parameters.
        /// </summary>
        /// <param name="time"></param>
        /// <param name="levelOffset"></param>
        public SysProcSection_TLA(DateTime time, DataItem levelOffset) { time_ = time; levelOffset_ = levelOffset; }

        /// <summary>
        /// The name of the section "!TLA".
        /// </summary>
        public override string SectionName { get { return "!TLA"; } }

        /// <summary>
        /// The full parser implementation for the section "!TLA". It fills the fields of the 
        /// object with the contents of the section and stores any error tat occurs in
        /// the file.
        /// 
        /// This method sets the IsModified flag to its unmodified value.
        /// </summary>
        /// <param name="file">The file to read from.</param>
        /// <param name="offset">The parser index into the file.</param>
        protected internal void Parse_i(String file, ref int offset)
        {
            // The read order follows the layout ToString writes: the header line, then
            // "time,offset" on one line ending in a newline.
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            //time
            time_ = ParseDateTime(file, ref offset);
            // Time and level offset share one line, so the comma must be consumed before the data
            // item parser starts.
            ParseComma(file, ref offset);

            //level offset
            levelOffset_ = ParseDataItem(file, ref offset);
            ParseNL(file, ref offset);
        }


        /// <summary>
        /// Parses the section by means of Parse_i.
        /// 
        /// This method sets the IsModified flag tot its unmodified value.
        /// </summary>
        /// <param name="file">The file to read from.</param>
        internal override void Parse(string file, ref int offset)
        {
            // Parse only forwards to Parse_i, which can also be reached by derived types and from
            // within the assembly.
            Parse_i(file, ref offset);
        }

        /// <summary>
        /// Deep clone of all fields.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_TLA(time_, levelOffset_);
        }
        
        /// <summary>
        /// Clears all the values to their defaults. Sets the IsModified flag tot 
        /// its unmodified value.
        /// </summary>
        public override void Clear()
        {
            // Neither Clear nor the constructors change IsModified. Only the property setters
            // raise it.
            time_ = Constants.ElnonoEpoch;
            levelOffset_ = new DataItem();
        }

        /// <summary>
        /// The time when the tank level arm was calculated.
        /// </summary>
        public DateTime Time
        {
            get
            {
                return time_;
            }
            set
            {
                // IsModified is raised only on a real change, so assigning the current value
                // leaves the section unmodified.
                if(value != time_) { time_ = value; IsModified = true; }
            }
        }

        /// <summary>
        /// The tank level offset or level arm.
        /// </summary>
        public DataItem LevelOffset
        {
            get
            {
                return levelOffset_;
            }
            set
            {
                if (value != levelOffset_) { levelOffset_ = value; IsModified = true; }
            }
        }

        /// <summary>
        /// Creates a new string form of the object.
        /// </summary>
        /// <returns>The object as a string as it would be in the config file.</returns>
        public override string ToString()
        {
            // The output is the same two-line layout that Parse_i reads, so a parsed section is
            // written back in the shape it was read.
            return SectionName + "\n" +
                    ConfigFormat.FormatDateTime(time_) + "," +
                    ConfigFormat.FormatDataItem(levelOffset_) + "\n";
        }


        static public bool operator ==(SysProcSection_TLA a, SysProcSection_TLA b)
        {
            // The casts to object make these null checks compare references instead of calling
            // this operator again.
            if (((object)a == null) && ((object)b == null)) return true;
            if (((object)a == null) || ((object)b == null)) return false;
            return (a.time_ == b.time_) && (a.levelOffset_ == b.levelOffset_);
        }

        static public bool operator !=(SysProcSection_TLA a, SysProcSection_TLA b)
        {
            return (!(a == b));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_TLA)) return false;
            return (this == (SysProcSection_TLA)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses the same two fields that == compares, so equal sections give equal
            // hashes.
            return time_.GetHashCode() ^ levelOffset_.GetHashCode();
        }
    }
}
