/*
 * Holds the one quoted diagnostics text of the !DIAGNOSTIC section. Parse reads the section name
 * line and the quoted text, and ToString writes them back in the same two-line form. The
 * Diagnostics setter marks the section modified when the text changes.
 */
namespace ConfigManagementLib
{
    /// <summary>
    /// The !DIAGNOSTIC section of the aux data file: one quoted diagnostics text.
    /// </summary>
    public class SysProcSection_DIAGNOSTIC : SysProcSectionBase
    {
        private string diagnostics_;

        public SysProcSection_DIAGNOSTIC()
        {
            // An empty string, not null, so ToString and GetHashCode work on a section that was
            // never parsed.
            Clear();
        }
        public SysProcSection_DIAGNOSTIC(string diagnostics)
        {
            diagnostics_ = diagnostics;
        }
        public override string SectionName { get { return "!DIAGNOSTIC"; } }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // The text is the one quoted string on the line after the section name; the offset
            // ends past its newline, where the next section starts.
            diagnostics_ = ParseQStr(file, ref offset);
            ParseNL(file, ref offset);
        }
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_DIAGNOSTIC(diagnostics_);
        }
        public sealed override void Clear()
        {
            diagnostics_ = "";
        }
        public string Diagnostics
        {
            get { return diagnostics_; }
            set
            {
                // Setting the same text leaves the modified flag unchanged.
                if (value != diagnostics_)
                {
                    diagnostics_ = value;
                    IsModified = true;
                }
            }
        }
        public override string ToString()
        {
            return SectionName + "\n" + ConfigFormat.FormatQStr(diagnostics_) + "\n";
        }
        public static bool operator ==(SysProcSection_DIAGNOSTIC a, SysProcSection_DIAGNOSTIC b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            // Two sections are equal when their texts match by ordinal string comparison; two null
            // sections are equal.
            return a.diagnostics_ == b.diagnostics_;
        }
        public static bool operator !=(SysProcSection_DIAGNOSTIC a, SysProcSection_DIAGNOSTIC b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_DIAGNOSTIC)) return false; return this == (SysProcSection_DIAGNOSTIC)obj; }
        public override int GetHashCode()
        {
            return diagnostics_.GetHashCode();
        }
    }
}
