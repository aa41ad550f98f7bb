using System;
using System.Linq;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// This is the base class for the "!USR", "!USR_1" and "!USR_2" sections.
    /// They contain the following fields:
    /// 1. The string usrField.
    /// </summary>
    public class SysProcSection_USR : SysProcSectionBase
    {
        protected String usrField_;
        /// <summary>
        /// Defaults to "!USR". The subclasses pass their own names through the two-argument
        /// constructor.
        /// </summary>
        protected String sectionName_ = "!USR";

        /// <summary>
        /// Constructor. Clears all the values to their defaults.
        /// </summary>
        public SysProcSection_USR() { Clear(); }

        /// <summary>
        /// Constructor. Sets the USR field to the given value.
        /// </summary>
        /// <param name="usrField">The new value of the USR field.</param>
        public SysProcSection_USR(String usrField) { usrField_ = usrField; }

        /// <summary>
        /// Constructor. Sets the USR field to the given value.
        /// </summary>
        /// <param name="sectionName">The name of the section, this includes the prefix '!' as it would appear in the configuration file.</param>
        /// <param name="usrField">The new value of the USR field.</param>
        public SysProcSection_USR(String sectionName, String usrField) { sectionName_ = sectionName; usrField_ = usrField; }

        /// <summary>
        /// The name of the section "!USR", "!USR_1" and "!USR_2".
        /// </summary>
        public override string SectionName { get { return sectionName_; } }

        /// <summary>
        /// The full parser implementation for the sections "!USR", "!USR1" and "!USR2". It fills the field of the 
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
            
            usrField_ = ParseQStr(file, ref offset, 32);

            ParseNL(file, ref offset);
        }


        /// <summary>
        /// Deep clone of all fields. The actual class itself will, of course, also be cloned.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override SysProcSectionBase Clone()
        {
            // The one-argument constructor leaves the name at "!USR". USR_1 and USR_2 override
            // Clone so that their names carry over.
            return new SysProcSection_USR(usrField_);
        }

        /// <summary>
        /// Clears all the values to their defaults. Sets the IsModified flag tot 
        /// its unmodified value.
        /// </summary>
        public sealed override void Clear()
        {
            // Only the text is reset. The section name is kept, so a subclass keeps its name after
            // Clear.
            usrField_ = "";
        }

        /// <summary>
        /// The USR field.
        /// </summary>
        public String USRField
        {
            get
            {
                return usrField_;
            }
            set
            {
                // IsModified is raised only when the text actually changes.
                if (value != usrField_) { usrField_ = value; IsModified = true; }
            }
        }

        /// <summary>
        /// Creates a new string form of the object.
        /// </summary>
        /// <returns>The object as a string as it would be in the config file.</returns>
        public override string ToString()
        {
            // Writes the header line and then the quoted text on its own line, which is the layout
            // Parse reads.
            return SectionName + "\n" +
                    ConfigFormat.FormatQStr(usrField_) + "\n";
        }


        static public bool operator ==(SysProcSection_USR a, SysProcSection_USR b)
        {
            if (((object)a == null) && ((object)b == null)) return true;
            if (((object)a == null) || ((object)b == null)) return false;
            // Only the text is compared, not the section name or subclass type. A !USR_1 and a
            // !USR_2 holding the same text compare equal.
            return a.usrField_ == b.usrField_;
        }

        static public bool operator !=(SysProcSection_USR a, SysProcSection_USR b)
        {
            return (!(a == b));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_USR)) return false;
            return (this == (SysProcSection_USR)obj);
        }

        public override int GetHashCode()
        {
            return usrField_.GetHashCode();
        }
    }

    /// <summary>
    /// A subclass of SysProcSection_USR which indicates the second USR field "!USR_1"
    /// </summary>
    public class SysProcSection_USR_1 : SysProcSection_USR
    {
        /// <summary>
        /// Each subclass fixes its name through the base constructor, and its default text is "",
        /// the same as Clear.
        /// </summary>
        public SysProcSection_USR_1() : base("!USR_1", "") { }
        public SysProcSection_USR_1(String usrField) : base("!USR_1", usrField) { }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_USR_1(usrField_);
        }
    }

    /// <summary>
    /// A subclass of SysProcSection_USR which indicates the third USR field "!USR_2"
    /// </summary>
    public class SysProcSection_USR_2 : SysProcSection_USR
    {
        public SysProcSection_USR_2() : base("!USR_2", "") { }
        public SysProcSection_USR_2(String usrField) : base("!USR_2", usrField) { }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_USR_2(usrField_);
        }
    }
}
