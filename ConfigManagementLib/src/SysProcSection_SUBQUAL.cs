/*
 * Stores one integer under "!SUBQUAL". Parse reads it as the line after the header, and ToString
 * writes the header line followed by the number. No range is checked anywhere, so any int,
 * negatives included, passes through. The setter raises IsModified only on a real change. Equality
 * and hashing use that integer alone.
 */
namespace ConfigManagementLib
{
	public class SysProcSection_SUBQUAL : SysProcSectionBase
	{
		private int subQual_;

		public SysProcSection_SUBQUAL()
		{
			Clear();
		}

		public SysProcSection_SUBQUAL(int subQual)
		{
			subQual_ = subQual;
		}
	
		public override string SectionName { get {return "!SUBQUAL";} }

        internal override void Parse(string file, ref int offset)
        {

            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            
			// Assigned to the field rather than the property, so parsing does not raise
			// IsModified.
			subQual_ = ParseInt(file, ref offset);
            ParseNL(file, ref offset);
        }
        public override SysProcSectionBase Clone()
        {
			return new SysProcSection_SUBQUAL(subQual_);
        }
		
		/// <summary>
		/// Zero is the value after construction without an argument.
		/// </summary>
		public sealed override void Clear()
		{
			subQual_ = 0;
        }
		

		public int SubQual
		{
			get
			{
				return subQual_;
			}
			set
			{
				if (value != subQual_)
				{
					subQual_ = value;
					IsModified = true;
				}
			}
		}

		public override string ToString()
		{
			return SectionName + "\n" + subQual_.ToString() + "\n";
		}

        public static bool operator ==(SysProcSection_SUBQUAL a, SysProcSection_SUBQUAL b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return (a.subQual_ == b.subQual_);
        }
        public static bool operator !=(SysProcSection_SUBQUAL a, SysProcSection_SUBQUAL b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_SUBQUAL)) return false; return this == (SysProcSection_SUBQUAL)obj; }
        public override int GetHashCode()
        {
            return (subQual_.GetHashCode());
        }
	
	}
}
