/*
 * Holds the !SENSORINPUT section: one system process address followed by a low and a high limit.
 * Parse expects the address on its own line and the two limits, comma-separated, on the next line,
 * and ToString writes exactly that layout back. Setters flag the section modified only on a real
 * change. Equality and hashing use all three fields.
 */
using ConfigManagementSPALib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_SENSORINPUT : SysProcSectionBase
    {
        private SysProcAddress spa_;
        private double lowLimit_;
        private double highLimit_;

        /// <summary>
        /// Starts with a new default address and both limits at zero.
        /// </summary>
        public SysProcSection_SENSORINPUT()
        {
            Clear();
        }

        /// <summary>
        /// Stores the three values as given, with no range checks.
        /// </summary>
        public SysProcSection_SENSORINPUT(SysProcAddress spa, double lowLimit, double highLimit)
        {
            spa_ = spa;
            lowLimit_ = lowLimit;
            highLimit_ = highLimit;
        }

        public override string SectionName
        {
            get { return "!SENSORINPUT"; }
        }

        /// <summary>
        /// Reads three lines: the header, the address, then the low and high limits. For example, a
        /// last line of 4,20 sets lowLimit_ to 4 and highLimit_ to 20.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            spa_ = ParseSysProcAddress(file, ref offset);
            ParseNL(file, ref offset);
            lowLimit_ = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            highLimit_ = ParseDataValue(file, ref offset);
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            // Rebuilds the section from the three fields through the unchecked constructor.
            return new SysProcSection_SENSORINPUT(spa_, lowLimit_, highLimit_);
        }

        public sealed override void Clear()
        {
            spa_ = new SysProcAddress();
            lowLimit_ = 0;
            highLimit_ = 0;
        }

        public SysProcAddress SPA
        {
            get { return spa_; }
            set
            {
                if (value != spa_)
                {
                    spa_ = value;
                    IsModified = true;
                }
            }
        }

        public double LowLimit
        {
            get { return lowLimit_; }
            set
            {
                // The double comparison is exact, so NaN always counts as a change.
                if (value != lowLimit_)
                {
                    lowLimit_ = value;
                    IsModified = true;
                }
            }
        }

        public double HighLimit
        {
            get { return highLimit_; }
            set
            {
                if (value != highLimit_)
                {
                    highLimit_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            // Produces the same three-line layout that Parse reads, with both limits formatted by
            // FormatDataValueSingle.
            return SectionName + "\n" + 
                   ConfigFormat.FormatSysProcAddress(spa_) + "\n" + 
                   ConfigFormat.FormatDataValueSingle(lowLimit_) + "," + 
                   ConfigFormat.FormatDataValueSingle(highLimit_) + "\n";
        }

        public static bool operator ==(SysProcSection_SENSORINPUT a, SysProcSection_SENSORINPUT b)
        {
            // If both are null, return true.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;

            // If one is null, but not both, return false.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            // Compare field values
            return ( (a.spa_ == b.spa_) && (a.lowLimit_ == b.lowLimit_) && (a.highLimit_ == b.highLimit_) );
        }

        public static bool operator !=(SysProcSection_SENSORINPUT a, SysProcSection_SENSORINPUT b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_SENSORINPUT))
                return false;
            return (this == (SysProcSection_SENSORINPUT)obj);
        }

        public override int GetHashCode()
        {
            // XOR of the three field hashes, matching the fields that == compares.
            return
                spa_.GetHashCode() ^
                lowLimit_.GetHashCode() ^
                highLimit_.GetHashCode();
        }
    }
}
