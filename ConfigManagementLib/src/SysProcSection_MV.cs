/*
 * Holds the !MV section: a double minimum and a boolean interpolate flag, stored on one line as
 * minimum, comma, flag. Parse and ToString use that same order, and Clear sets the values false
 * and 0.0. Each setter raises IsModified only when the value changes, and equality and hashing use
 * both fields.
 */
using ConfigManagementValidateLib;
using Telnovex.Shared;

namespace ConfigManagementLib
{
    public class SysProcSection_MV : SysProcSectionBase
    {
		/// <summary>
		/// This value is read and written second on the data line, after the minimum.
		/// </summary>
		private bool interpolate_;
        private double minimum_;

		public SysProcSection_MV()
        {
            Clear();
        }

        /// <summary>
        /// Makes no range checks. Clone relies on this constructor to copy both fields.
        /// </summary>
        public SysProcSection_MV(bool interpolate, double minimum)
        {
            interpolate_ = interpolate;
            minimum_ = minimum;
        }

        public override string SectionName
        {
			get
            {
				return "!MV";
            }
        }

        // !MV
        // 0.000000000000000e+000,0

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // The minimum comes first on the line, so the fields are read in the opposite order to
            // the constructor's parameters.
            minimum_ = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            interpolate_ = ParseBool(file, ref offset);
            ParseNL(file, ref offset);
		}

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_MV(interpolate_, minimum_);
        }

        public sealed override void Clear()
        {
            interpolate_ = false;
            minimum_ = 0.0;
        }

        public double Minimum
        {
            get
            {
                return minimum_;
            }
            set
            {
                // Compared with != on doubles, so assigning NaN always counts as a change.
                if (value != minimum_)
                {
                    minimum_ = value;
                    IsModified = true;
                }
            }
        }

        public bool Interpolate
        {
            get
            {
                return interpolate_;
            }
            set
            {
                if (value != interpolate_)
                {
                    interpolate_ = value;
                    IsModified = true;
                }
            }
        }

        //Serialize
        public override string ToString()
        {
            // Output uses the same order as Parse. The minimum is written with the "%.15e" pattern.
            return SectionName + "\n"
                + NumericFormat.ConvertDoubleToString(minimum_, "%.15e") + ","
                + ConfigFormat.FormatBool(interpolate_) + "\n";
        }
        
        public static bool operator ==(SysProcSection_MV a, SysProcSection_MV b)
        {
            if (((object)a == null) && ((object)b == null))            
            {
                return true;
            }
            if (((object)a == null) || ((object)b == null))            
            {
                return false;
            }
            // The minimum is compared with == on doubles, so a NaN minimum makes a section unequal
            // even to its own clone.
            return ((a.interpolate_ == b.interpolate_)
                && (a.minimum_ == b.minimum_)
                );
        }
        public static bool operator !=(SysProcSection_MV a, SysProcSection_MV b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_MV))            
            {
                return false;
            }
            return this == (SysProcSection_MV)obj;
        }
        public override int GetHashCode()
        {
            // XOR of both field hashes, matching the fields == compares.
            return interpolate_.GetHashCode()
                ^ minimum_.GetHashCode()
                ;
        }


    }
}
