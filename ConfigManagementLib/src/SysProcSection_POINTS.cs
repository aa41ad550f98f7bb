/*
 * Holds a table of level points and the calculated values that go with them, plus a first data
 * item and a unit string for each column. Parse fills the fields in file order from a shared
 * offset and stops at the next '!' line. ToString writes them back in the same order. IsModified
 * joins the section's own flag with the flags of the two point lists. Derived classes supply the
 * section name and the accepted calculated units.
 */
using System;
using System.Collections.Generic;

namespace ConfigManagementLib
{
    /// <summary>
    /// Base of the level-to-value tables (!DPOINTS, !AVDPOINTS). On file: the section name line,
    /// the first level data item, the first calculated data item, the quoted level and calculated
    /// units, then one "level,calculated" line per point up to the next '!' or the end.
    /// </summary>
    public abstract class SysProcSection_POINTS : SysProcSectionBase
    {
        private DataItem levelPoint1_;
        private DataItem calculated1_;
        private string levelUnitsStr_;
        private string calculatedUnitsStr_;
        private ModifiedList<double> levelPoints_;
        private ModifiedList<double> calculated_;

        /// <summary>
        /// Leaves every field null; a derived class must call Clear or Parse before IsModified,
        /// ToString or GetHashCode, which read the fields.
        /// </summary>
        protected SysProcSection_POINTS()
        {
        }

        protected SysProcSection_POINTS(DataItem levelPoint1, DataItem calculated1, string levelUnits, string calculatedUnits,
            ModifiedList<double> levelPoints, ModifiedList<double> calculated)
        {
            levelPoint1_ = levelPoint1;
            calculated1_ = calculated1;
            levelUnitsStr_ = levelUnits;
            calculatedUnitsStr_ = calculatedUnits;
            levelPoints_ = levelPoints;
            calculated_ = calculated;
        }

        /// <summary>
        /// The unit strings a derived table accepts for its calculated values.
        /// </summary>
        public abstract string[] CalculatedUnits { get; }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            levelPoint1_ = ParseDataItem(file, ref offset);
            ParseNL(file, ref offset);
            calculated1_ = ParseDataItem(file, ref offset);
            ParseNL(file, ref offset);
            // Both unit strings share one line, level first, separated by a comma.
            levelUnitsStr_ = ParseQStr(file, ref offset);
            ParseComma(file, ref offset);
            calculatedUnitsStr_ = ParseQStr(file, ref offset);
            ParseNL(file, ref offset);
            levelPoints_ = new ModifiedList<double>();
            calculated_ = new ModifiedList<double>();
            // Each line holds one level and its calculated value, so after a parse the two lists
            // have the same count; an empty table leaves both empty.
            while (offset < file.Length && file[offset] != '!')
            {
                levelPoints_.Add(ParseDataValue(file, ref offset));
                ParseComma(file, ref offset);
                calculated_.Add(ParseDataValue(file, ref offset));
                ParseNL(file, ref offset);
            }
            // Clearing the list flags makes a table just read from file count as unmodified.
            levelPoints_.IsModified = false;
            calculated_.IsModified = false;
        }

        public override void Clear()
        {
            levelPoint1_ = new DataItem();
            calculated1_ = new DataItem();
            levelUnitsStr_ = "";
            calculatedUnitsStr_ = "";
            levelPoints_ = new ModifiedList<double>();
            calculated_ = new ModifiedList<double>();
        }

        public DataItem LevelPoint1
        {
            get { return levelPoint1_; }
            set { if (value != levelPoint1_) { levelPoint1_ = value; IsModified = true; } }
        }
        public DataItem Calculated1
        {
            get { return calculated1_; }
            set { if (value != calculated1_) { calculated1_ = value; IsModified = true; } }
        }
        public string LevelUnitsStr
        {
            get { return levelUnitsStr_; }
            set { if (value != levelUnitsStr_) { levelUnitsStr_ = value; IsModified = true; } }
        }
        public string CalculatedUnitsStr
        {
            get { return calculatedUnitsStr_; }
            set { if (value != calculatedUnitsStr_) { calculatedUnitsStr_ = value; IsModified = true; } }
        }
        public ModifiedList<double> LevelPoints
        {
            get { return levelPoints_; }
            // Assigning a list that compares equal to the current one leaves the modified flag
            // alone.
            set { if (value != levelPoints_) { levelPoints_ = value; IsModified = true; } }
        }
        public ModifiedList<double> Calculated
        {
            get { return calculated_; }
            set { if (value != calculated_) { calculated_ = value; IsModified = true; } }
        }

        public override bool IsModified
        {
            // Modified when the section's own flag or either list's flag is set; setting it sets
            // all three, so clearing it resets the lists as well.
            get { return isModified_ || levelPoints_.IsModified || calculated_.IsModified; }
            set
            {
                isModified_ = value;
                levelPoints_.IsModified = value;
                calculated_.IsModified = value;
            }
        }

        public override string ToString()
        {
            string sec = SectionName + "\n" +
                ConfigFormat.FormatDataItem(levelPoint1_) + "\n" +
                ConfigFormat.FormatDataItem(calculated1_) + "\n" +
                ConfigFormat.FormatQStr(levelUnitsStr_) + "," + ConfigFormat.FormatQStr(calculatedUnitsStr_) + "\n";
            // Pairs are written only while both lists have an entry, so when the lengths differ
            // the extra entries are not written: 3 levels and 2 calculated values give 2 lines.
            for (int i = 0; i < levelPoints_.Count && i < calculated_.Count; i++)
            {
                sec += ConfigFormat.FormatDataValueSingle(levelPoints_[i]) + "," +
                    ConfigFormat.FormatDataValueSingle(calculated_[i]) + "\n";
            }
            return sec;
        }

        public static bool operator ==(SysProcSection_POINTS a, SysProcSection_POINTS b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            // Equal when all six fields compare equal with ==, the data items and lists included.
            return a.levelPoint1_ == b.levelPoint1_ && a.calculated1_ == b.calculated1_ &&
                a.levelUnitsStr_ == b.levelUnitsStr_ && a.calculatedUnitsStr_ == b.calculatedUnitsStr_ &&
                a.levelPoints_ == b.levelPoints_ && a.calculated_ == b.calculated_;
        }
        public static bool operator !=(SysProcSection_POINTS a, SysProcSection_POINTS b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_POINTS)) return false; return this == (SysProcSection_POINTS)obj; }
        public override int GetHashCode()
        {
            // Only the two data items and the two unit strings feed the hash, so sections that
            // differ only in their points hash alike.
            return levelPoint1_.GetHashCode() ^ calculated1_.GetHashCode() ^
                levelUnitsStr_.GetHashCode() ^ calculatedUnitsStr_.GetHashCode();
        }
    }
}
