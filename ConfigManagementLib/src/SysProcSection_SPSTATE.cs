/*
 * Stores one on/off state under "!SPSTATE". Parse reads the header line and then a boolean through
 * ParseBool, and ToString writes the value back on its own line through ConfigFormat.FormatBool.
 * The setter marks the section modified only when the value flips. Equality and hashing depend on
 * that single flag.
 */
namespace ConfigManagementLib
{
	public class SysProcSection_SPSTATE : SysProcSectionBase
	{
		private bool state_;

		public SysProcSection_SPSTATE()
		{
            Clear();
		}

		/// <summary>
		/// Stores the flag without calling Clear and without touching the modified flag.
		/// </summary>
		public SysProcSection_SPSTATE(bool flag)
		{
            state_ = flag;
        }

		public override string SectionName { get {return "!SPSTATE";} }

        internal override void Parse(string file, ref int offset)
        {

            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
			
			// Assigned to the field rather than the property, so reading a file does not mark the
			// section modified.
			state_ = ParseBool(file, ref offset);
            ParseNL(file, ref offset);
        }
        public override SysProcSectionBase Clone()
        {
			return new SysProcSection_SPSTATE(state_);
        }
		
		public sealed override void Clear()
		{
			state_ = false;
		}
		
		public bool State
        {
            get { return state_; }
            set
            {
                if (value != state_)
                {
					state_ = value;
                    IsModified = true;
                }
            }
        }
		
		public override string ToString()
        {
			return SectionName + "\n" + ConfigFormat.FormatBool(state_) + "\n";
		}

        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise only the state is compared.
        /// </summary>
        public static bool operator ==(SysProcSection_SPSTATE a, SysProcSection_SPSTATE b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return (a.state_ == b.state_);
        }
        public static bool operator !=(SysProcSection_SPSTATE a, SysProcSection_SPSTATE b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_SPSTATE)) return false; return this == (SysProcSection_SPSTATE)obj; }
        public override int GetHashCode()
        {
            return (state_.GetHashCode());
        }
    }
}
