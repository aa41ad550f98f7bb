/*
 * Holds the !RO line of a SysProc file: a rollover type limited to 1 or 2, a rollover data item, a
 * rollover interval, positive and negative flags, and a maximum update interval. Parse reads the
 * header and then the six comma-separated values in a fixed order. ToString writes them back in
 * that same order, so the two methods must be changed together. Each setter sets IsModified only
 * when the new value differs from the stored one, and only the type setter validates. The ==
 * operator, Equals and GetHashCode all work from the same six fields.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// !RO RolloverType, RolloverValue, RolloverInterval, Positive, Negative, MaximumUpdateInterval
    /// </summary>
    public class SysProcSection_RO : SysProcSectionBase
    {
        private int rolloverType_;
        private DataItem rolloverValue_;
        private int rolloverInterval_;
        private bool positive_;
        private bool negative_;
        private int maximumUpdateInterval_;

        #region Constructors

        /// <summary>
        /// Constructs with default values
        /// </summary>
        public SysProcSection_RO()
        {
            // Clear supplies the defaults: type 1, so a default-built section already passes the
            // 1-or-2 check, and a new DataItem for the rollover value.
            Clear();
        }

        /// <summary>
        /// Constructs with specified values
        /// </summary>
        public SysProcSection_RO(int rolloverType, DataItem rolloverValue, int rolloverInterval, 
            bool positive, bool negative, int maximumUpdateInterval)
        {
            rolloverType_ = rolloverType;
            rolloverValue_ = rolloverValue;
            rolloverInterval_ = rolloverInterval;
            positive_ = positive;
            negative_ = negative;
            maximumUpdateInterval_ = maximumUpdateInterval;

            // The check runs only after every field has been assigned. Type 1 or 2 is accepted,
            // and a value such as 3 is rejected by Validate.CheckRange.
            Validate.CheckRange(rolloverType_, 1, 2);
        }

        #endregion

        /// <summary>
        /// Gets the name of this SysProc section.
        /// </summary>
        override public string SectionName
        {
            get
            {
                return "!RO";
            }
        }

        /// <summary>
        /// Parses sys proc file text and populates this class.
        /// </summary>
        override internal void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // Fields are read in file order, with ParseComma between them. The offset advances
            // past every token, so on return it points after the closing newline.
            rolloverType_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            rolloverValue_ = ParseDataItem(file, ref offset);
            ParseComma(file, ref offset);
            rolloverInterval_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            positive_ = ParseBool(file, ref offset);
            ParseComma(file, ref offset);
            negative_ = ParseBool(file, ref offset);
            ParseComma(file, ref offset);
            maximumUpdateInterval_ = ParseInt(file, ref offset);
            ParseNL(file, ref offset);

            // The type is checked only after the whole line has been consumed. By the time a value
            // such as 0 is rejected, all six fields and the offset have already been overwritten.
            Validate.CheckRange(rolloverType_, 1, 2);
        }

        override public SysProcSectionBase Clone()
        {
            // Passes rolloverValue_ as stored, and the constructor repeats the type check.
            return new SysProcSection_RO(
                rolloverType_, rolloverValue_, rolloverInterval_, positive_, negative_, maximumUpdateInterval_);
        }

        sealed override public void Clear()
        {
            rolloverType_ = 1;
            rolloverValue_ = new DataItem();
            rolloverInterval_ = 0;
            positive_ = false;
            negative_ = false;
            maximumUpdateInterval_ = 0;
        }

        public int RolloverType
        {
            get
            {
                return rolloverType_;
            }
            set
            {
                // This is the only setter that validates, and it checks the value before comparing
                // or storing it.
                Validate.CheckRange(value, 1, 2);
                if (value != rolloverType_)
                {
                    rolloverType_ = value;
                    IsModified = true;
                }
            }
        }

        public DataItem RolloverValue
        {
            get { return rolloverValue_; }
            set
            {
                // Assigning an equal value leaves IsModified unchanged, so writing the same
                // settings again does not mark the section as modified.
                if (value != rolloverValue_)
                {
                    rolloverValue_ = value;
                    IsModified = true;
                }
            }
        }

        public int RolloverInterval
        {
            get { return rolloverInterval_; }
            set
            {
                if (value != rolloverInterval_)
                {
                    rolloverInterval_ = value;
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

        public int MaximumUpdateInterval
        {
            get { return maximumUpdateInterval_; }
            set
            {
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
            // Output is the header line, then type, rollover value, interval, positive, negative
            // and maximum update interval joined by commas and ending in a newline. This is the
            // order Parse expects.
            return SectionName + "\n" +
                rolloverType_.ToString() + "," + 
                ConfigFormat.FormatDataItem(rolloverValue_) + "," +
                ConfigFormat.FormatDataValueSingle(rolloverInterval_) + "," +
                ConfigFormat.FormatBool(positive_) + "," +
                ConfigFormat.FormatBool(negative_) + "," +
                ConfigFormat.FormatDataValueSingle(maximumUpdateInterval_) + "\n";
        }

        #region Overrides of Object

        /// <summary>
        /// Implements operator <see cref="==">==</see>.
        /// </summary>
        public static bool operator==(SysProcSection_RO a, SysProcSection_RO b)
        {
            // Casting to object makes the null tests plain reference comparisons; writing a ==
            // null directly would call this operator again and recurse.
            if (((object)a == null) && ((object)b == null))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            // Fields are compared one by one, and the first difference returns false.
            if (!(a.rolloverType_ == b.rolloverType_) )
                return false;
            if (!(a.rolloverValue_ == b.rolloverValue_) )
                return false;
            if (!(a.rolloverInterval_ == b.rolloverInterval_))
            return false;
            if (!(a.positive_ == b.positive_) )
                return false;
            if (!(a.negative_ == b.negative_) )
                return false;
            if (!(a.maximumUpdateInterval_ == b.maximumUpdateInterval_))
                return false;

            return true;
        }

        /// <summary>
        /// Implements operator <see cref="!=">!=</see>.
        /// </summary>
        public static bool operator !=(SysProcSection_RO a, SysProcSection_RO b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this section.
        /// </summary>
        override public bool Equals(object obj)
        {
            // The is test is false for null, so Equals(null) returns false without reaching the
            // cast.
            if (!(obj is SysProcSection_RO))
                return false;

            return this == (SysProcSection_RO)obj;
        }

        /// <summary>
        /// Serves as a hash function for a particular type, <see cref="GetHashCode">GetHashCode</see> 
        /// is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        override public int GetHashCode()
        {
            // Field hashes are combined by XOR, so different sections can collide. For example,
            // positive and negative both true contribute 1 ^ 1 = 0, the same as both false. Equal
            // sections always hash alike because the same six fields feed both == and this method.
            return 
                rolloverType_.GetHashCode() ^ 
                rolloverValue_.GetHashCode() ^ 
                rolloverInterval_.GetHashCode() ^ 
                positive_.GetHashCode() ^ 
                negative_.GetHashCode() ^ 
                maximumUpdateInterval_.GetHashCode();
        }

        #endregion
    }
}
