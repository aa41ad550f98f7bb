/*
 * Represents the "!EQUATION" section of the config text: four DataItem values (Coeff1, Power1,
 * Coeff2, Power2) and two quoted unit strings. Parse reads the section header line and then one
 * comma-separated line in a fixed order, and ToString writes that same order back, so the two must
 * be changed together. Property setters flag the section as modified through the base IsModified
 * only when a value actually changes. Clone, ==, Equals and GetHashCode all work from the same six
 * fields.
 */
using System;

using ConfigManagementSPALib;

namespace ConfigManagementLib
{
    public class SysProcSection_EQUATION : SysProcSectionBase
    {
        private DataItem coeff1_;
        private DataItem power1_;
        private DataItem coeff2_;
        private DataItem power2_;
        private string flowUnits_;
        private string levelUnits_;

        /// <summary>
        /// Clear gives every field a fresh empty DataItem or an empty string, so a default instance
        /// never returns null from its getters.
        /// </summary>
        public SysProcSection_EQUATION()
        {
            Clear();
        }

        /// <summary>
        /// Assigns the six values directly, with no validation.
        /// </summary>
        public SysProcSection_EQUATION(
            DataItem coeff1,
            DataItem power1,
            DataItem coeff2,
            DataItem power2,
            string flowUnits,
            string levelUnits)
        {
            coeff1_ = coeff1;
            power1_ = power1;
            coeff2_ = coeff2;
            power2_ = power2;
            flowUnits_ = flowUnits;
            levelUnits_ = levelUnits;
        }

        public override string SectionName
        {
            get { return "!EQUATION"; }
        }

        /// <summary>
        /// Expects the header line, then exactly six comma-separated fields ending in a newline.
        /// Offset is left just past that newline, so the caller can go on to the next section.
        /// </summary>
        internal override void Parse(String file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            coeff1_ = ParseDataItem(file, ref offset);
            ParseComma(file, ref offset);
            power1_ = ParseDataItem(file, ref offset);
            ParseComma(file, ref offset);
            coeff2_ = ParseDataItem(file, ref offset);
            ParseComma(file, ref offset);
            power2_ = ParseDataItem(file, ref offset);
            ParseComma(file, ref offset);
            // The same argument 17 is passed for both unit strings, so a change for one should be
            // mirrored in the other.
            flowUnits_ = ParseQStr(file, ref offset, 17);
            ParseComma(file, ref offset);
            levelUnits_ = ParseQStr(file, ref offset, 17);
            ParseNL(file, ref offset);
        }

        /// <summary>
        /// Only the six field values are passed to the new section; this instance's modified flag
        /// is not carried over.
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_EQUATION(
                coeff1_,
                power1_,
                coeff2_,
                power2_,
                flowUnits_,
                levelUnits_);
        }

        public sealed override void Clear()
        {
            coeff1_ = new DataItem();
            power1_ = new DataItem();
            coeff2_ = new DataItem();
            power2_ = new DataItem();
            flowUnits_ = "";
            levelUnits_ = "";
        }

        public DataItem Coeff1
        {
            get { return coeff1_; }
            set
            {
                // Uses the DataItem inequality operator, so assigning an equal value leaves the
                // section unmodified; the other setters follow the same rule.
                if (value != coeff1_)
                {
                    coeff1_ = value;
                    IsModified = true;
                }
            }
        }

        public DataItem Power1
        {
            get { return power1_; }
            set
            {
                if (value != power1_)
                {
                    power1_ = value;
                    IsModified = true;
                }
            }
        }

        public DataItem Coeff2
        {
            get { return coeff2_; }
            set
            {
                if (value != coeff2_)
                {
                    coeff2_ = value;
                    IsModified = true;
                }
            }
        }

        public DataItem Power2
        {
            get { return power2_; }
            set
            {
                if (value != power2_)
                {
                    power2_ = value;
                    IsModified = true;
                }
            }
        }

        public String FlowUnits
        {
            get { return flowUnits_; }
            set
            {
                if (value != flowUnits_)
                {
                    flowUnits_ = value;
                    IsModified = true;
                }
            }
        }

        public String LevelUnits
        {
            get { return levelUnits_; }
            set
            {
                if (value != levelUnits_)
                {
                    levelUnits_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            // Writes the header and one data line in the same field order that Parse reads, each
            // line ending with "\n", so the output can be parsed back.
            return (SectionName + "\n"
                    + ConfigFormat.FormatDataItem(coeff1_) + ","
                    + ConfigFormat.FormatDataItem(power1_) + ","
                    + ConfigFormat.FormatDataItem(coeff2_) + ","
                    + ConfigFormat.FormatDataItem(power2_) + ","
                    + ConfigFormat.FormatQStr(flowUnits_) + ","
                    + ConfigFormat.FormatQStr(levelUnits_) + "\n");
        }

        public static bool operator ==(SysProcSection_EQUATION a, SysProcSection_EQUATION b)
        {
            // Two nulls are equal and a single null is not. ReferenceEquals is used so these
            // checks do not re-enter this operator.
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }
            else if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }

            // Each field is compared with its own type's == operator; the unit strings compare by
            // value.
            return ((a.coeff1_ == b.coeff1_)
                    && (a.power1_ == b.power1_)
                    && (a.coeff2_ == b.coeff2_)
                    && (a.power2_ == b.power2_)
                    && (a.flowUnits_ == b.flowUnits_)
                    && (a.levelUnits_ == b.levelUnits_));
        }

        public static bool operator !=(SysProcSection_EQUATION a, SysProcSection_EQUATION b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Any object that is not this type, null included, returns false before the cast.
            if (!(obj is SysProcSection_EQUATION))
            {
                return false;
            }
            return (this == (SysProcSection_EQUATION)obj);
        }

        public override int GetHashCode()
        {
            // XOR of the hashes of the same six fields that == compares.
            return (coeff1_.GetHashCode()
                    ^ power1_.GetHashCode()
                    ^ coeff2_.GetHashCode()
                    ^ power2_.GetHashCode()
                    ^ flowUnits_.GetHashCode()
                    ^ levelUnits_.GetHashCode());
        }
    }
}
