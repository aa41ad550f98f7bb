/*
 * Models the !SCH section as a list of alarm schedule entries. Each entry has a type code from 0
 * to 4, start and stop times and a duration. Parse reads one entry per line until the input ends
 * or the next '!' header appears, and ToString writes the entries back in the same order and
 * layout. Entries are copied whenever a list enters the section through the constructor or the
 * Schedule setter, so callers never share entry objects with it. The section's IsModified getter
 * ORs its own flag, the list's flag and every entry's flag, and its setter pushes one value down
 * to all three levels.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// One schedule entry with its own change flag. Equality and hashing ignore that flag and
    /// compare only the four data fields.
    /// </summary>
    public class WirelessAlarmSchedule : IEquatable<WirelessAlarmSchedule>
    {
        private int schType_;
        private DateTime start_;
        private DateTime stop_;
        private double duration_;
        private bool isModified_;
		
        /// <summary>
        /// Starts as the unset entry, for which IsValid reports false.
        /// </summary>
        public WirelessAlarmSchedule()
        {
            Clear();
        }

        /// <summary>
        /// The data fields are stored before the type code is range-checked, and a new entry starts
        /// unmodified.
        /// </summary>
        public WirelessAlarmSchedule(int schType, DateTime start, DateTime stop, double duration)
        {
            schType_ = schType;
            start_ = start;
            stop_ = stop;
            duration_ = duration;
            isModified_ = false;

            Validate.CheckRange(schType_, 0, 4);
        }

        /// <summary>
        /// Copies all five fields, IsModified included, and does not re-run the type range check. A
        /// copy therefore reports the same change state as its source.
        /// </summary>
        public WirelessAlarmSchedule(WirelessAlarmSchedule w)
        {
            schType_ = w.SchType;
            start_ = w.Start;
            stop_ = w.Stop;
            duration_ = w.Duration;
            isModified_ = w.IsModified;
        }
		
        /// <summary>
        /// Start and stop at Constants.ElnonoEpoch and a duration of -1.0 mark the entry as
        /// unset. IsValid tests for these exact values.
        /// </summary>
        public void Clear()
        {
            schType_ = 0;
            start_ = Constants.ElnonoEpoch;
            stop_ = Constants.ElnonoEpoch;
            // IsValid compares against -1.0 exactly, so a duration that is merely close to -1.0
            // does not count as unset.
            duration_ = -1.0;
            isModified_ = false;
        }

        public int SchType
        {
            get { return schType_; }
            set
            {
                // The range check runs before the change test, so a value outside 0..4 is rejected
                // even before comparing.
                Validate.CheckRange(value, 0, 4);
                if (value != schType_)
                {
                    schType_ = value;
                    IsModified = true;
                }
            }
        }

        public DateTime Start
        {
            get { return start_; }
            set
            {
                if (value != start_)
                {
                    start_ = value;
                    IsModified = true;
                }
            }
        }

        public DateTime Stop
        {
            get { return stop_; }
            set
            {
                if (value != stop_)
                {
                    stop_ = value;
                    IsModified = true;
                }
            }
        }

        public double Duration
        {
            get { return duration_; }
            set
            {
                if (value != duration_)
                {
                    duration_ = value;
                    IsModified = true;
                }
            }
        }

        public bool IsModified
        {
            get { return isModified_; }
            set { isModified_ = value; }
        }

        public bool IsValid
        {
            // A single sentinel is enough to make the entry invalid. For example, a real start and
            // stop with a duration of -1.0 gives false.
            get { return (start_ != Constants.ElnonoEpoch) && (stop_ != Constants.ElnonoEpoch) && (duration_ != -1.0); }
        }

        public bool Equals(WirelessAlarmSchedule other)
        {
            // The expression other == null calls the operator below. That operator settles null
            // through reference checks before calling back into Equals, so this does not recurse.
            if (other == null) return false;
            return (schType_.Equals(other.schType_) && start_.Equals(other.start_) && stop_.Equals(other.stop_) && duration_.Equals(other.duration_));
        }

        public override bool Equals(Object obj)
        {
            var wirelessAlarmSchedule = obj as WirelessAlarmSchedule;
            return (wirelessAlarmSchedule != null) && Equals(wirelessAlarmSchedule);
        }

        public static bool operator ==(WirelessAlarmSchedule a, WirelessAlarmSchedule b)
        {
            // The same instance, or both null, gives true. This test comes first, so the null
            // tests below only ever see two distinct references.
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (ReferenceEquals(a, null))
            {
                return false;
            }
            if (ReferenceEquals(b, null))
            {
                return false;
            }
            return a.Equals(b);
        }

        public static bool operator !=(WirelessAlarmSchedule a, WirelessAlarmSchedule b)
        {
            return !(a == b);
        }

        /// <summary>
        /// XOR of the same four fields that Equals compares. IsModified is left out, so raising or
        /// clearing the change flag never alters the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return
                schType_.GetHashCode() ^
                start_.GetHashCode() ^
                stop_.GetHashCode() ^
                duration_.GetHashCode();
        }
    }

    /// <summary>
    /// Holds the entries in a ModifiedList, whose own IsModified flag the override below combines
    /// with each entry's flag.
    /// </summary>
    public class SysProcSection_SCH : SysProcSectionBase
    {
        private ModifiedList<WirelessAlarmSchedule> schedule_ = new ModifiedList<WirelessAlarmSchedule>();

        /// <summary>
        /// Clear replaces the field's initial list with another empty one.
        /// </summary>
        public SysProcSection_SCH()
        {
            Clear();
        }

        /// <summary>
        /// Deep-copies each entry through the copy constructor, then clears the list-level flag.
        /// Each copied entry keeps its source's IsModified value.
        /// </summary>
        public SysProcSection_SCH(ModifiedList<WirelessAlarmSchedule> schedule)
        {
            foreach (WirelessAlarmSchedule wirelessAlarmSchedule in schedule)
            {
                schedule_.Add(new WirelessAlarmSchedule(wirelessAlarmSchedule));
            }
            schedule_.IsModified = false;
        }

        public override string SectionName
        {
            get { return "!SCH"; }
        }

        /// <summary>
        /// Starts from a new empty list, so entries from any earlier Parse are dropped. The
        /// do-while reads at least one entry before testing for the end, so at least one data line
        /// must follow the header.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            schedule_ = new ModifiedList<WirelessAlarmSchedule>();
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            int i = 0;
            do
            {
                int schType = ParseInt(file, ref offset);
                ParseComma(file, ref offset);
                DateTime start = ParseDateTime(file, ref offset);
                ParseComma(file, ref offset);
                DateTime stop = ParseDateTime(file, ref offset);
                ParseComma(file, ref offset);
                double duration = ParseDataValue(file, ref offset);
                ParseNL(file, ref offset);
                schedule_.Add(new WirelessAlarmSchedule(schType, start, stop, duration));
                // Cleared after every Add, so an early return below still leaves the list flag
                // false.
                schedule_.IsModified = false;
                i++;
                // Reaching the end of the input after any entry ends the section.
                if (offset == file.Length)
                {
                    return;
                }
                // A '!' at the start of the next line is taken as the next section's header. It is
                // left unread for the caller.
                if (file[offset] == '!')
                {
                    return;
                }
            } while (i < 4);
            // Reached only after four entries when more text that is not a header follows: i is
            // then 4, which lies outside 0..3. Up to four entries are accepted when the end of
            // input or a '!' comes straight after them.
            Validate.CheckRange(i, 0, 3);
            schedule_.IsModified = false;
        }

        public override SysProcSectionBase Clone()
        {
            // Goes through the copying constructor, so the clone shares no entry objects with this
            // section.
            return new SysProcSection_SCH(schedule_);
        }

        public sealed override void Clear()
        {
            // Drops all entries without touching any change flag.
            schedule_ = new ModifiedList<WirelessAlarmSchedule>();
        }

        public ModifiedList<WirelessAlarmSchedule> Schedule
        {
            // Returns the live list, so edits made through it change this section. They show up in
            // IsModified through the list and entry flags.
            get { return schedule_; }
            set
            {
                // A list that compares unequal to the current one is copied entry by entry, so the
                // caller's list and its entries stay separate from this section.
                if (schedule_ != value)
                {
                    schedule_ = new ModifiedList<WirelessAlarmSchedule>();
                    foreach (WirelessAlarmSchedule wirelessAlarmSchedule in value)
                    {
                        schedule_.Add(new WirelessAlarmSchedule(wirelessAlarmSchedule));
                    }
                    // Goes through the override below, so the list and every copied entry are
                    // flagged as modified too.
                    IsModified = true;
                }
            }
        }

        public override bool IsModified
        {
            get
            {
                // For example, after Parse every flag is false. Setting Start on one entry makes
                // that entry's flag true, and this getter then returns true.
                bool isModified = isModified_ || schedule_.IsModified;
                foreach (WirelessAlarmSchedule wirelessAlarmSchedule in schedule_)
                {
                    isModified |= wirelessAlarmSchedule.IsModified;
                }
                return isModified;
            }
            set
            {
                // One call sets the section, the list and every current entry to the same value.
                // Assigning false is how all three levels are cleared together.
                isModified_ = value;
                schedule_.IsModified = value;
                foreach (WirelessAlarmSchedule wirelessAlarmSchedule in schedule_)
                {
                    wirelessAlarmSchedule.IsModified = value;
                }
            }
        }

        public override string ToString()
        {
            // Writes one line per entry, in list order, as type, start, stop and duration. This
            // matches the order in which Parse reads them.
            string outstr = SectionName + "\n";
            foreach (WirelessAlarmSchedule wirelessAlarmSchedule in schedule_)
            {
                outstr += wirelessAlarmSchedule.SchType + "," +
                          ConfigFormat.FormatDateTime(wirelessAlarmSchedule.Start) + "," +
                          ConfigFormat.FormatDateTime(wirelessAlarmSchedule.Stop) + "," +
                          ConfigFormat.FormatDataValueSingle(wirelessAlarmSchedule.Duration) + "\n";
            }
            return outstr;
        }

        /// <summary>
        /// Only the entry lists are compared; none of the change flags play any part.
        /// </summary>
        public static bool operator ==(SysProcSection_SCH a, SysProcSection_SCH b)
        {
            // If both are null, return true.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;

            // If one is null, but not both, return false.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            // Compare field values
            return UnorderedEqual(a.schedule_, b.schedule_);
        }

        public static bool operator !=(SysProcSection_SCH a, SysProcSection_SCH b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_SCH))
                return false;
            return (this == (SysProcSection_SCH)obj);
        }

        public override int GetHashCode()
        {
            // The hash comes from the list object alone.
            return
                schedule_.GetHashCode();
        }
    }
}
