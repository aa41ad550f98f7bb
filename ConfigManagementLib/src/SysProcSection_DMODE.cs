/*
 * Holds the !DMODE section as an EnumDataMode and a double. Mode names go to and from the file by
 * swapping underscores for spaces. Parse checks the quoted name against that name list before
 * converting it, and ToString writes the name back the same way, followed by the value. Setters
 * mark the section modified only when the value changes.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// The !DMODE section: a quoted data mode (the EnumDataMode name with spaces, e.g. "VOID PAD")
    /// and a value, e.g. "!DMODE\n\"VOID PAD\",0.0\n".
    /// </summary>
    public class SysProcSection_DMODE : SysProcSectionBase
    {
        private EnumDataMode dataMode_;
        private double value_;

        public SysProcSection_DMODE()
        {
            Clear();
        }
        public SysProcSection_DMODE(EnumDataMode dataMode, double value)
        {
            dataMode_ = dataMode;
            value_ = value;
        }
        public override string SectionName { get { return "!DMODE"; } }

        private static string[] ModeNames
        {
            // Built on each read: every enum name with underscores turned to spaces, e.g. VOID_PAD
            // gives "VOID PAD"; this is the list Validate.CheckRange checks the quoted mode
            // against.
            get { return Array.ConvertAll(Enum.GetNames(typeof(EnumDataMode)), n => n.Replace('_', ' ')); }
        }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            string mode = ParseQStr(file, ref offset);
            Validate.CheckRange(mode, ModeNames);
            // Spaces go back to underscores so Enum.Parse finds the member: "VOID PAD" gives
            // EnumDataMode.VOID_PAD.
            dataMode_ = (EnumDataMode)Enum.Parse(typeof(EnumDataMode), mode.Replace(' ', '_'));
            ParseComma(file, ref offset);
            value_ = ParseDataValue(file, ref offset);
            ParseNL(file, ref offset);
        }
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_DMODE(dataMode_, value_);
        }
        /// <summary>
        /// Defaults as in the rain gauge's default file: "VOID PAD", 0.0.
        /// </summary>
        public sealed override void Clear()
        {
            dataMode_ = EnumDataMode.VOID_PAD;
            value_ = 0.0;
        }
        public EnumDataMode DataMode
        {
            get { return dataMode_; }
            set { if (value != dataMode_) { dataMode_ = value; IsModified = true; } }
        }
        public double Value
        {
            get { return value_; }
            // Compared with !=, so setting the same value leaves the section unmodified.
            set { if (value != value_) { value_ = value; IsModified = true; } }
        }
        public override string ToString()
        {
            // The mode is written as quoted text with spaces, the same form Parse accepts, so a
            // section read from file writes back the same mode name.
            return SectionName + "\n" + ConfigFormat.FormatQStr(dataMode_.ToString().Replace('_', ' ')) + "," +
                ConfigFormat.FormatDataValueSingle(value_) + "\n";
        }
        public static bool operator ==(SysProcSection_DMODE a, SysProcSection_DMODE b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return a.dataMode_ == b.dataMode_ && a.value_ == b.value_;
        }
        public static bool operator !=(SysProcSection_DMODE a, SysProcSection_DMODE b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_DMODE)) return false; return this == (SysProcSection_DMODE)obj; }
        public override int GetHashCode()
        {
            return dataMode_.GetHashCode() ^ value_.GetHashCode();
        }
    }
}
