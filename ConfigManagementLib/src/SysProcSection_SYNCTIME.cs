/*
 * Stores one enabled flag under "!SYNCTIME", written and read as a boolean on the line after the
 * header through ConfigFormat.FormatBool and ParseBool. The Enabled setter marks the section
 * modified only when the flag actually changes. Equality and hashing look at nothing but this
 * flag.
 */
namespace ConfigManagementLib
{
	public class SysProcSection_SYNCTIME : SysProcSectionBase
	{
        private bool enabled_;

		public SysProcSection_SYNCTIME()
		{
            Clear();
		}

        /// <summary>
        /// Takes the flag as given. Clear is not called, and the modified flag is left as it is.
        /// </summary>
        public SysProcSection_SYNCTIME(bool enabled)
		{
            enabled_ = enabled;
        }

		public override string SectionName { get {return "!SYNCTIME";} }

        internal override void Parse(string file, ref int offset)
        {

            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
			
			// Assigned to the field, not to the Enabled property, so a parsed value does not count
			// as a modification.
			enabled_ = ParseBool(file, ref offset);
            ParseNL(file, ref offset);
        }
        public override SysProcSectionBase Clone()
        {
			return new SysProcSection_SYNCTIME(enabled_);
        }
		
		public sealed override void Clear()
		{
			enabled_ = false;
		}
		
		public bool Enabled
        {
            get { return enabled_; }
            set
            {
                if (value != enabled_)
                {
					enabled_ = value;
                    IsModified = true;
                }
            }
        }
		
		public override string ToString()
        {
			return SectionName + "\n" + ConfigFormat.FormatBool(enabled_) + "\n";
		}

        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise only the flag matters.
        /// </summary>
        public static bool operator ==(SysProcSection_SYNCTIME a, SysProcSection_SYNCTIME b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return (a.enabled_ == b.enabled_);
        }
        public static bool operator !=(SysProcSection_SYNCTIME a, SysProcSection_SYNCTIME b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_SYNCTIME)) return false; return this == (SysProcSection_SYNCTIME)obj; }
        public override int GetHashCode()
        {
            return (enabled_.GetHashCode());
        }

	}
}
