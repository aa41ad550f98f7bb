/*
 * Extends the TLA section under the "!EXTLA" header with two optional DataItem lines, level and
 * previous level. Parse runs the inherited parsing first, then tries to read the two extra lines,
 * falling back to empty items if reading them fails. ToString writes the two items only when both
 * are non-empty, so a section without them reads and writes the same way. Equality and hashing
 * chain to the TLA versions and add the two items.
 */
using System;

namespace ConfigManagementLib
{
    public class SysProcSection_EXTLA : SysProcSection_TLA
    {
        DataItem level_;
        DataItem previousLevel_;

        public SysProcSection_EXTLA()
        {
            Clear();
        }

        public SysProcSection_EXTLA(DateTime time, DataItem levelOffset)
            : base(time, levelOffset)
        {
            // The shorter constructor leaves both extra items empty, which ToString treats as
            // absent.
            level_ = new DataItem();
            previousLevel_ = new DataItem();
        }

        public SysProcSection_EXTLA(
            DateTime time,
            DataItem levelOffset,
            DataItem level,
            DataItem previousLevel)
            : base (time, levelOffset)
        {
            level_ = level;
            previousLevel_ = previousLevel;
        }


        public override string SectionName
        {
            get { return "!EXTLA"; }
        }

        internal override void Parse(String file, ref int offset)
        {
            // Parse_i runs first so that offset is past the inherited fields before the optional
            // lines are tried.
            Parse_i(file, ref offset);

            try
            {
                level_ = ParseDataItem(file, ref offset);
                ParseNL(file, ref offset);
                previousLevel_ = ParseDataItem(file, ref offset);
                ParseNL(file, ref offset);
            }
            catch (SystemException)
            {
                // Any SystemException while reading the extra lines clears both items. A level
                // line without a following previous-level line is therefore dropped as a pair.
                level_.Clear();
                previousLevel_.Clear();
            }

        }

        public override SysProcSectionBase Clone()
        {
            // Time and LevelOffset come from the inherited properties, and the two extra items are
            // passed alongside them.
            return new SysProcSection_EXTLA(
                Time,
                LevelOffset,
                level_,
                previousLevel_);
        }

        public sealed override void Clear()
        {
            base.Clear();
            level_ = new DataItem();
            previousLevel_ = new DataItem();
        }

        public DataItem Level
        {
            get { return level_; }
            set
            {
                if (value != level_)
                {
                    level_ = value;
                    IsModified = true;
                }
            }
        }

        public DataItem PreviousLevel
        {
            get { return previousLevel_; }
            set
            {
                if (value != previousLevel_)
                {
                    previousLevel_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            
            string q = base.ToString();

            // A DataSize of 0 marks an item as empty. Both items must be set before either is
            // written, which matches the all-or-nothing handling in Parse.
            if (level_.DataSize != 0 && previousLevel_.DataSize != 0)
            {
                q += ConfigFormat.FormatDataItem(level_) + "\n"
                    + ConfigFormat.FormatDataItem(previousLevel_) + "\n";
            }
            return q;
        }

        public static bool operator ==(SysProcSection_EXTLA a, SysProcSection_EXTLA b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }
            else if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }

            // Casting to the base type makes the TLA operator compare the inherited fields; the
            // two extra items are then compared here.
            return ((SysProcSection_TLA)a == (SysProcSection_TLA)b )
                    && ( a.level_ == b.level_ )
                    && ( a.previousLevel_ == b.previousLevel_ );
            
        }

        public static bool operator !=(SysProcSection_EXTLA a, SysProcSection_EXTLA b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_EXTLA))
            {
                return false;
            }
            return (this == (SysProcSection_EXTLA)obj);
        }

        public override int GetHashCode()
        {
            // Extends the base hash with the two extra items, the same fields that == adds.
            return base.GetHashCode()
                ^ level_.GetHashCode()
                ^ previousLevel_.GetHashCode();
        }
    }
}
