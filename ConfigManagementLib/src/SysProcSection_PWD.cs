using System;

namespace ConfigManagementLib
{
    /// <summary>
    /// !PWD	Password
    /// </summary>
    public class SysProcSection_PWD : SysProcSectionBase
    {
        /// <summary>
        /// Returns the per-instance name, so the subclasses below reuse all parsing and output
        /// under "!PWD_1" and "!PWD_2".
        /// </summary>
        override public string SectionName
        {
            get
            {
                return sectionName_;
            }
        }

        protected string pwdField_;
        protected string sectionName_ = "!PWD";
        /// <summary>
        /// Constructs with default values.
        /// </summary>
        public SysProcSection_PWD() { Clear(); }

        /// <summary>
        /// Constructs with specified values.
        /// </summary>
        public SysProcSection_PWD(string siteName) { pwdField_ = siteName; }
        
        /// <summary>
        /// This constructor is how subclasses set their section name; the password arrives in the
        /// parameter named siteName.
        /// </summary>
        public SysProcSection_PWD(string sectionName, string siteName) 
        {
            sectionName_ = sectionName;
            pwdField_ = siteName;    
        }

        /// <summary>
        /// Parses sys proc file text and populates this class.
        /// </summary>
        override internal void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // Only this section passes a third argument, 32, to ParseQStr.
            pwdField_ = ParseQStr(file, ref offset, 32);
            ParseNL(file, ref offset);
        }

        override public SysProcSectionBase Clone()
        {
            // The single-argument constructor keeps the default "!PWD" name; the subclasses
            // override Clone so their own name survives copying.
            return new SysProcSection_PWD(pwdField_);
        }

        sealed override public void Clear()
        {
            pwdField_ = "";
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public string PWDField
        {
            get { return pwdField_; }
            set
            {
                if (value != pwdField_)
                {
                    pwdField_ = value;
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
                ConfigFormat.FormatQStr(pwdField_) + "\n";
        }

        #region Overrides of Object

        /// <summary>
        /// Implements operator <see cref="==">==</see>.
        /// </summary>
        public static bool operator==(SysProcSection_PWD a, SysProcSection_PWD b)
        {
            if (((object)a == null) && ((object)b == null))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            // Only the password is compared, not the section name, and Equals accepts any
            // subclass, so a PWD_1 and a PWD_2 holding the same text compare equal.
            if (!(a.pwdField_ == b.pwdField_) )
                return false;

            return true;
        }

        /// <summary>
        /// Implements operator <see cref="!=">!=</see>.
        /// </summary>
        public static bool operator !=(SysProcSection_PWD a, SysProcSection_PWD b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this section.
        /// </summary>
        override public bool Equals(object obj)
        {
            if (!(obj is SysProcSection_PWD))
                return false;

            return this == (SysProcSection_PWD)obj;
        }

        /// <summary>
        /// Serves as a hash function for a particular type, <see cref="GetHashCode">GetHashCode</see> 
        /// is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        override public int GetHashCode()
        {
            return pwdField_.GetHashCode();
        }

        #endregion

    }

    public class SysProcSection_PWD_1 : SysProcSection_PWD
    {
        /// <summary>
        /// Passes an empty password rather than null, matching what Clear gives the base class.
        /// </summary>
        public SysProcSection_PWD_1() : base("!PWD_1", "") {}
        public SysProcSection_PWD_1(string pwdField) : base("!PWD_1", pwdField) {}
        override public SysProcSectionBase Clone()
        {
            return new SysProcSection_PWD_1(pwdField_);
        }
    }

    public class SysProcSection_PWD_2 : SysProcSection_PWD
    {
        public SysProcSection_PWD_2() : base("!PWD_2", "") { }
        public SysProcSection_PWD_2(string pwdField) : base("!PWD_2", pwdField) { }
        override public SysProcSectionBase Clone()
        {
            return new SysProcSection_PWD_2(pwdField_);
        }
    }
}
