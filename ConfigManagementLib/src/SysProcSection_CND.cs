using System;
using ConfigManagementSPALib;
using LorsaNor;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// !CND section
    /// </summary>
    public class SysProcSection_CND : SysProcSectionBase
    {
        #region Section Name Constants

        /// <summary>
        /// Section name
        /// </summary>
        public override string SectionName { get { return "!CND"; } }

        #endregion

        #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        public SysProcSection_CND()
        {
            Clear();
        }

        /// <summary>
        /// Construction with component values
        /// </summary>
        public SysProcSection_CND(string conditionID, string oper, SysProcAddress levelSPA, int alarmLevelDataSize, double alarmLevelDataValue, string hysteresisText, int hysteresisDataSize, double hysteresisDataValue, int timeout)
        {
            // All nine fields are assigned before any range check runs. The checks therefore see
            // the final values, and a section made through Clone is checked again.
            conditionID_ = conditionID;
            oper_ = oper;
            levelSPA_ = levelSPA;
            alarmLevelDataSize_ = alarmLevelDataSize;
            alarmLevelDataValue_ = alarmLevelDataValue;
            hysteresisText_ = hysteresisText;
            hysteresisDataSize_ = hysteresisDataSize;
            hysteresisDataValue_ = hysteresisDataValue;
            timeout_ = timeout;

            // validate internal data
            Validate.CheckRange(conditionID_, new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" } );
            // Only the two inclusive operators are accepted here, unlike CondDef_Threshold, which
            // allows five.
            Validate.CheckRange(oper_, new string[] { "<=", ">=" } );
            // The hysteresis text must be exactly "Hyst". It has no public property, so it changes
            // only through construction or Parse.
            Validate.CheckRange(hysteresisText_, new string[] { "Hyst" } );
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Parse !CND section.
        /// Sets internal data from configuration text.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            // The single data line holds ID, operator, level address, alarm size, alarm value,
            // hysteresis text, hysteresis size, hysteresis value and timeout, all comma-separated.
            // ToString writes the same order.
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // The numbers passed to ParseQStr are 1, 2 and 4, which are the lengths of the only
            // values the checks below accept.
            conditionID_ = ParseQStr(file, ref offset, 1);
            ParseComma(file, ref offset);
            oper_ = ParseQStr(file, ref offset, 2);
            ParseComma(file, ref offset);
            levelSPA_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);
            alarmLevelDataSize_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            alarmLevelDataValue_ = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            hysteresisText_ = ParseQStr(file, ref offset, 4);
            ParseComma(file, ref offset);
            hysteresisDataSize_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            hysteresisDataValue_ = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            timeout_ = ParseInt(file, ref offset);
            // The checks run only after the whole line has been consumed, and they test the parsed
            // values. The condition ID here may be any letter from A to Z, wider than the A to H
            // that CondDef allows.
            ParseNL(file, ref offset);

            // validate internal data
            Validate.CheckRange(conditionID_, new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" });
            Validate.CheckRange(oper_, new string[] { "<=", ">=" });
            Validate.CheckRange(hysteresisText_, new string[] { "Hyst" });
        }

        /// <summary>
        /// Make a copy of the object
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            // Going through the validating constructor means copying re-runs the range checks. The
            // modified flag is not passed.
            return new SysProcSection_CND(conditionID_, oper_, levelSPA_, alarmLevelDataSize_, alarmLevelDataValue_, hysteresisText_, hysteresisDataSize_, hysteresisDataValue_, timeout_);
        }

        /// <summary>
        /// Convert internal data to text for eventual output to file
        /// </summary>
        public override string ToString()
        {
            // The alarm and hysteresis values are written with FormatDataValueSingle, while the
            // two sizes and the timeout are written as plain integers.
            return SectionName + "\n" +
                   ConfigFormat.FormatQStr(conditionID_) + "," + ConfigFormat.FormatQStr(oper_) + "," +
                   ConfigFormat.FormatSysProcAddress(levelSPA_) + "," + alarmLevelDataSize_.ToString() + "," + ConfigFormat.FormatDataValueSingle(alarmLevelDataValue_) + "," +
                   ConfigFormat.FormatQStr(hysteresisText_) + "," + hysteresisDataSize_.ToString() + "," + ConfigFormat.FormatDataValueSingle(hysteresisDataValue_) + "," +
                   timeout_.ToString() + "\n";
        }

        #endregion

        #region Data Members

        /// <summary>
        /// Condition ID
        /// </summary>
        private string conditionID_;

        /// <summary>
        /// Comparison operator
        /// </summary>
        private string oper_;

        /// <summary>
        /// Level SPA
        /// </summary>
        private SysProcAddress levelSPA_;

        /// <summary>
        /// Alarm level data size
        /// </summary>
        private int alarmLevelDataSize_;

        /// <summary>
        /// Alarm level data value
        /// </summary>
        private double alarmLevelDataValue_;

        /// <summary>
        /// Hysteresis text
        /// </summary>
        private string hysteresisText_;

        /// <summary>
        /// Hysteresis data size
        /// </summary>
        private int hysteresisDataSize_;

        /// <summary>
        /// Hysteresis data value
        /// </summary>
        private double hysteresisDataValue_;

        /// <summary>
        /// Timeout
        /// </summary>
        private int timeout_;

        /// <summary>
        /// Clear internal data
        /// </summary>
        public sealed override void Clear()
        {
            // These defaults lie inside the ranges the constructor and Parse check: "A", "<=" and
            // "Hyst".
            conditionID_ = "A";
            oper_ = "<=";
            levelSPA_ = new SysProcAddress();
            alarmLevelDataSize_ = 0;
            alarmLevelDataValue_ = 0.0;
            hysteresisText_ = "Hyst";
            hysteresisDataSize_ = 0;
            hysteresisDataValue_ = 0.0;
            timeout_ = 0;
        }

        /// <summary>
        /// CND.ConditionID
        /// </summary>
        public string ConditionID { get { return conditionID_; } set { if (value != conditionID_) { conditionID_ = value; IsModified = true; } } }

        /// <summary>
        /// CND.Operator
        /// </summary>
        public string Operator { get { return oper_; } set { if (value != oper_) { oper_ = value; IsModified = true; } } }

        /// <summary>
        /// CND.LevelSPA
        /// </summary>
        public SysProcAddress LevelSPA { get { return levelSPA_; } set { if (value != levelSPA_) { levelSPA_ = value; IsModified = true; } } }

        /// <summary>
        /// CND.AlarmLevelDataSize
        /// </summary>
        public int AlarmLevelDataSize { get { return alarmLevelDataSize_; } set { if (value != alarmLevelDataSize_) { alarmLevelDataSize_ = value; IsModified = true; } } }

        /// <summary>
        /// CND.AlarmLevelDataValue
        /// </summary>
        public double AlarmLevelDataValue { get { return alarmLevelDataValue_; } set { if (value != alarmLevelDataValue_) { alarmLevelDataValue_ = value; IsModified = true; } } }

        /// <summary>
        /// CND.HysteresisDataSize
        /// </summary>
        public int HysteresisDataSize { get { return hysteresisDataSize_; } set { if (value != hysteresisDataSize_) { hysteresisDataSize_ = value; IsModified = true; } } }

        /// <summary>
        /// CND.HysteresisDataValue
        /// </summary>
        public double HysteresisDataValue { get { return hysteresisDataValue_; } set { if (value != hysteresisDataValue_) { hysteresisDataValue_ = value; IsModified = true; } } }

        /// <summary>
        /// CND.Timeout
        /// </summary>
        public int Timeout { get { return timeout_; } set { if (value != timeout_) { timeout_ = value; IsModified = true; } } }
        #endregion

        #region Operators

        /// <summary>
        /// Compare two objects for equality (same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(SysProcSection_CND a, SysProcSection_CND b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            // Strings are compared with ==, which is ordinal and case-sensitive, so "a" and "A"
            // count as different IDs. The hysteresis text takes part in equality even though it
            // has no property.
            return
                a.conditionID_ == b.conditionID_ &&
                a.oper_ == b.oper_ &&
                a.levelSPA_ == b.levelSPA_ &&
                a.alarmLevelDataSize_ == b.alarmLevelDataSize_ &&
                a.alarmLevelDataValue_ == b.alarmLevelDataValue_ &&
                a.hysteresisText_ == b.hysteresisText_ &&
                a.hysteresisDataSize_ == b.hysteresisDataSize_ &&
                a.hysteresisDataValue_ == b.hysteresisDataValue_ &&
                a.timeout_ == b.timeout_;
        }

        /// <summary>
        /// Compare two objects for inequality (not same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(SysProcSection_CND a, SysProcSection_CND b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Base class equals override
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(System.Object obj)
        {
            // if parameter cannot be cast to SysProcSection_CND return false:
            if (!(obj is SysProcSection_CND)) return false;

            // else return value based on values, not reference equality
            return this == (SysProcSection_CND)obj;
        }

        /// <summary>
        /// Base class GetHashCode override
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XOR of all nine field hashes. Fields with equal hashes cancel out; for example, an
            // alarm size and a hysteresis size that are both 2 contribute 0 together.
            return
                conditionID_.GetHashCode() ^ 
                oper_.GetHashCode() ^ 
                levelSPA_.GetHashCode() ^ 
                alarmLevelDataSize_.GetHashCode() ^ 
                alarmLevelDataValue_.GetHashCode() ^ 
                hysteresisText_.GetHashCode() ^ 
                hysteresisDataSize_.GetHashCode() ^ 
                hysteresisDataValue_.GetHashCode() ^ 
                timeout_.GetHashCode();
        }

        #endregion        
    }

}
