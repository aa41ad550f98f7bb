/*
 * Holds one DataItem for the ZLO block. Parse reads it from the line after the name with the
 * shared seven-field ParseDataItem, and ToString writes it back through
 * ConfigFormat.FormatDataItem. The setter marks IsModified only on a change, and equality and
 * hashing defer to DataItem.
 */
using System;

namespace ConfigManagementLib
{
    public class SysProcSection_ZLO : SysProcSectionBase
    {
        public SysProcSection_ZLO()
        {
            Clear();
        }

        public SysProcSection_ZLO(DataItem value)
        {
            value_ = value;
        }

        public override string SectionName
        {
            get { return "!ZLO"; }
        }

        /// <summary>
        /// Layout is the name, a newline, the comma-separated data item, then a newline or end of
        /// text.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            value_ = ParseDataItem(file, ref offset);

            ParseNL(file, ref offset);
        }

        /// <summary>
        /// Passes the current DataItem to the new section as it is; IsModified and Sequence are not
        /// carried over.
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_ZLO(value_);
        }

        public sealed override void Clear()
        {
            value_ = new DataItem();
        }

        public DataItem Value
        {
            get { return value_; }
            set
            {
                if (value != value_)
                {
                    value_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            return SectionName + "\n" +
               ConfigFormat.FormatDataItem(value_) + "\n";
        }

        public static bool operator ==(SysProcSection_ZLO a, SysProcSection_ZLO b)
        {
            if (a as Object == null && b as Object == null)
                return true;
            if (a as Object == null || b as Object == null)
                return false;
            return a.value_ == b.value_;
        }

        public static bool operator !=(SysProcSection_ZLO a, SysProcSection_ZLO b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_ZLO))
                return false;
            return this == (SysProcSection_ZLO)obj;
        }

        /// <summary>
        /// The hash comes from the DataItem alone, matching ==, which compares only value_.
        /// </summary>
        public override int GetHashCode()
        {
            return value_.GetHashCode();
        }

        private DataItem value_;

    }
}
