using System;
using System.Collections.Generic;
using System.Linq;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// This classes holds the "!UNCONFIG" section. 
    /// The section contains the following fields:
    /// 1. A list of DA ID's which are indicated as unconfigured.
    ///
    /// </summary>
    public class SysProcSection_UNCONFIG : SysProcSectionBase
    {
        /// <summary>
        /// The list is created at declaration because the default constructor calls Clear, which
        /// empties the list in place and needs it to exist.
        /// </summary>
        private List<byte> dev_ids_ = new List<byte>();

        /// <summary>
        /// Constructor. Clears all the values to their defaults.
        /// </summary>
        public SysProcSection_UNCONFIG() { Clear(); }

        /// <summary>
        /// Constructor. The fields are filled with the values passed as parameters.
        /// </summary>
        /// <param name="ids">A list of unconfigured DA ids.</param>
        public SysProcSection_UNCONFIG(List<byte> ids) { dev_ids_ = ids; }

        /// <summary>
        /// The name of the section "!UNCONFIG".
        /// </summary>
        public override string SectionName { get { return "!UNCONFIG"; } }

        /// <summary>
        /// The full parser implementation for the section "!UNCONFIG". It fills the fields of the 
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

            //dev_ids
            dev_ids_.Clear();
            // A header followed directly by the next section or by end of file gives an empty
            // list, and no further newline is read.
            if ((offset == file.Length) || (file[offset] == '!')) return;
            while (offset < file.Length)
            {
                // All ids are on one line, each followed by a comma, as in "3,7,". The newline
                // ends the list.
                if (file[offset] == '\n') break;

                ushort dev_id = ParseUShort(file, ref offset);
                // Only 1 to 255 is accepted, so the cast to byte below never loses bits.
                Validate.CheckRange(dev_id, 1, 255);
                dev_ids_.Add((byte)dev_id);   
                // Every id, including the last one, must be followed by a comma, which matches
                // what ToString writes.
                ParseComma(file, ref offset);
            }
            ParseNL(file, ref offset);
        }


        /// <summary>
        /// Clone which gets its own copy of the list of DA ID's.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override SysProcSectionBase Clone()
        {
            // The clone gets a copy of the list. Clear, Parse or in-place edits through Ids
            // on either object do not show up in the other.
            return new SysProcSection_UNCONFIG(dev_ids_ == null ? null : new List<byte>(dev_ids_));
        }

        /// <summary>
        /// Clears all the values to their defaults. Sets the IsModified flag tot 
        /// its unmodified value.
        /// </summary>
        public sealed override void Clear()
        {
            // The list is emptied in place rather than replaced, so every holder of the same
            // instance sees it empty.
            dev_ids_.Clear();
        }

        /// <summary>
        /// The list of unconfigured DA ID's.
        /// </summary>
        public List<byte> Ids
        {
            get
            {
                return dev_ids_;
            }
            set
            {
                // The check compares list references. Assigning the same list after editing it in
                // place does not raise IsModified.
                if (value != dev_ids_) { dev_ids_ = value; IsModified = true; }
            }
        }

        /// <summary>
        /// Creates a new string form of the object.
        /// </summary>
        /// <returns>The object as a string as it would be in the config file.</returns>
        public override string ToString()
        {
            string s;

            s = SectionName + "\n";
            for (int i = 0; i < dev_ids_.Count; ++i)
            {
                // For ids 3 and 7 this gives "!UNCONFIG\n3,7,\n". An empty list gives
                // "!UNCONFIG\n\n".
                s = s + dev_ids_[i].ToString() + ",";
            }
            s = s + "\n";
            return s;
        }

        static public bool operator ==(SysProcSection_UNCONFIG a, SysProcSection_UNCONFIG b)
        {
            if (((object)a == null) && ((object)b == null)) return true;
            if (((object)a == null) || ((object)b == null)) return false;
            return (a.dev_ids_ == b.dev_ids_) ||
                ((a.dev_ids_ != null) && (b.dev_ids_ != null) && a.dev_ids_.SequenceEqual(b.dev_ids_));
        }

        static public bool operator !=(SysProcSection_UNCONFIG a, SysProcSection_UNCONFIG b)
        {
            return (!(a == b));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_UNCONFIG)) return false;
            return (this == (SysProcSection_UNCONFIG)obj);
        }

        public override int GetHashCode()
        {
            return dev_ids_.Count.GetHashCode();
        }
    }
}
