using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// !PUSHMD	"Phone Number", PrimaryTransmitRate, SecondaryTransmitRate
    /// </summary>
    public class SysProcSection_PUSHMD : SysProcSectionBase
    {
        /// <summary>
        /// Section text is the name line, then one data line: quoted phone number, primary rate,
        /// secondary rate, in that order.
        /// </summary>
        private string phoneNumber_;
        private int primaryTransmitRate_;
        private int secondaryTransmitRate_;

        #region Constructors

        /// <summary>
        /// Constucts with default values
        /// </summary>
        public SysProcSection_PUSHMD() 
        {
            // Clear leaves an empty phone number rather than null, so GetHashCode and ToString
            // have a string to work with on a default instance.
            Clear();
        }

        /// <summary>
        /// Constucts with specified values
        /// </summary>
        public SysProcSection_PUSHMD(string phoneNumber, int primaryTransmitRate, int secondaryTransmitRate)
        {
            phoneNumber_ = phoneNumber;
            primaryTransmitRate_ = primaryTransmitRate;
            secondaryTransmitRate_= secondaryTransmitRate;

            // The fields are assigned before the checks, so the rates are stored whatever
            // Validate.CheckRange does with them. The same list of permitted rates appears in
            // Parse and in both setters and must be kept in step. Constructing does not set
            // IsModified.
            Validate.CheckRange(primaryTransmitRate_, 0, 300, 900, 1800, 
                3600, 7200, 14400, 
                43200, 86400, 65535);
            Validate.CheckRange(secondaryTransmitRate_, 0, 300, 900, 1800, 
                3600, 7200, 14400, 
                43200, 86400, 65535);
        }

        #endregion
        /// <summary>
        /// Gets the name of this SysProc section.
        /// </summary>
        override public string SectionName
        {
            get
            {
                return "!PUSHMD";
            }
        }

        /// <summary>
        /// Parses sys proc file text and populates this class.
        /// </summary>
        override internal void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            phoneNumber_ = ParseQStr(file, ref offset);
            ParseComma(file, ref offset);
            primaryTransmitRate_ = ParseInt(file, ref offset);
            // Each rate is checked as soon as it is read, before the next comma is consumed, so a
            // rejected primary rate stops parsing with the secondary field still holding its
            // previous value.
            Validate.CheckRange(primaryTransmitRate_, 0, 300, 900, 1800, 
                3600, 7200, 14400, 
                43200, 86400, 65535);
            ParseComma(file, ref offset);
            secondaryTransmitRate_=  ParseInt(file, ref offset);
            Validate.CheckRange(secondaryTransmitRate_, 0, 300, 900, 1800, 
                3600, 7200, 14400, 
                43200, 86400, 65535);
            ParseNL(file, ref offset);
        }

        override public SysProcSectionBase Clone()
        {
            // Goes through the validating constructor, so the copied rates are checked again.
            return new SysProcSection_PUSHMD(phoneNumber_, primaryTransmitRate_, secondaryTransmitRate_);	
        }

        sealed override public void Clear()
        {
            phoneNumber_ = "";
            primaryTransmitRate_ = 0;
            secondaryTransmitRate_ = 0;
        }

        /// <summary>
        /// Gets or sets phone number.
        /// </summary>
        public string PhoneNumber
        {
            get { return phoneNumber_; }
            set
            {
                // Assigning an equal value leaves IsModified untouched; this class only ever
                // raises the flag.
                if (value != phoneNumber_)
                {
                    phoneNumber_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets primary transmit rate.
        /// </summary>
        public int PrimaryTransmitRate
        {
            get { return primaryTransmitRate_; }
            set
            {
                // The check runs before the comparison, so the value is handed to the validator
                // even when nothing would change.
                Validate.CheckRange(value, 0, 300, 900, 1800, 
                    3600, 7200, 14400, 
                    43200, 86400, 65535);

                if (value != primaryTransmitRate_)
                {
                    primaryTransmitRate_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets secondary transmit rate.
        /// </summary>
        public int SecondaryTransmitRate
        {
            get { return secondaryTransmitRate_; }
            set
            {
                Validate.CheckRange(value, 0, 300, 900, 1800, 
                    3600, 7200, 14400, 
                    43200, 86400, 65535);
                if (value != secondaryTransmitRate_)
                {
                    secondaryTransmitRate_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Outputs this as a SysProc section.
        /// </summary>
        override public string ToString()
        {
            // Writes the fields in the order Parse reads them; for rates 300 and 900 the data line
            // ends ",300,900" followed by a newline.
            return SectionName + "\n" +
                ConfigFormat.FormatQStr(phoneNumber_) + "," +
                primaryTransmitRate_.ToString() + "," +
                secondaryTransmitRate_.ToString() + "\n";
        }

        #region Overrides of Object

        /// <summary>
        /// Implements operator <see cref="==">==</see>.
        /// </summary>
        public static bool operator==(SysProcSection_PUSHMD a, SysProcSection_PUSHMD b)
        {
            // Casting to object compares references and keeps this operator from calling itself.
            // Two nulls are equal; a single null is not.
            if (((object)a == null) && ((object)b == null))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            if (!(a.phoneNumber_ == b.phoneNumber_) )
                return false;
            if (!(a.primaryTransmitRate_ == b.primaryTransmitRate_) )
                return false;
            if (!(a.secondaryTransmitRate_ 	== b.secondaryTransmitRate_))
                return false;

            return true;
        }

        /// <summary>
        /// Implements operator <see cref="!=">!=</see>.
        /// </summary>
        public static bool operator !=(SysProcSection_PUSHMD a, SysProcSection_PUSHMD b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this section.
        /// </summary>
        override public bool Equals(object obj)
        {
            // The is test is false for null, so Equals(null) returns false.
            if (!(obj is SysProcSection_PUSHMD))
                return false;

            return this == (SysProcSection_PUSHMD)obj;
        }

        /// <summary>
        /// Serves as a hash function for a particular type, <see cref="GetHashCode">GetHashCode</see> 
        /// is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        override public int GetHashCode()
        {
            // Equal sections hash alike because the same three fields are combined. XOR cancels
            // equal rates: 300 ^ 300 is 0, so a 300/300 pair hashes like 0/0 with the same phone
            // number.
            return phoneNumber_.GetHashCode() ^
                primaryTransmitRate_.GetHashCode() ^
                secondaryTransmitRate_.GetHashCode();
        }

        #endregion
    }
}
