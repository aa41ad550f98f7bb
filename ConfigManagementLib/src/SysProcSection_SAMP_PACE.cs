/*
 * Holds the !SAMP_PACE configuration section. It has a default on/off flag, a NEVER or INTERVAL
 * mode and, in INTERVAL mode only, a source address, a data size, an interval value, pulse-on and
 * pulse-off counts and a units code. Parse reads the section text from a running offset, and
 * ToString writes it back in the same comma-separated layout, so the two must be changed together.
 * Property setters apply the same range checks as the constructor and Parse, and raise IsModified
 * only when a value really changes. Equality and hashing cover all eight fields, including the
 * INTERVAL-only ones that NEVER mode neither reads nor writes.
 */
using ConfigManagementSPALib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_SAMP_PACE : SysProcSectionBase
    {
        /// <summary>
        /// Default on/off state. It is the first value after the header line, read with ParseBool
        /// and written with ConfigFormat.FormatBool.
        /// </summary>
        private bool paceDefaultState_;
        private EnumPaceInfo paceInfo_;
        private SysProcAddress paceSource_;
        /// <summary>
        /// Kept within 0..9 by the constructor, Parse and the setter.
        /// </summary>
        private int paceIntervalDataSize_;
        private double paceIntervalValue_;
        /// <summary>
        /// Both pulse counts are kept within 1..640, so zero is never a legal value. Clear
        /// therefore resets them to 1 rather than 0.
        /// </summary>
        private int pacePulseOn_;
        private int pacePulseOff_;
        /// <summary>
        /// Kept within 0..5 everywhere it is assigned through a checked path.
        /// </summary>
        private int volUnits_;

        /// <summary>
        /// Starts from the Clear defaults: NEVER mode, both pulse counts at 1, and every other
        /// field false, zero or a new address.
        /// </summary>
        public SysProcSection_SAMP_PACE()
        {
            Clear();
        }

        /// <summary>
        /// All fields are assigned first and range-checked afterwards, using the same bounds as
        /// Parse and the setters. Only the data size, the two pulse counts and the units are
        /// checked; the flag, mode, address and interval value are stored as given.
        /// </summary>
        public SysProcSection_SAMP_PACE(bool paceDefaultState, EnumPaceInfo paceInfo,
                                        SysProcAddress paceSource, int paceIntervalDataSize,
                                        double paceIntervalValue, int pacePulseOn,
                                        int pacePulseOff, int volUnits)
        {
            paceDefaultState_ = paceDefaultState;
            paceInfo_ = paceInfo;
            paceSource_ = paceSource;
            paceIntervalDataSize_ = paceIntervalDataSize;
            paceIntervalValue_ = paceIntervalValue;
            pacePulseOn_ = pacePulseOn;
            pacePulseOff_ = pacePulseOff;
            volUnits_ = volUnits;

            Validate.CheckRange(paceIntervalDataSize_, 0, 9);
            Validate.CheckRange(pacePulseOn_, 1, 640);
            Validate.CheckRange(pacePulseOff_, 1, 640);
            Validate.CheckRange(volUnits_, 0, 5);
        }

        public override string SectionName
        {
            get { return "!SAMP_PACE"; }
        }

        /// <summary>
        /// Expects the header line, then the flag and the quoted mode. For INTERVAL only, it then
        /// reads address, size, value, on, off and units, comma-separated, before the closing
        /// newline. For example, a data line of a flag followed by NEVER sets just those two
        /// fields. The six INTERVAL fields keep whatever they held before the call.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            paceDefaultState_ = ParseBool(file, ref offset);
            ParseComma(file, ref offset);
            string info = ParseQStr(file, ref offset);
            // Only the exact strings NEVER and INTERVAL pass this check, so the else branch below
            // can only mean INTERVAL.
            Validate.CheckRange(info, new[] { "NEVER", "INTERVAL" });
            if (info == "NEVER")
            {
                paceInfo_ = EnumPaceInfo.NEVER;
            }
            else
            {
                paceInfo_ = EnumPaceInfo.INTERVAL;
            }
            // In NEVER mode the interval fields are skipped entirely, not reset to their Clear
            // values.
            if (paceInfo_ == EnumPaceInfo.INTERVAL)
            {
                ParseComma(file, ref offset);
                paceSource_ = ParseSysProcAddress(file, ref offset);
                ParseComma(file, ref offset);
                paceIntervalDataSize_ = ParseInt(file, ref offset);
                Validate.CheckRange(paceIntervalDataSize_, 0, 9);
                ParseComma(file, ref offset);
                paceIntervalValue_ = ParseDataValue(file, ref offset);
                ParseComma(file, ref offset);
                pacePulseOn_ = ParseInt(file, ref offset);
                Validate.CheckRange(pacePulseOn_, 1, 640);
                ParseComma(file, ref offset);
                pacePulseOff_ = ParseInt(file, ref offset);
                Validate.CheckRange(pacePulseOff_, 1, 640);
                ParseComma(file, ref offset);
                volUnits_ = ParseInt(file, ref offset);
                Validate.CheckRange(volUnits_, 0, 5);
            }
            // Consumes the line end that both modes share.
            ParseNL(file, ref offset);
        }
        /// <summary>
        /// Rebuilds the section through the eight-argument constructor, so the copy passes the same
        /// range checks as a freshly built instance.
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_SAMP_PACE(paceDefaultState_, paceInfo_, paceSource_, paceIntervalDataSize_,
                                                paceIntervalValue_, pacePulseOn_, pacePulseOff_, volUnits_);
        }

        /// <summary>
        /// Sealed, so the call from the default constructor always runs this version. It resets to
        /// NEVER mode with the lowest legal pulse counts.
        /// </summary>
        public sealed override void Clear()
        {
            paceDefaultState_ = false;
            paceInfo_ = EnumPaceInfo.NEVER;
            // A new default address, so the field holds an object before the first Parse or setter
            // call.
            paceSource_ = new SysProcAddress();
            paceIntervalDataSize_ = 0;
            paceIntervalValue_ = 0.0;
            pacePulseOn_ = 1;
            pacePulseOff_ = 1;
            volUnits_ = 0;
        }

        public bool PaceDefaultState
        {
            get { return paceDefaultState_; }
            set
            {
                // Each setter in this class raises IsModified only when the value differs, so
                // reassigning the current value leaves the section unmodified.
                if (value != paceDefaultState_)
                {
                    paceDefaultState_ = value;
                    IsModified = true;
                }
            }
        }

        public EnumPaceInfo PaceInfo
        {
            get { return paceInfo_; }
            set
            {
                // Switching the mode neither clears nor checks the interval fields. They keep
                // their values, and ToString writes them again once the mode is INTERVAL.
                if (value != paceInfo_)
                {
                    paceInfo_ = value;
                    IsModified = true;
                }
            }
        }

        public SysProcAddress PaceSource
        {
            get { return paceSource_; }
            set
            {
                if (value != paceSource_)
                {
                    paceSource_ = value;
                    IsModified = true;
                }
            }
        }

        public int PaceIntervalDataSize
        {
            get { return paceIntervalDataSize_; }
            set
            {
                // The range check runs before the change test, so an out-of-range value is
                // rejected whatever the field currently holds.
                Validate.CheckRange(value, 0, 9);
                if (value != paceIntervalDataSize_)
                {
                    paceIntervalDataSize_ = value;
                    IsModified = true;
                }
            }
        }

        public double PaceIntervalValue
        {
            get { return paceIntervalValue_; }
            set
            {
                // The double comparison is exact, and NaN never equals itself, so assigning NaN
                // marks the section modified on every call.
                if (value != paceIntervalValue_)
                {
                    paceIntervalValue_ = value;
                    IsModified = true;
                }
            }
        }

        public int PacePulseOn
        {
            get { return pacePulseOn_; }
            set
            {
                Validate.CheckRange(value, 1, 640);
                if (value != pacePulseOn_)
                {
                    pacePulseOn_ = value;
                    IsModified = true;
                }
            }
        }

        public int PacePulseOff
        {
            get { return pacePulseOff_; }
            set
            {
                Validate.CheckRange(value, 1, 640);
                if (value != pacePulseOff_)
                {
                    pacePulseOff_ = value;
                    IsModified = true;
                }
            }
        }

        public int VolUnits
        {
            get { return volUnits_; }
            set
            {
                Validate.CheckRange(value, 0, 5);
                if (value != volUnits_)
                {
                    volUnits_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Mirrors Parse. For NEVER, the output is the header, the flag and the mode string from
        /// FormatQStr. For INTERVAL, it appends the address, data size, value, pulse-on, pulse-off
        /// and units. For example, size 3, on 10, off 20 and units 1 give an address, 3, a value,
        /// 10, 20, 1 after the mode.
        /// </summary>
        public override string ToString()
        {
            string outstr = SectionName + "\n" + ConfigFormat.FormatBool(paceDefaultState_) + ",";
            if (paceInfo_ == EnumPaceInfo.NEVER)
            {
                outstr += ConfigFormat.FormatQStr("NEVER");
            }
            else
            {
                outstr += ConfigFormat.FormatQStr("INTERVAL");
            }
            if (paceInfo_ == EnumPaceInfo.INTERVAL)
            {
                // The integer fields are concatenated with their default ToString, so they are
                // written without any ConfigFormat formatting.
                outstr += "," + ConfigFormat.FormatSysProcAddress(paceSource_) +
                          "," + paceIntervalDataSize_ +
                          "," + ConfigFormat.FormatDataValueSingle(paceIntervalValue_) +
                          "," + pacePulseOn_ +
                          "," + pacePulseOff_ +
                          "," + volUnits_;
            }
            outstr += "\n";
            return outstr;
        }

        /// <summary>
        /// Compares every field. Two NEVER sections that differ only in their unused interval
        /// fields are therefore unequal, even though ToString gives them identical text.
        /// </summary>
        public static bool operator ==(SysProcSection_SAMP_PACE a, SysProcSection_SAMP_PACE b)
        {
            // If both are null, return true.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;

            // If one is null, but not both, return false.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            // Compare field values
            return
                (a.paceDefaultState_ == b.paceDefaultState_) &&
                (a.paceInfo_ == b.paceInfo_) &&
                (a.paceSource_ == b.paceSource_) &&
                (a.paceIntervalDataSize_ == b.paceIntervalDataSize_) &&
                (a.paceIntervalValue_ == b.paceIntervalValue_) &&
                (a.pacePulseOn_ == b.pacePulseOn_) &&
                (a.pacePulseOff_ == b.pacePulseOff_) &&
                (a.volUnits_ == b.volUnits_);
        }

        public static bool operator !=(SysProcSection_SAMP_PACE a, SysProcSection_SAMP_PACE b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_SAMP_PACE))
                return false;
            return (this == (SysProcSection_SAMP_PACE)obj);
        }

        /// <summary>
        /// Combines by XOR the same eight fields that == compares, so equal sections get equal
        /// hashes as long as SysProcAddress's == and GetHashCode agree.
        /// </summary>
        public override int GetHashCode()
        {
            return
                paceDefaultState_.GetHashCode() ^
                paceInfo_.GetHashCode() ^
                paceSource_.GetHashCode() ^
                paceIntervalDataSize_.GetHashCode() ^
                paceIntervalValue_.GetHashCode() ^
                pacePulseOn_.GetHashCode() ^
                pacePulseOff_.GetHashCode() ^
                volUnits_.GetHashCode();
        }
    }
}
