using System;
using System.Linq;

namespace ConfigManagementLib
{
    /// <summary>
    /// This classes holds the "!VRSRC" section. 
    /// The section contains the following fields:
    /// 1. A flag which indicates the DA is using Vertex valves or microwave gauges as velocity sources.
    /// </summary>
    public class SysProcSection_VRSRC : SysProcSectionBase
    {
        /// <summary>
        /// Defaults to false through Clear.
        /// </summary>
        bool flag_;
        /// <summary>
        /// Constructor. Clears all the values to their defaults.
        /// </summary>
        public SysProcSection_VRSRC() { Clear(); }

        /// <summary>
        /// Constructor. Sets the fields to the given values.
        /// </summary>
        /// <param name="flag"></param>
        public SysProcSection_VRSRC(bool flag) { flag_ = flag; }

        /// <summary>
        /// The name of the section "!VRSRC".
        /// </summary>
        public override string SectionName { get { return "!VRSRC"; } }

        /// <summary>
        /// The full parser implementation for the section "!VRSRC". It fills the fields of the 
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

            // The section holds a single boolean on one line, read with ParseBool and written back
            // with FormatBool.
            flag_ = ParseBool(file, ref offset);
            ParseNL(file, ref offset);
        }


        /// <summary>
        /// Deep clone of all fields.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_VRSRC(flag_);
        }

        /// <summary>
        /// Clears all the values to their defaults. Sets the IsModified flag tot 
        /// its unmodified value.
        /// </summary>
        public sealed override void Clear()
        {
            flag_ = false;
        }

        /// <summary>
        /// The flag which indicates the DA is using Vertex valves or microwave gauges as velocity sources.
        /// </summary>
        public bool Flag
        {
            get
            {
                return flag_;
            }
            set
            {
                // IsModified is raised only when the flag actually changes.
                if (value != flag_) { flag_ = value; IsModified = true; }
            }
        }

        /// <summary>
        /// Creates a new string form of the object.
        /// </summary>
        /// <returns>The object as a string as it would be in the config file.</returns>
        public override string ToString()
        {
            // Writes the header line and the flag on its own line, the layout Parse reads.
            return SectionName + "\n" +
                    ConfigFormat.FormatBool(flag_) + "\n";
        }

        static public bool operator ==(SysProcSection_VRSRC a, SysProcSection_VRSRC b)
        {
            if (((object)a == null) && ((object)b == null)) return true;
            if (((object)a == null) || ((object)b == null)) return false;
            return a.flag_ == b.flag_;
        }

        static public bool operator !=(SysProcSection_VRSRC a, SysProcSection_VRSRC b)
        {
            return (!(a == b));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_VRSRC)) return false;
            return (this == (SysProcSection_VRSRC)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses the flag alone, matching ==.
            return flag_.GetHashCode();
        }
    }
}
