/*
 * Holds one numeric value with its size, display settings and units, and tracks whether any of
 * them has changed since the flag was last lowered. Each property setter compares the new value
 * with the stored one and raises the modified flag only on a real change, so reassigning the same
 * value leaves the flag as it was. Setters raise the flag but never lower it; callers reset it
 * through IsModified or Clear. Equality and hashing use the seven data fields and ignore the
 * modified flag, so an edited item whose values end up the same as another's compares equal to it.
 */
namespace ConfigManagementLib
{
    /// <summary>
    /// DataItem represents the data value for a data type in the Question file.  
    /// It contains data size, data value and display information.
    /// </summary>
    public class DataItem
    {
        #region Constructors

        /// <summary>
        /// Starts from the same defaults Clear sets, so a new item and a cleared item are equal
        /// under ==.
        /// </summary>
        public DataItem()
        {
            Clear();
        }

        /// <summary>
        /// Stores the arguments as given, with no range checks, and starts unmodified because
        /// writing the fields directly bypasses the setters that raise the flag.
        /// </summary>
        public DataItem( int dataSize, double dataValue, int significantDigits, int whole, int mantissa, 
                         int displayMode, string units )
        {
            dataSize_           = dataSize;
            dataValue_          = dataValue;
            displayMode_        = displayMode;
            significantDigits_  = significantDigits;
            whole_              = whole;
            mantissa_           = mantissa;
            units_              = units;
            isModified_         = false;
        }

        /// <summary>
        /// Copies every field including the modified flag, so a copy of an edited item also reports
        /// IsModified true; a null d throws NullReferenceException on the first field read.
        /// </summary>
        public DataItem( DataItem d )
        {
            dataSize_           = d.dataSize_;
            dataValue_          = d.dataValue_;
            displayMode_        = d.displayMode_;
            significantDigits_  = d.significantDigits_;
            whole_              = d.whole_;
            mantissa_           = d.mantissa_;
            units_              = d.units_;
            isModified_         = d.isModified_;

        }

        #endregion
        #region Clear Function

        /// <summary>
        /// Resets to one significant digit, units "m" and zero for every other value. It lowers the
        /// modified flag rather than raising it, so clearing counts as a fresh state, not as an
        /// edit.
        /// </summary>
        public void Clear()
        {
            dataSize_           = 0;
            dataValue_          = 0.0;
            displayMode_        = 0;
            significantDigits_  = 1;
            whole_              = 0;
            mantissa_           = 0;
            units_              = "m";
            isModified_         = false;
            return;

        }

        #endregion
        #region Member Functions

        /// <summary>
        /// Plain flag with no change check; setting it to false is how a caller marks the current
        /// values as accepted.
        /// </summary>
        public bool IsModified
        {
            get { return isModified_; }
            set { isModified_ = value; }
        }

        public int DataSize
        {
            get 
            { 
                return dataSize_; 
            }
            set 
            {
                // Only a differing value marks the item modified; for example, setting DataSize 4
                // to 4 leaves IsModified unchanged.
                if ( dataSize_ != value )
                {
                    dataSize_ = value;
                    IsModified = true;
                }
            }
        }

        public double DataValue
        {
            get
            {
                return dataValue_;
            }
            set 
            {
                // Exact double comparison: assigning 0.1 + 0.2 over a stored 0.3 counts as a
                // change, because the two doubles differ in their last bits.
                if ( dataValue_ != value )
                {
                    dataValue_ = value;
                    IsModified = true;
                }
            }
        }

        public int DisplayMode
        {
            get 
            { 
                return displayMode_; 
            }
            set 
            {
                if ( displayMode_ != value )
                {
                    displayMode_ = value;
                    IsModified = true;
                }
            }
        }
        
        public int SignificantDigits
        {
            get 
            { 
                return significantDigits_; 
            }
            set 
            {
                if ( significantDigits_ != value )
                {
                    significantDigits_ = value;
                    IsModified = true;
                }
            }
        }

        public int Whole
        {
            get 
            { 
                return whole_; 
            }
            set 
            {
                if ( whole_ != value )
                {
                    whole_ = value;
                    IsModified = true;
                }
            }
        }

        public int Mantissa
        {
            get 
            { 
                return mantissa_; 
            }
            set 
            {
                if ( mantissa_ != value )
                {
                    mantissa_ = value;
                    IsModified = true;
                }
            }
        }

        public string Units
        {
            get 
            { 
                return units_; 
            }
            set 
            {
                // String != compares contents, so assigning another string with the same
                // characters, such as a separate "m", does not mark the item modified.
                if ( units_ != value )
                {
                    units_ = value;
                    IsModified = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// The reference check handles both-null and same-instance first; a single null then gives
        /// false before any field is read. isModified_ is deliberately not compared.
        /// </summary>
        public static bool operator==( DataItem a, DataItem b )
        {
            if ( object.ReferenceEquals( a, b ) ) return true;
            if ( object.ReferenceEquals( a, null ) || object.ReferenceEquals( b, null ) ) return false;
            return
                a.dataSize_ == b.dataSize_ &&
                a.dataValue_ == b.dataValue_ &&
                a.displayMode_ == b.displayMode_ &&
                a.significantDigits_ == b.significantDigits_ &&
                a.whole_ == b.whole_ &&
                a.mantissa_ == b.mantissa_ &&
                a.units_ == b.units_;
        }
        public static bool operator!=( DataItem a, DataItem b )
        {
            return !(a == b);
        }

        public override bool Equals( object obj )
        {
            // Any object that is not a DataItem, including null, is unequal; otherwise this defers
            // to == so both paths agree.
            if ( !(obj is DataItem) )
            {
                return false;
            }

            return (this == (DataItem)obj);
        }


        /// <summary>
        /// XOR of exactly the fields == compares, so equal items get equal hashes. XOR ignores
        /// which field a value came from: Whole 2 with Mantissa 5 and Whole 5 with Mantissa 2 hash
        /// the same, and only == tells them apart.
        /// </summary>
        public override int GetHashCode()
        {
            return
                dataSize_.GetHashCode()             ^
                displayMode_.GetHashCode()          ^
                significantDigits_.GetHashCode()    ^
                whole_.GetHashCode()                ^
                mantissa_.GetHashCode()             ^
                units_.GetHashCode()                ^ 
                dataValue_.GetHashCode()
                ;       
        }


        #region Member Data

        private int                             dataSize_;
        private double                          dataValue_;
        private int                             displayMode_;
        private int                             significantDigits_;
        private int                             whole_;
        private int                             mantissa_;
        private string                          units_;
        private bool                            isModified_;

        #endregion
    }
}
