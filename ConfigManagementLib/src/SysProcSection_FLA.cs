/*
 * Holds the "!FLA" section: two boolean flags on one comma-separated line after the section
 * header. Parse and ToString use the same order, peak-detect first, and ToString writes the flags
 * with FormatBool. Setters mark the section modified only when a flag changes. Clone, equality and
 * hashing use both flags.
 */
using System;

namespace ConfigManagementLib
{
    public class SysProcSection_FLA : SysProcSectionBase
    {
        private bool _peakDetectFlag;
        private bool _adaptiveFocusFlag;

        public SysProcSection_FLA()
        {
            Clear();
        }

        public SysProcSection_FLA(bool peakDetectFlag, bool adaptiveFocus)
        {
            _peakDetectFlag = peakDetectFlag;
            _adaptiveFocusFlag = adaptiveFocus;
        }

        public override string SectionName
        {
            get { return "!FLA"; }
        }

        /// <summary>
        /// Reads the header line, then the two flags separated by a comma, then the newline.
        /// </summary>
        internal override void Parse(String file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            _peakDetectFlag = ParseBool(file, ref offset);
            ParseComma(file, ref offset);
            _adaptiveFocusFlag = ParseBool(file, ref offset);
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_FLA(_peakDetectFlag, _adaptiveFocusFlag);
        }

        public sealed override void Clear()
        {
            _peakDetectFlag = false;
            _adaptiveFocusFlag = false;
        }

        public bool PeakDetectFlag
        {
            get { return _peakDetectFlag; }
            set
            {
                // Assigning the current value again leaves the modified flag untouched.
                if (value != _peakDetectFlag)
                {
                    _peakDetectFlag = value;
                    IsModified = true;
                }
            }
        }

        public bool AdaptiveFocusFlag
        {
            get { return _adaptiveFocusFlag; }
            set
            {
                if (value != _adaptiveFocusFlag)
                {
                    _adaptiveFocusFlag = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            // SectionName is virtual, so a subclass that overrides it gets its own header here.
            return (SectionName + "\n"
                    + ConfigFormat.FormatBool(_peakDetectFlag) + ","
                    + ConfigFormat.FormatBool(_adaptiveFocusFlag) + "\n");
        }

        /// <summary>
        /// Two nulls are equal and a single null is not; the two flags are then compared pairwise.
        /// </summary>
        public static bool operator ==(SysProcSection_FLA a, SysProcSection_FLA b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }
            else if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }

            return ((a._peakDetectFlag == b._peakDetectFlag)
                    && (a._adaptiveFocusFlag == b._adaptiveFocusFlag) );
        }

        public static bool operator !=(SysProcSection_FLA a, SysProcSection_FLA b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_FLA))
            {
                return false;
            }
            return (this == (SysProcSection_FLA)obj);
        }

        public override int GetHashCode()
        {
            // Adds the two flag hashes, so equal flag pairs always give equal hashes; (true,
            // false) and (false, true) share one.
            return _peakDetectFlag.GetHashCode() + _adaptiveFocusFlag.GetHashCode();
        }
    }
}
