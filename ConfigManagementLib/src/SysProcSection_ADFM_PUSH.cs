/*
 * Holds a single on/off flag under the section name "!ADFM_PUSH" and converts it to and from two
 * text lines: the name, then the flag. Parse reads with ParseBool and ToString writes with
 * ConfigFormat.FormatBool, in matching order. The Push setter raises IsModified only when the flag
 * changes, and equality and hashing depend on the flag alone.
 */
namespace ConfigManagementLib
{
    using System;
    using ConfigManagementSPALib;
    using ConfigManagementCommonCSLib;

    public class SysProcSection_ADFM_PUSH : SysProcSectionBase
    {
        private bool push_;

        ///////////////////////////////////////////////////////////////////////////
        //
        // .ctor
        //
        public SysProcSection_ADFM_PUSH()
        {
            // Clear is sealed, so this constructor runs this class's version and the flag starts
            // as false.
            Clear();
        }

        public SysProcSection_ADFM_PUSH(bool push)
        {
            // This constructor skips Clear; the argument is the whole state.
            push_ = push;
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //

        public override String SectionName
        {
            get
            {
                return ("!ADFM_PUSH");
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // internal methods
        //
        internal override void Parse(String file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // The flag sits on its own line between the name line and the closing newline.
            push_ = ParseBool(file, ref offset);
            ParseNL(file, ref offset);
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // public methods
        //
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_ADFM_PUSH(push_);
        }

        public sealed override void Clear()
        {
            push_ = false;
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //

        public bool Push
        {
            get
            {
                return (push_);
            }
            set
            {
                // Assigning the current value leaves IsModified untouched.
                if (value != push_)
                {
                    push_ = value;
                    IsModified = true;
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // overrides
        //
        public override string ToString()
        {
            String retString = SectionName + "\n";
            // Each line, including the flag line, ends with "\n" to match the two ParseNL calls in
            // Parse.
            retString += ConfigFormat.FormatBool(push_) + "\n";
            return (retString);
        }

        public static bool operator ==(SysProcSection_ADFM_PUSH a, SysProcSection_ADFM_PUSH b)
        {
            // ReferenceEquals avoids calling this overloaded == recursively while checking for
            // null.
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
                return true;

            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            return (a.push_ == b.push_);
        }

        public static bool operator !=(SysProcSection_ADFM_PUSH a, SysProcSection_ADFM_PUSH b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_ADFM_PUSH))
                return false;

            return (this == (SysProcSection_ADFM_PUSH)obj);
        }

        public override int GetHashCode()
        {
            // The hash comes from the only field that == compares, keeping the two consistent.
            return (push_.GetHashCode());
        }

    }

}
