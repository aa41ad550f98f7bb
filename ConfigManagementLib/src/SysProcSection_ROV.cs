/*
 * Holds the !ROV line of a SysProc file: a rollover data item, positive and negative flags, and a
 * maximum update interval kept as a double. Parse reads the header and the four comma-separated
 * values in order, and ToString writes them back in that same order. Unlike the !RO section, there
 * is no type or interval field and no range check anywhere, so any values are accepted. Setters
 * raise IsModified only on a real change, and equality and hashing use all four fields.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// !ROV RolloverValue, Positive, Negative, MaximumUpdateInterval
    /// </summary>
    public class SysProcSection_ROV : SysProcSectionBase
    {
        private DataItem rolloverValue_;
        private bool positive_;
        private bool negative_;
        private double maximumUpdateInterval_;

        #region Constructors

        /// <summary>
        /// Constructs with default values
        /// </summary>
        public SysProcSection_ROV()
        {
            // Clear gives a new DataItem, both flags false and an interval of 0.
            Clear();
        }

        /// <summary>
        /// Constructs with specified values
        /// </summary>
        public SysProcSection_ROV(DataItem rolloverValue, 
            bool positive, bool negative, double maximumUpdateInterval)
        {
            // Values are stored as given; nothing here validates them.
            rolloverValue_ = rolloverValue;
            positive_ = positive;
            negative_ = negative;
            maximumUpdateInterval_ = maximumUpdateInterval;
        }

        #endregion

        /// <summary>
        /// Gets the name of this SysProc section.
        /// </summary>
        override public string SectionName
        {
            get
            {
                return "!ROV";
            }
        }

        /// <summary>
        /// Parses sys proc file text and populates this class.
        /// </summary>
        override internal void Parse(string file, ref int offset)
        {
            // The header and newline come first, then rollover value, positive, negative and
            // interval, each separated by a comma. The interval is read with ParseDataValue, the
            // same reader that fills double fields in other sections.
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            rolloverValue_ = ParseDataItem(file, ref offset);
            ParseComma(file, ref offset);
            positive_ = ParseBool(file, ref offset);
            ParseComma(file, ref offset);
            negative_ = ParseBool(file, ref offset);
            ParseComma(file, ref offset);
            maximumUpdateInterval_ = ParseDataValue(file, ref offset);
            ParseNL(file, ref offset);
        }

        override public SysProcSectionBase Clone()
        {
            // Builds the copy through the four-value constructor, with the arguments in field
            // order.
            return new SysProcSection_ROV(
                rolloverValue_, positive_, negative_, maximumUpdateInterval_);
        }

        sealed override public void Clear()
        {
            rolloverValue_ = new DataItem();
            positive_ = false;
            negative_ = false;
            maximumUpdateInterval_ = 0;
        }

        public DataItem RolloverValue
        {
            get { return rolloverValue_; }
            set
            {
                if (value != rolloverValue_)
                {
                    rolloverValue_ = value;
                    IsModified = true;
                }
            }
        }

        public bool Positive
        {
            get { return positive_; }
            set
            {
                if (value != positive_)
                {
                    positive_ = value;
                    IsModified = true;
                }
            }

        }

        public bool Negative
        {
            get { return negative_; }
            set
            {
                if (value != negative_)
                {
                    negative_ = value;
                    IsModified = true;
                }
            }

        }

        public double MaximumUpdateInterval
        {
            get { return maximumUpdateInterval_; }
            set
            {
                // The comparison is exact double equality. So a value differing only in its lowest
                // bits, such as 0.1 + 0.2 set over a stored 0.3, still counts as a change and sets
                // IsModified.
                if (value != maximumUpdateInterval_)
                {
                    maximumUpdateInterval_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Outputs this as a SysProc section.
        /// </summary>
        override public string ToString()
        {
            // The interval is written through FormatDataValueSingle. Output order matches Parse:
            // rollover value, positive, negative, interval, then a newline.
            return SectionName + "\n" +
                ConfigFormat.FormatDataItem(rolloverValue_) + "," +
                ConfigFormat.FormatBool(positive_) + "," +
                ConfigFormat.FormatBool(negative_) + "," +
                ConfigFormat.FormatDataValueSingle(maximumUpdateInterval_) + "\n";
        }

        #region Overrides of Object

        /// <summary>
        /// Implements operator <see cref="==">==</see>.
        /// </summary>
        public static bool operator==(SysProcSection_ROV a, SysProcSection_ROV b)
        {
            // Casting to object keeps the null tests from calling this operator recursively. Two
            // nulls compare equal, and exactly one null compares unequal.
            if (((object)a == null) && ((object)b == null))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            if (!(a.rolloverValue_ == b.rolloverValue_) )
                return false;
            if (!(a.positive_ == b.positive_) )
                return false;
            if (!(a.negative_ == b.negative_) )
                return false;
            // This is exact double comparison, as in the setter. Fields are checked in declaration
            // order, and the first mismatch ends the test.
            if (!(a.maximumUpdateInterval_ == b.maximumUpdateInterval_))
                return false;

            return true;
        }

        /// <summary>
        /// Implements operator <see cref="!=">!=</see>.
        /// </summary>
        public static bool operator !=(SysProcSection_ROV a, SysProcSection_ROV b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this section.
        /// </summary>
        override public bool Equals(object obj)
        {
            // The is test returns false for null and for unrelated types before the cast runs.
            if (!(obj is SysProcSection_ROV))
                return false;

            return this == (SysProcSection_ROV)obj;
        }

        /// <summary>
        /// Serves as a hash function for a particular type, <see cref="GetHashCode">GetHashCode</see> 
        /// is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        override public int GetHashCode()
        {
            // XOR of the four field hashes. Equal sections share all four fields, so they always
            // produce the same value.
            return rolloverValue_.GetHashCode() ^ 
                positive_.GetHashCode() ^ 
                negative_.GetHashCode() ^ 
                maximumUpdateInterval_.GetHashCode();
        }

        #endregion
    }
}
