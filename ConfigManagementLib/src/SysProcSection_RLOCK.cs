using System;

namespace ConfigManagementLib
{
    /// <summary>
    /// !RLOCK on/off
    /// </summary>
    public class SysProcSection_RLOCK : SysProcSectionBase
    {
        /// <summary>
        /// A single on/off value, written with FormatBool and read back with ParseBool on the line
        /// after the name.
        /// </summary>
        private bool flag_;

        /// <summary>
        /// Constructs with default values
        /// </summary>
        public SysProcSection_RLOCK() { Clear(); }

        /// <summary>
        /// Constructs with specified values
        /// </summary>
        public SysProcSection_RLOCK(bool flag) { flag_ = flag; }

        /// <summary>
        /// Gets the name of this SysProc section.
        /// </summary>
        override public string SectionName
        {
            get
            {
                return "!RLOCK";
            }
        }

        /// <summary>
        /// Parses sys proc file text and populates this class.
        /// </summary>
        override internal void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // The whole section is two lines: the name, then the flag.
            flag_ = ParseBool(file, ref offset);
            ParseNL(file, ref offset);
        }

        override public SysProcSectionBase Clone()
        {
            return new SysProcSection_RLOCK(flag_);
        }

        sealed override public void Clear()
        {
            // The default is off.
            flag_ = false;
        }


        /// <summary>
        /// Gets or sets the flag value.
        /// </summary>
        public bool Flag
        {
            get { return flag_; }
            set
            {
                // Setting the current value again leaves IsModified as it was.
                if (value != flag_)
                {
                    flag_ = value;
                    IsModified = true;
                }
            }
        }


        /// <summary>
        /// Outputs this as a SysProc section.
        /// </summary>
        override public string ToString()
        {
            return SectionName + "\n" +
                ConfigFormat.FormatBool(flag_) + "\n";
        }

        #region Overrides of Object

        /// <summary>
        /// Implements operator <see cref="==">==</see>.
        /// </summary>
        public static bool operator==(SysProcSection_RLOCK a, SysProcSection_RLOCK b)
        {
            if (((object)a == null) && ((object)b == null))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            if (!(a.flag_ == b.flag_) )
                return false;

            return true;
        }

        /// <summary>
        /// Implements operator <see cref="!=">!=</see>.
        /// </summary>
        public static bool operator !=(SysProcSection_RLOCK a, SysProcSection_RLOCK b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this section.
        /// </summary>
        override public bool Equals(object obj)
        {
            if (!(obj is SysProcSection_RLOCK))
                return false;

            return this == (SysProcSection_RLOCK)obj;
        }

        /// <summary>
        /// Serves as a hash function for a particular type, <see cref="GetHashCode">GetHashCode</see> 
        /// is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        override public int GetHashCode()
        {
            // A bool hashes as 1 for true and 0 for false, so this section has only two hash
            // values.
            return flag_.GetHashCode();
        }

        #endregion
    }
}
