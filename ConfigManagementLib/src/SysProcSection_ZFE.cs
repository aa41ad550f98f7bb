/*
 * Holds a single on/off flag for the ZFE block. It is read as a 0 or 1 digit on the line after the
 * name and written back through ConfigFormat.FormatBool. The setter marks IsModified only on a
 * change, and equality and hashing use only the flag.
 */
using System;

namespace ConfigManagementLib
{
    public class SysProcSection_ZFE: SysProcSectionBase
    {
        public SysProcSection_ZFE()
        {
            Clear();
        }

        /// <summary>
        /// Leaves IsModified false; Clone uses this constructor to copy the flag.
        /// </summary>
        public SysProcSection_ZFE(bool flag)
        {
            flag_ = flag;
        }

        public override string SectionName
        {
            get { return "!ZFE"; }
        }

        /// <summary>
        /// Layout is the name, a newline, one digit, then a newline or end of text. ParseBool
        /// consumes only that single digit.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            flag_ = ParseBool(file, ref offset);

            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_ZFE(flag_);
        }

        public sealed override void Clear()
        {
            flag_ = false;
        }

        public bool Flag
        {
            get { return flag_; }
            set
            {
                if (value != flag_)
                {
                    flag_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            return SectionName + "\n"
                + ConfigFormat.FormatBool(flag_) + "\n";
        }

        /// <summary>
        /// The casts to Object make the null checks use reference comparison instead of calling
        /// this operator again.
        /// </summary>
        public static bool operator==(SysProcSection_ZFE a, SysProcSection_ZFE b)
        {
            if (a as Object == null && b as Object == null)
                return true;
            if (a as Object == null || b as Object == null)
                return false;
            return a.flag_ == b.flag_;
        }

        public static bool operator !=(SysProcSection_ZFE a, SysProcSection_ZFE b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_ZFE))
                return false;
            return this == (SysProcSection_ZFE)obj;
        }

        public override int GetHashCode()
        {
            return flag_.GetHashCode();
        }

        private bool flag_;

    }
}
