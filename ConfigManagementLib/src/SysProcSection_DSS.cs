/*
 * Holds data store statistics for the "!DSS" section. The text is one header line with total
 * memory, utilization and two timestamps, then one line per DataStoreStatsEntries record giving an
 * index, a reading time, and reading and error counts. Parse reads this layout until the next '!'
 * or the end of the text, and ToString writes it back. Each entry and the entry list keep their
 * own modified flags, which the section's IsModified override reads and writes together. Any list
 * handed to the constructor or the DSSEntries setter is copied entry by entry.
 */
using ConfigManagementValidateLib;
using System;

namespace ConfigManagementLib
{
    public class DataStoreStatsEntries : IEquatable<DataStoreStatsEntries>
    {
        #region Public Methods
        public DataStoreStatsEntries()
        {
            Clear();
        }
        /// <summary>
        /// Starts unmodified whatever values are given.
        /// </summary>
        public DataStoreStatsEntries(int index, DateTime recentReading, int readings, int errors)
        {
            index_ = index;
            recentReading_ = recentReading;
            readings_ = readings;
            errors_ = errors;
            isModified_ = false;
        }
        /// <summary>
        /// Copies all five fields, the modified flag included, so a copied entry reports the same
        /// change state as its source.
        /// </summary>
        public DataStoreStatsEntries(DataStoreStatsEntries e)
        {
            index_ = e.index_;
            recentReading_ = e.recentReading_;
            readings_ = e.readings_;
            errors_ = e.errors_;
            isModified_ = e.isModified_;
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Resets the data and the flag alike, so a cleared entry reports no change.
        /// </summary>
        public void Clear()
        {
            index_ = 0;
            // This uses default(DateTime), not the Constants.ElnonoEpoch that the section's
            // Clear uses.
            recentReading_ = new DateTime();
            readings_ = 0;
            errors_ = 0;
            isModified_ = false;
        }
        public bool IsModified { get { return isModified_; } set { isModified_ = value; } }

        public int Index 
        { 
            get 
            { 
                return index_; 
            }
            set
            {
                if (index_ != value)
                {
                    index_ = value;
                    IsModified = true;
                }
            }
        }
        public DateTime RecentReading 
        { 
            get 
            {
                return recentReading_;
            }
            set
            {
                if (recentReading_ != value)
                {
                    recentReading_ = value;
                    IsModified = true;
                }
            }
        }
        public int Readings 
        { 
            get 
            { 
                return readings_;
            }
            set
            {
                if (readings_ != value)
                {
                    readings_ = value;
                    IsModified = true;
                }
            }
        }
        public int Errors 
        { 
            get 
            {
                return errors_;
            }
            set
            {
                if (errors_ != value)
                {
                    errors_ = value;
                    IsModified = true;
                }
            }
        }
        #endregion
        #region Operators
        public bool Equals(DataStoreStatsEntries other)
        {
            if (other == (DataStoreStatsEntries)null)
            {
                return false;
            }

            // The modified flag is excluded, so two entries with the same data compare equal
            // whatever their change state.
            return index_.Equals(other.index_) &&
                recentReading_.Equals(other.recentReading_) &&
                readings_.Equals(other.readings_) &&
                errors_.Equals(other.errors_);
        }
        public override bool Equals(object obj)
        {
            DataStoreStatsEntries o = obj as DataStoreStatsEntries;
            return o != (DataStoreStatsEntries)null && Equals(o);
        }
        public static bool operator ==(DataStoreStatsEntries a, DataStoreStatsEntries b)
        {
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }
            if (Object.ReferenceEquals(a, null))
            {
                return false;
            }
            if (Object.ReferenceEquals(b, null))
            {
                return false;
            }
            return a.Equals(b);
        }
        public static bool operator !=(DataStoreStatsEntries a, DataStoreStatsEntries b)
        {
            return !(a == b);
        }
        public override int GetHashCode()
        {
            // XOR of the same four fields Equals compares, so equal entries hash alike.
            return index_.GetHashCode() ^
                recentReading_.GetHashCode() ^
                readings_.GetHashCode() ^
                errors_.GetHashCode();
        }
        #endregion;
        #region Private Members
        private int index_;
        private DateTime recentReading_;
        private int readings_;
        private int errors_;
        private bool isModified_; 
        #endregion
    }

    public class SysProcSection_DSS : SysProcSectionBase
    {
        #region Private Vars
        int totalMemory_;
        int utilization_;
        DateTime lastInterrogation_;
        DateTime oldestReading_;
        /// <summary>
        /// Initialised here so the value constructor can add to it without calling Clear.
        /// </summary>
        ModifiedList<DataStoreStatsEntries> entries_ = new ModifiedList<DataStoreStatsEntries>();
        #endregion

        #region Public Methods
        public SysProcSection_DSS()
        {
            Clear();
        }
        /// <summary>
        /// Skips Clear. The entries are copied one by one with their flags, and then only the
        /// list's own flag is reset.
        /// </summary>
        public SysProcSection_DSS(int totalMemory, int utilization, DateTime lastInterrogation, DateTime oldestReading, ModifiedList<DataStoreStatsEntries> entries)
        {
            totalMemory_ = totalMemory;
            utilization_ = utilization;
            lastInterrogation_ = lastInterrogation;
            oldestReading_ = oldestReading;
            foreach (DataStoreStatsEntries d in entries) 
            {
                entries_.Add(new DataStoreStatsEntries(d));
            }
            entries_.IsModified = false;
        }
        #endregion
        #region SysProcSectionBase Implementation
        public override string SectionName
        {
            get { return "!DSS"; }
        }
        internal override void Parse(string file, ref int offset)
        {
            // Reset first, so a second Parse replaces the entries instead of adding to them.
            entries_ = new ModifiedList<DataStoreStatsEntries>();
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            totalMemory_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            utilization_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            lastInterrogation_ = ParseDateTime(file, ref offset);
            ParseComma(file, ref offset);
            oldestReading_ = ParseDateTime(file, ref offset);
            ParseNL(file, ref offset);
            // Unlike DSMAP, there is no cap on the count. Entry lines are read until the text ends
            // or a '!' begins the next section, and a header with no entry lines leaves the list
            // empty.
            while ((offset < file.Length) && (file[offset] != '!'))
            {
                int index = ParseInt(file, ref offset);
                ParseComma(file, ref offset);
                DateTime recentReading = ParseDateTime(file, ref offset);
                ParseComma(file, ref offset);
                int readings = ParseInt(file, ref offset);
                ParseComma(file, ref offset);
                int errors = ParseInt(file, ref offset);
                ParseNL(file, ref offset);
                entries_.Add(new DataStoreStatsEntries(index, recentReading, readings, errors));
            }
            // Cleared after the loop, so the parsed entries do not count as a change.
            entries_.IsModified = false;
        }
        public override SysProcSectionBase Clone()
        {
            // The constructor makes new entry objects, so the clone and this section share no
            // entries; each copy keeps its modified flag.
            return new SysProcSection_DSS(totalMemory_, utilization_, lastInterrogation_, oldestReading_, entries_);
        }
        public sealed override void Clear()
        {
            totalMemory_ = 0;
            utilization_ = 0;
            // Both dates reset to Constants.ElnonoEpoch rather than default(DateTime).
            lastInterrogation_ = Constants.ElnonoEpoch;
            oldestReading_ = Constants.ElnonoEpoch;
            // Replacing the list drops every entry along with its flag. The section's own flag is
            // left as it was.
            entries_ = new ModifiedList<DataStoreStatsEntries>();
        }
        public override bool IsModified
        {
            get
            {
                // The section flag, the list's own flag and each entry's flag are consulted.
                bool modified = isModified_ || entries_.IsModified;
                // The loop visits every entry even after modified becomes true, because |= on
                // bools evaluates both sides. One changed entry is enough to report the section as
                // modified.
                foreach (DataStoreStatsEntries r in entries_) { modified |= r.IsModified; }
                return modified;
            }
            set
            {
                // Writing false clears the section flag, the list flag and every entry flag;
                // writing true marks all of them.
                isModified_ = value;
                entries_.IsModified = value;
                foreach (DataStoreStatsEntries r in entries_) { r.IsModified = value; }
            }
        }
        #endregion

        #region Properties
        public int TotalMemory
        {
            get
            {
                return totalMemory_;
            }
            set
            {
                if (value != totalMemory_)
                {
                    totalMemory_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Stored as a plain int with no range check, so any value is accepted.
        /// </summary>
        public int Utilization
        {
            get
            {
                return utilization_;
            }
            set
            {
                if (value != utilization_)
                {
                    utilization_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// DateTime != compares ticks only, so a value with the same ticks but a different Kind
        /// counts as unchanged and raises no flag.
        /// </summary>
        public DateTime LastInterrogation
        {
            get
            {
                return lastInterrogation_;
            }
            set
            {
                if (value != lastInterrogation_)
                {
                    lastInterrogation_ = value;
                    IsModified = true;
                }
            }
        }
        public DateTime OldestReading
        {
            get
            {
                return oldestReading_;
            }
            set
            {
                if (value != oldestReading_)
                {
                    oldestReading_ = value;
                    IsModified = true;
                }
            }
        }
        public ModifiedList<DataStoreStatsEntries> DSSEntries
        {
            get
            {
                return entries_;
            }
            set
            {
                // New copies of the caller's entries go into a fresh list. Setting IsModified to
                // true then marks the list and every copy as modified, while the caller's own
                // entries keep their flags.
                if (value != entries_)
                {
                    entries_ = new ModifiedList<DataStoreStatsEntries>();
                    foreach (DataStoreStatsEntries e in value)
                    {
                        entries_.Add(new DataStoreStatsEntries(e));
                    }
                    IsModified = true;
                }
            }
        }
        #endregion

        #region Operators
        public override string ToString()
        {
            // With total memory 512, utilization 40 and timestamps T1 and T2, the header line is
            // "512,40,T1,T2", with each time written by FormatDateTime.
            string ret = SectionName + "\n" +
                totalMemory_.ToString() + "," +
                utilization_.ToString() + "," +
                ConfigFormat.FormatDateTime(lastInterrogation_) + "," +
                ConfigFormat.FormatDateTime(oldestReading_) + "\n";
            foreach (DataStoreStatsEntries e in entries_)
            {
                // Each entry follows on its own line in list order. For example, index 1, time T3,
                // 10 readings and 0 errors give "1,T3,10,0".
                ret += e.Index.ToString() + "," +
                    ConfigFormat.FormatDateTime(e.RecentReading) + "," +
                    e.Readings.ToString() + "," +
                    e.Errors.ToString() + "\n";
            }
            return ret;
        }

        public static bool operator ==(SysProcSection_DSS a, SysProcSection_DSS b)
        {
            if (ReferenceEquals(a, null) &&
                ReferenceEquals(b, null))
            {
                return true;
            }
            if (ReferenceEquals(a, null) ||
                ReferenceEquals(b, null))
            {
                return false;
            }
            // Compares the four header values and then the entry lists through UnorderedEqual;
            // flags are not part of equality.
            return a.totalMemory_ == b.totalMemory_ &&
                a.utilization_ == b.utilization_ &&
                a.lastInterrogation_ == b.lastInterrogation_ &&
                a.oldestReading_ == b.oldestReading_ &&
                UnorderedEqual(a.entries_, b.entries_);
        }
        public static bool operator !=(SysProcSection_DSS a, SysProcSection_DSS b)
        {
            return !(a == b);
        }
        #endregion
        #region Object Methods
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_DSS)) { return false; }
            return (this == (SysProcSection_DSS)obj);
        }
        public override int GetHashCode()
        {
            // XOR of the header values and the list's own hash.
            return totalMemory_.GetHashCode() ^
                utilization_.GetHashCode() ^
                lastInterrogation_.GetHashCode() ^
                oldestReading_.GetHashCode() ^
                entries_.GetHashCode();
        }
        #endregion
    }
}
