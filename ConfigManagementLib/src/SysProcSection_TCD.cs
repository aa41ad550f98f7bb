/*
 * Holds a list of time calibration entries under "!TCD", each written as one comma-separated line
 * of node time, user time and reference. Parse reads lines until the text ends or the next "!"
 * section starts, and ToString writes the same lines back. The constructor and the TCD setter copy
 * entries on the way in. IsModified combines the section's own flag, the list's flag and every
 * entry's flag.
 */
namespace ConfigManagementLib
{
    public class SysProcSection_TCD : SysProcSectionBase
    {
        private ModifiedList<TimeCalibrationData> tcd_ = new ModifiedList<TimeCalibrationData>();

        public SysProcSection_TCD()
        {
            Clear();
        }

        /// <summary>
        /// Copies each entry with the copy constructor, so later edits to the caller's list or its
        /// items do not reach this section. The list's flag is reset after the adds.
        /// </summary>
        public SysProcSection_TCD(ModifiedList<TimeCalibrationData> tcd)
        {
            foreach(TimeCalibrationData t in tcd)
            {
                tcd_.Add(new TimeCalibrationData(t));
            }
            tcd_.IsModified = false;
        }

        public override string SectionName { get { return "!TCD"; } }

        internal override void Parse(string file, ref int offset)
        {
			// Starts a new list, so a second Parse replaces the entries rather than appending to
			// them.
			tcd_ = new ModifiedList<TimeCalibrationData>();
			
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // A line beginning with '!' is the next section's header. For example,
            // "!TCD\n10,20,1\n30,40,0\n!SPN" yields two entries and leaves offset at the '!'.
            while(offset < file.Length && file[offset] != '!')
			{
				int node = ParseInt(file, ref offset);
				ParseComma(file, ref offset);
				int user = ParseInt(file, ref offset);
				ParseComma(file, ref offset);
				int reference = ParseInt(file, ref offset);
				ParseNL(file, ref offset);
				tcd_.Add(new TimeCalibrationData(node, user, reference));
			}
			// Entries read from the file start with the list marked unmodified.
			tcd_.IsModified = false;
		}
		
        public override SysProcSectionBase Clone()
        {
			return new SysProcSection_TCD(tcd_);
        }
		
		public sealed override void Clear()
		{
			tcd_ = new ModifiedList<TimeCalibrationData>();
        }

        /// <summary>
        /// The getter is true if any of the three levels is set. The setter writes the same value
        /// to the section, the list and each entry together.
        /// </summary>
        public override bool IsModified
        {
            get
            {
                bool mod = isModified_ || tcd_.IsModified;
                foreach (TimeCalibrationData t in tcd_)
                {
                    mod |= t.IsModified;
                }
                return mod;
            }
            set
            {
                isModified_ = value;
                tcd_.IsModified = value;
                foreach (TimeCalibrationData t in tcd_)
                {
                    t.IsModified = value;
                }
            }
        }

		public ModifiedList<TimeCalibrationData> TCD
        {
            get { return tcd_; }
            set
            {
                // The new list holds copies, so the caller keeps its own objects. IsModified =
                // true then marks the section, the list and every copied entry.
                if (value != tcd_)
                {
                    tcd_ = new ModifiedList<TimeCalibrationData>();
                    foreach(TimeCalibrationData t in value)
                    {
                        tcd_.Add(new TimeCalibrationData(t));
                    }

                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            string sec = SectionName + "\n";
			foreach(TimeCalibrationData t in tcd_)
			{
                sec += t.NodeTime.ToString() + "," + t.UserTime.ToString() + "," + t.Reference.ToString() + "\n";
			}
			
            return sec;
        }
        public static bool operator ==(SysProcSection_TCD a, SysProcSection_TCD b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            // Compares the two lists with the base helper UnorderedEqual. Modified flags play no
            // part, because entry equality ignores them.
            return UnorderedEqual<TimeCalibrationData>(a.tcd_, b.tcd_);
        }
        public static bool operator !=(SysProcSection_TCD a, SysProcSection_TCD b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_TCD)) return false; return this == (SysProcSection_TCD)obj; }
        public override int GetHashCode()
        {
            return (tcd_.GetHashCode());
        }
    }
}
