/*
 * Holds the !CNDE and !CONV sections of a system-process configuration text: a list of condition
 * definitions of several kinds, and three conversion values. SysProcSection_CNDE.Parse reads
 * entries one line at a time and picks the CondDef subclass from the quoted token after each
 * entry's first character. Each shown subclass's ToString writes the fields back in the order its
 * Parse branch reads them, ending in a newline. Property setters raise IsModified only when the
 * value changes, and the CNDE section reports a change when its own flag or its list's flag is
 * set. Clone, the list-taking constructor and the CondDefs setter copy definitions through
 * CondDef.Clone, so a copy holds its own definition objects.
 */
using System;
using Telnovex.Shared;
using ConfigManagementValidateLib;  
using ConfigManagementCommonCSLib;
using ConfigManagementSPALib;

namespace ConfigManagementLib
{
    /// <summary>
    /// Condition definition with an operator of "&lt;&gt;" or "&gt;&lt;", a sensor address, low,
    /// high and hysteresis pairs of data size and value, and a duration. Parse builds it when an
    /// entry's quoted token is one of those two operators.
    /// </summary>
    public class CondDef_Range : CondDef, IEquatable<CondDef_Range>   
    {
        private string rangeOper_;
        /// <summary>
        /// Each bound is a pair: an integer data size and a double value. ToString writes the size
        /// before the value.
        /// </summary>
        private int condLowDataSize_;
        private double condLowDataValue_;
        private int condHighDataSize_;
        private double condHighDataValue_;
        private int condHystDataSize_;
        private double condHystDataValue_;
        private int condDrtn_;


        /// <summary>
        /// Stores every field first and only then runs Validate.CheckRange, which limits the
        /// operator to "&lt;&gt;" or "&gt;&lt;" and the duration to 0 through 999999. Only the
        /// operator is checked again later, in the RangeOper setter; the CondDuration setter stores
        /// any value.
        /// </summary>
        public CondDef_Range(char cond, string rangeOper, SysProcAddress sensor, int condLowDataSize, double condLowDataValue, int condHighDataSize, double condHighDataValue, int condHystDataSize, double condHystDataValue, int condDrtn)
            : base(cond, sensor)
        {
            rangeOper_ = rangeOper;
            sensor_ = sensor;
            condLowDataSize_ = condLowDataSize;
            condLowDataValue_ = condLowDataValue;
            condHighDataSize_ = condHighDataSize;
            condHighDataValue_ = condHighDataValue;
            condHystDataSize_ = condHystDataSize;
            condHystDataValue_ = condHystDataValue;
            condDrtn_ = condDrtn;
            Validate.CheckRange<string>(rangeOper_, new string[] { "<>", "><" });
            Validate.CheckRange<int>(condDrtn_, 0, 999999);
        }
        /// <summary>
        /// Rebuilds the definition from its current field values, so the copy passes through the
        /// constructor's checks again.
        /// </summary>
        public override CondDef Clone()
        {
            return new CondDef_Range(N_, rangeOper_, sensor_, condLowDataSize_, condLowDataValue_, condHighDataSize_, condHighDataValue_, condHystDataSize_, condHystDataValue_, condDrtn_);
        }

        public string RangeOper
        {
            get { return rangeOper_; }
            set
            {
                // Validated before the change test; the value is then stored, and the flag raised,
                // only when it differs from the current operator.
                Validate.CheckRange(value, new string[] { "<>", "><" });
                if (value != rangeOper_)
                {
                    rangeOper_ = value;
                    IsModified = true;
                }
            }
        }
        public int CondLowDataSize
        {
            get { return condLowDataSize_; }
            set
            {
                // Like every setter here, the field and IsModified change only when the new value
                // differs, so assigning the current value leaves the flag alone.
                if (value != condLowDataSize_)
                {
                    condLowDataSize_ = value;
                    IsModified = true;
                }
            }
        }
        public double CondLowDataValue
        {
            get { return condLowDataValue_; }
            set
            {
                // A NaN never compares equal with !=, so assigning NaN to this or any other double
                // property always raises IsModified, even when NaN is already stored.
                if (value != condLowDataValue_)
                {
                    condLowDataValue_ = value;
                    IsModified = true;
                }
            }
        }
        public int CondHighDataSize
        {
            get { return condHighDataSize_; }
            set
            {
                if (value != condHighDataSize_)
                {
                    condHighDataSize_ = value;
                    IsModified = true;
                }
            }
        }
        public double CondHighDataValue
        {
            get { return condHighDataValue_; }
            set {
                if (value != condHighDataValue_)
                {
                    condHighDataValue_ = value;
                    IsModified = true;
                }
            }
        }
        public int CondHystDataSize
        {
            get { return condHystDataSize_; }
            set
            {
                if (value != condHystDataSize_)
                {
                    condHystDataSize_ = value;
                    IsModified = true;
                }
            }
        }
        public double CondHystDataValue
        {
            get { return condHystDataValue_; }
            set
            {
                if (value != condHystDataValue_)
                {
                    condHystDataValue_ = value;
                    IsModified = true;
                }
            }
        }
        public int CondDuration
        {
            get { return condDrtn_; }
            set
            {
                if (value != condDrtn_)
                {
                    condDrtn_ = value;
                    IsModified = true;
                }
            }
        }
        public override string ToString()
        {
            // Writes N_, the quoted operator, the sensor address, then the low, high and
            // hysteresis size/value pairs and the duration. This is the order Parse's range branch
            // reads, and the operator is itself the token that selects this class.
            return N_.ToString() + "," + ConfigFormat.FormatQStr(rangeOper_) + "," + ConfigFormat.FormatSysProcAddress(sensor_) + "," +
                condLowDataSize_.ToString() + "," + ConfigFormat.FormatDataValueSingle(condLowDataValue_) + "," + condHighDataSize_.ToString() + "," + ConfigFormat.FormatDataValueSingle(condHighDataValue_) + "," +
                condHystDataSize_.ToString() + "," + ConfigFormat.FormatDataValueSingle(condHystDataValue_) + "," + condDrtn_.ToString() + "\n";
        }

        /// <summary>
        /// Compares every stored field, including N_ and the sensor. double.Equals treats two NaN
        /// values as equal, unlike the == test used in the setters.
        /// </summary>
        public bool Equals(CondDef_Range other)
        {
            // This goes through the overloaded operator below, which tests references via object
            // casts; for a non-null other it returns false without calling back into Equals.
            if (other == null)
                return false;
            return N_.Equals(other.N_) && rangeOper_.Equals(other.rangeOper_) && sensor_.Equals(other.sensor_) && condLowDataSize_.Equals(other.condLowDataSize_) && condLowDataValue_.Equals(other.condLowDataValue_) && condHighDataSize_.Equals(other.condHighDataSize_) && condHighDataValue_.Equals(other.condHighDataValue_) && condHystDataSize_.Equals(other.condHystDataSize_) && condHystDataValue_.Equals(other.condHystDataValue_) && condDrtn_.Equals(other.condDrtn_); ;
        }
        public override bool Equals(object obj)
        {
            // as yields null for any other type, including the other CondDef subclasses, so a
            // range definition never equals a rate or error definition.
            CondDef_Range item = obj as CondDef_Range;
            if (item == null)
                return false;
            return Equals(item);
        }
        public static bool operator ==(CondDef_Range a, CondDef_Range b)
        {
            // Casting to object forces a reference test. That one test covers both the same
            // instance and both-null, and it avoids calling this operator recursively.
            if ((object)a == (object)b)
            {
                return true;
            }
            if ((object)a == null)
            {
                return false;
            }
            if ((object)b == null)
            {
                return false;
            }
            return a.Equals(b);
        }
        public static bool operator !=(CondDef_Range a, CondDef_Range b)
        {
            return !(a == b);
        }
        public override int GetHashCode()
        {
            // XORs the hash of N with the hashes of every stored field.
            return N.GetHashCode() ^ rangeOper_.GetHashCode() ^ sensor_.GetHashCode() ^ condLowDataSize_.GetHashCode() ^ condLowDataValue_.GetHashCode() ^ condHighDataSize_.GetHashCode() ^ condHighDataValue_.GetHashCode() ^ condHystDataSize_.GetHashCode() ^ condHystDataValue_.GetHashCode() ^ condDrtn_.GetHashCode();
        }
    }
    /// <summary>
    /// Condition definition with a single threshold operator, one data size/value pair, a
    /// hysteresis pair and a duration. Its text form is marked by a literal "R8" token in front of
    /// the operator.
    /// </summary>
    public class CondDef_Rate : CondDef, IEquatable<CondDef_Rate>
    {
        private string thresholdOper_;
        private int condDataSize_;
        private double condDataValue_;
        private int condHystDataSize_;
        private double condHystDataValue_;
        private int condDrtn_;


        /// <summary>
        /// Accepts "&gt;=", "&lt;=", "=", "&gt;" or "&lt;" for the operator and 0 through 999999
        /// for the duration. The checks run after all fields are stored.
        /// </summary>
        public CondDef_Rate(char cond, string thresholdOper, SysProcAddress sensor, int condDataSize, double condDataValue, int condHystDataSize, double condHystDataValue, int condDrtn)
            : base(cond, sensor)
        {
            thresholdOper_ = thresholdOper;
            condDataSize_ = condDataSize;
            condDataValue_ = condDataValue;
            condHystDataSize_ = condHystDataSize;
            condHystDataValue_ = condHystDataValue;
            condDrtn_ = condDrtn;
            Validate.CheckRange<string>(thresholdOper_, new string[] { ">=", "<=", "=", ">", "<" });
            Validate.CheckRange<int>(condDrtn_, 0, 999999);
        }

        public override CondDef Clone()
        {
            return new CondDef_Rate(N_, thresholdOper_, sensor_, condDataSize_, condDataValue_, condHystDataSize_, condHystDataValue_, condDrtn_);
        }

        public string ThresholdOper
        {
            get { return thresholdOper_; }
            set
            {
                // Uses the same five operators as the constructor. The duration setter below has
                // no matching check.
                Validate.CheckRange(value, new string[] { ">=", "<=", "=", ">", "<" });
                if (value != thresholdOper_)
                {
                    thresholdOper_ = value;
                    IsModified = true;
                }
            }
        }
        public int CondDataSize
        {
            get { return condDataSize_; }
            set
            {
                if (value != condDataSize_)
                {
                    condDataSize_ = value;
                    IsModified = true;
                }
            }
        }
        public double CondDataValue
        {
            get { return condDataValue_; }
            set
            {
                if (value != condDataValue_)
                {
                    condDataValue_ = value;
                    IsModified = true;
                }
            }
        }
        public int CondHystDataSize
        {
            get { return condHystDataSize_; }
            set
            {
                if (value != condHystDataSize_)
                {
                    condHystDataSize_ = value;
                    IsModified = true;
                }
            }
        }
        public double CondHystDataValue
        {
            get { return condHystDataValue_; }
            set
            {
                if (value != condHystDataValue_)
                {
                    condHystDataValue_ = value;
                    IsModified = true;
                }
            }
        }
        public int CondDuration
        {
            get { return condDrtn_; }
            set
            {
                if (value != condDrtn_)
                {
                    condDrtn_ = value;
                    IsModified = true;
                }
            }
        }
        public override string ToString()
        {
            // The fixed "R8" token comes right after N_, so Parse's R8 branch can read the real
            // operator as a second quoted string. The remaining fields follow: sensor, data
            // size/value, hysteresis size/value, duration.
            return N_.ToString() + ",\"R8\"," + ConfigFormat.FormatQStr(thresholdOper_) + "," + ConfigFormat.FormatSysProcAddress(sensor_) + "," +
                condDataSize_.ToString() + "," + ConfigFormat.FormatDataValueSingle(condDataValue_) + "," +
                condHystDataSize_.ToString() + "," + ConfigFormat.FormatDataValueSingle(condHystDataValue_) + "," + condDrtn_.ToString() + "\n";
        }

        public bool Equals(CondDef_Rate other)
        {
            if (other == null)
                return false;
            // Compares every stored field; a Rate is never equal to a Range even with matching
            // values, because Equals(object) filters by type.
            return N_.Equals(other.N_) && thresholdOper_.Equals(other.thresholdOper_) && sensor_.Equals(other.sensor_) && condDataSize_.Equals(other.condDataSize_) && condDataValue_.Equals(other.condDataValue_) && condHystDataSize_.Equals(other.condHystDataSize_) && condHystDataValue_.Equals(other.condHystDataValue_) && condDrtn_.Equals(other.condDrtn_); ;
        }
        public override bool Equals(object obj)
        {
            CondDef_Rate item = obj as CondDef_Rate;
            if (item == null)
                return false;
            return Equals(item);
        }
        public static bool operator ==(CondDef_Rate a, CondDef_Rate b)
        {
            // Reference test through object casts handles the same instance and both-null without
            // recursing into this operator.
            if ((object)a == (object)b)
            {
                return true;
            }
            if ((object)a == null)
            {
                return false;
            }
            if ((object)b == null)
            {
                return false;
            }
            return a.Equals(b);
        }
        public static bool operator !=(CondDef_Rate a, CondDef_Rate b)
        {
            return !(a == b);
        }
        public override int GetHashCode()
        {
            return N.GetHashCode() ^ thresholdOper_.GetHashCode() ^ sensor_.GetHashCode() ^ condDataSize_.GetHashCode() ^ condDataValue_.GetHashCode() ^ condHystDataSize_.GetHashCode() ^ condHystDataValue_.GetHashCode() ^ condDrtn_.GetHashCode();
        }
    }
    /// <summary>
    /// Condition definition carrying only a sensor address and a duration, written with the "ER"
    /// token.
    /// </summary>
    public class CondDef_Error : CondDef, IEquatable<CondDef_Error>
    {
        private int condDrtn_;

        /// <summary>
        /// The duration is limited to 0 through 999999 here; the CondDuration setter does not
        /// repeat the check.
        /// </summary>
        public CondDef_Error(char cond, SysProcAddress sensor, int condDrtn)
            : base(cond, sensor)
        {
            condDrtn_ = condDrtn;
            Validate.CheckRange<int>(condDrtn_, 0, 999999);
        }
        public override CondDef Clone()
        {
            return new CondDef_Error(N_, sensor_, condDrtn_);
        }

        public int CondDuration
        {
            get { return condDrtn_; }
            set
            {
                if (value != condDrtn_)
                {
                    condDrtn_ = value;
                    IsModified = true;
                }
            }
        }
        public override string ToString()
        {
            // Produces N_, "ER", the address and the duration, which is the order Parse's ER
            // branch reads back.
            return N_.ToString() + ",\"ER\"," + ConfigFormat.FormatSysProcAddress(sensor_) + "," + condDrtn_.ToString() + "\n";
        }

        public bool Equals(CondDef_Error other)
        {
            if (other == null)
                return false;
            return N_.Equals(other.N_) && sensor_.Equals(other.sensor_) && condDrtn_.Equals(other.condDrtn_); ;
        }
        public override bool Equals(object obj)
        {
            CondDef_Error item = obj as CondDef_Error;
            if (item == null)
                return false;
            return Equals(item);
        }
        public static bool operator ==(CondDef_Error a, CondDef_Error b)
        {
            if ((object)a == (object)b)
            {
                return true;
            }
            if ((object)a == null)
            {
                return false;
            }
            if ((object)b == null)
            {
                return false;
            }
            return a.Equals(b);
        }
        public static bool operator !=(CondDef_Error a, CondDef_Error b)
        {
            return !(a == b);
        }
        public override int GetHashCode()
        {
            return N.GetHashCode() ^ sensor_.GetHashCode() ^ condDrtn_.GetHashCode();
        }
    }
    /// <summary>
    /// Schedule condition with no sensor: a schedule type from TN, TS, TW, TD or TM, start and stop
    /// DateTime values, and an integer duration. The type code is itself the token that selects
    /// this class in Parse.
    /// </summary>
    public class CondDef_TTable : CondDef, IEquatable<CondDef_TTable>
    {
        private string schType_;
        private DateTime start_;
        private DateTime stop_;
        private int duration_;

        /// <summary>
        /// Passes a default-constructed SysProcAddress to the base because these entries carry no
        /// sensor. Only the schedule type is validated, so start, stop and duration may hold any
        /// values, including a stop earlier than the start.
        /// </summary>
        public CondDef_TTable(char cond, string schType, DateTime start, DateTime stop, int duration)
            : base(cond, new SysProcAddress())
        {
            schType_ = schType;
            start_ = start;
            stop_ = stop;
            duration_ = duration;
            Validate.CheckRange<string>(schType, new string[] { "TN", "TS", "TW", "TD", "TM" });
        }
        public override CondDef Clone()
        {
            return new CondDef_TTable(N_, schType_, start_, stop_, duration_);
        }

        public string SchType
        {
            get { return schType_; }
            set
            {
                // Same five codes as the constructor; rejected before any field changes.
                Validate.CheckRange(value, new string[] { "TN", "TS", "TW", "TD", "TM" });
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

        public int Duration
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
        public override string ToString()
        {
            // The int duration is widened implicitly to double for FormatDataValueSingle, the
            // formatter the other kinds use for their data values.
            return N_.ToString() + "," + ConfigFormat.FormatQStr(schType_) + "," + ConfigFormat.FormatDateTime(start_) + "," + ConfigFormat.FormatDateTime(stop_) + "," + ConfigFormat.FormatDataValueSingle(duration_) + "\n";
        }

        public bool Equals(CondDef_TTable other)
        {
            if (other == null)
                return false;
            // DateTime.Equals compares ticks only, so two values that differ only in Kind still
            // count as equal here.
            return N_.Equals(other.N_) && schType_.Equals(other.schType_) && start_.Equals(other.start_) && stop_.Equals(other.stop_) && duration_.Equals(other.duration_);
        }
        public override bool Equals(object obj)
        {
            CondDef_TTable item = obj as CondDef_TTable;
            if (item == null)
                return false;
            return Equals(item);
        }
        public static bool operator ==(CondDef_TTable a, CondDef_TTable b)
        {
            if ((object)a == (object)b)
            {
                return true;
            }
            if ((object)a == null)
            {
                return false;
            }
            if ((object)b == null)
            {
                return false;
            }
            return a.Equals(b);
        }
        public static bool operator !=(CondDef_TTable a, CondDef_TTable b)
        {
            return !(a == b);
        }
        public override int GetHashCode()
        {
            // XORs the hash of N with the schedule type, start, stop and duration hashes. This
            // class stores no sensor of its own, so no sensor term appears.
            return N.GetHashCode() ^ schType_.GetHashCode() ^ start_.GetHashCode() ^ stop_.GetHashCode() ^ duration_.GetHashCode();
        }
    }
    /// <summary>
    /// Condition definition with a threshold operator, sensor, data size/value, a units code, rain
    /// window, dry duration and a duration units code, written with the "RE" token.
    /// </summary>
    public class CondDef_RainEvent : CondDef, IEquatable<CondDef_RainEvent>
    {
        private string thresholdOper_;
        private int condDataSize_;
        private double condDataValue_;
        private int condUnits_;
        private double rainWindow_;
        private double dryDuration_;
        private int durationUnits_;

        /// <summary>
        /// Nothing is validated here, so any operator string from Parse is stored as given; only
        /// the ThresholdOper setter checks it against the five comparison operators.
        /// </summary>
        public CondDef_RainEvent(char cond, string thresholdOper, SysProcAddress sensor, int condDataSize, double condDataValue, int condUnits, double rainWindow, double dryDuration, int durationUnits)
            : base(cond, sensor)
        {
            thresholdOper_ = thresholdOper;
            condDataSize_ = condDataSize;
            condDataValue_ = condDataValue;
            condUnits_ = condUnits;
            rainWindow_ = rainWindow;
            dryDuration_ = dryDuration;
            durationUnits_ = durationUnits;
        }
        public override CondDef Clone()
        {
            return new CondDef_RainEvent(N_, thresholdOper_, sensor_, condDataSize_, condDataValue_, condUnits_, rainWindow_, dryDuration_, durationUnits_);
        }

        public string ThresholdOper
        {
            get { return thresholdOper_; }
            set
            {
                Validate.CheckRange(value, new string[] { ">=", "<=", "=", ">", "<" });
                if (value != thresholdOper_)
                {
                    thresholdOper_ = value;
                    IsModified = true;
                }
            }
        }
        public int CondDataSize
        {
            get { return condDataSize_; }
            set
            {
                if (value != condDataSize_)
                {
                    condDataSize_ = value;
                    IsModified = true;
                }
            }
        }
        public double CondDataValue
        {
            get { return condDataValue_; }
            set
            {
                if (value != condDataValue_)
                {
                    condDataValue_ = value;
                    IsModified = true;
                }
            }
        }
        public int CondUnits
        {
            get { return condUnits_; }
            set
            {
                if (value != condUnits_)
                {
                    condUnits_ = value;
                    IsModified = true;
                }
            }
        }
        public double RainWindow
        {
            get { return rainWindow_; }
            set
            {
                if (value != rainWindow_)
                {
                    rainWindow_ = value;
                    IsModified = true;
                }
            }
        }
        public double DryDuration
        {
            get { return dryDuration_; }
            set
            {
                if (value != dryDuration_)
                {
                    dryDuration_ = value;
                    IsModified = true;
                }
            }
        }
        public int DurationUnits
        {
            get { return durationUnits_; }
            set
            {
                if (value != durationUnits_)
                {
                    durationUnits_ = value;
                    IsModified = true;
                }
            }
        }
        public override string ToString()
        {
            // Order: N_, "RE", quoted operator, address, data size, data value, units code, rain
            // window, dry duration, duration units. Parse's RE branch reads the fields in this
            // same order.
            return N_.ToString() + ",\"RE\"," + ConfigFormat.FormatQStr(thresholdOper_) + "," + ConfigFormat.FormatSysProcAddress(sensor_) + "," +
                condDataSize_.ToString() + "," + ConfigFormat.FormatDataValueSingle(condDataValue_) +  "," + condUnits_.ToString()  + "," + 
                ConfigFormat.FormatDataValueSingle(rainWindow_) + "," + ConfigFormat.FormatDataValueSingle(dryDuration_) + "," + durationUnits_.ToString() + "\n";
        }

        public bool Equals(CondDef_RainEvent other)
        {
            if (other == null)
                return false;
            // Compares all nine stored values including N_ and the sensor; double fields use
            // double.Equals.
            return N_.Equals(other.N_) && thresholdOper_.Equals(other.thresholdOper_) && sensor_.Equals(other.sensor_) && condDataSize_.Equals(other.condDataSize_) && 
                condDataValue_.Equals(other.condDataValue_) && condUnits_.Equals(other.condUnits_) && rainWindow_.Equals(other.rainWindow_) && 
                dryDuration_.Equals(other.dryDuration_) && durationUnits_.Equals(other.durationUnits_);
        }
        public override bool Equals(object obj)
        {
            CondDef_RainEvent item = obj as CondDef_RainEvent;
            if (item == null)
                return false;
            return Equals(item);
        }
        public static bool operator ==(CondDef_RainEvent a, CondDef_RainEvent b)
        {
            // Object casts give a plain reference test, covering the same instance and both-null
            // at once.
            if ((object)a == (object)b)
            {
                return true;
            }
            if ((object)a == null)
            {
                return false;
            }
            if ((object)b == null)
            {
                return false;
            }
            return a.Equals(b);
        }
        public static bool operator !=(CondDef_RainEvent a, CondDef_RainEvent b)
        {
            return !(a == b);
        }
        public override int GetHashCode()
        {
            return N.GetHashCode() ^ thresholdOper_.GetHashCode() ^ sensor_.GetHashCode() ^ condDataSize_.GetHashCode() ^ condDataValue_.GetHashCode() ^ condUnits_.GetHashCode() ^ rainWindow_.GetHashCode() ^ dryDuration_.GetHashCode() ^ durationUnits_.GetHashCode();
        }
    }

    /// <summary>
    /// Section holding the condition definitions, at most eight by the checks in the list
    /// constructor and Parse. The definitions are kept in a ModifiedList whose own flag feeds the
    /// section's IsModified.
    /// </summary>
    public class SysProcSection_CNDE : SysProcSectionBase
    {
        /// <summary>
        /// Filled with clones by the list constructor, Clone and the CondDefs setter, and with new
        /// objects by Parse.
        /// </summary>
        private ModifiedList<CondDef> condDefs_ = new ModifiedList<CondDef>();

        /// <summary>
        /// Clear replaces the list the field initializer already created, leaving an empty section.
        /// </summary>
        public SysProcSection_CNDE()
        {
            Clear();
        }
        /// <summary>
        /// Adds a clone of each definition, then clears the list flag so the adds don't read as
        /// edits. The count check runs after the copy, and only 0 through 8 entries pass.
        /// </summary>
        public SysProcSection_CNDE(ModifiedList<CondDef> condDefs)
        {
            foreach (var cond in condDefs)
                condDefs_.Add(cond.Clone());
            condDefs_.IsModified = false;
            Validate.CheckRange<int>(condDefs_.Count, 0, 8);
        }

        /// <summary>
        /// The leading '!' is also the character Parse's loop treats as the start of the next
        /// section.
        /// </summary>
        public override string SectionName { get { return "!CNDE"; } }

        /// <summary>
        /// Replaces the list, then reads the header and its newline, then one entry per line until
        /// the end of the text or a line starting with '!'. Each entry is a single character, a
        /// comma and a quoted token, and that token decides which fields follow and which CondDef
        /// type is built. The list flag is cleared at the end, so freshly parsed content reads as
        /// unmodified.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            condDefs_ = new ModifiedList<CondDef>();
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            int condCount = 0;
            while (true)
            {
                // Testing offset == file.Length first keeps the index inside the string. A '!'
                // belongs to the next section's header and is left unread for the caller.
                if (offset == file.Length || file[offset] == '!')
                    break;
                // Counted before the entry is parsed, so the count includes the entry being read.
                ++condCount;
                // Takes the next character as-is, with no check on its value, and advances past
                // it.
                char N = file[offset++];
                ParseComma(file, ref offset);
                CondDef condDef = null;
                string condThreshOp = ParseQStr(file, ref offset);
                ParseComma(file, ref offset);
                // Single-comparison operators build a CondDef_Threshold. Its layout stops at the
                // hysteresis size, with no hysteresis value or duration: sensor, low size/value,
                // high size/value, hysteresis size.
                if (condThreshOp == ">=" || condThreshOp == "<=" || condThreshOp == "=" || condThreshOp == ">" || condThreshOp == "<")
                {
                    SysProcAddress sensor = ParseSysProcAddress(file, ref offset);
                    ParseComma(file, ref offset);
                    int condLowDataSize = ParseInt(file, ref offset);
                    ParseComma(file, ref offset);
                    double condLowDataValue = ParseDataValue(file, ref offset);
                    ParseComma(file, ref offset);
                    int condHighDataSize = ParseInt(file, ref offset);
                    ParseComma(file, ref offset);
                    double condHighDataValue = ParseDataValue(file, ref offset);
                    ParseComma(file, ref offset);
                    int condHystDataSize = ParseInt(file, ref offset);
                    ParseNL(file, ref offset);
                    condDef = new CondDef_Threshold(N, condThreshOp, sensor, condLowDataSize, condLowDataValue, condHighDataSize, condHighDataValue, condHystDataSize);
                }
                else if (condThreshOp == "<>" || condThreshOp == "><")
                {
                    // The range layout extends the threshold one with a hysteresis value and a
                    // duration. For example, values 2, 10, 2, 40, 2, 1, 30 after the address give
                    // low 10, high 40, hysteresis 1 and duration 30, each value with data size 2.
                    SysProcAddress sensor = ParseSysProcAddress(file, ref offset);
                    ParseComma(file, ref offset);
                    int condLowDataSize = ParseInt(file, ref offset);
                    ParseComma(file, ref offset);
                    double condLowDataValue = ParseDataValue(file, ref offset);
                    ParseComma(file, ref offset);
                    int condHighDataSize = ParseInt(file, ref offset);
                    ParseComma(file, ref offset);
                    double condHighDataValue = ParseDataValue(file, ref offset);
                    ParseComma(file, ref offset);
                    int condHystDataSize = ParseInt(file, ref offset);
                    ParseComma(file, ref offset);
                    double condHystDataValue = ParseDataValue(file, ref offset);
                    ParseComma(file, ref offset);
                    int condDrtn = ParseInt(file, ref offset);
                    ParseNL(file, ref offset);
                    condDef = new CondDef_Range(N, condThreshOp, sensor, condLowDataSize, condLowDataValue, condHighDataSize, condHighDataValue, condHystDataSize, condHystDataValue, condDrtn);
                }
				else if (condThreshOp == "R8")
				{
                    // R8 entries carry the real operator as a second quoted string. It overwrites
                    // the token and is what CondDef_Rate's constructor validates.
                    condThreshOp = ParseQStr(file, ref offset);
                    ParseComma(file, ref offset);
                    SysProcAddress sensor = ParseSysProcAddress(file, ref offset);
                    ParseComma(file, ref offset);
                    int condDataSize = ParseInt(file, ref offset);
                    ParseComma(file, ref offset);
                    double condDataValue = ParseDataValue(file, ref offset);
                    ParseComma(file, ref offset);
                    int condHystDataSize = ParseInt(file, ref offset);
                    ParseComma(file, ref offset);
                    double condHystDataValue = ParseDataValue(file, ref offset);
                    ParseComma(file, ref offset);
                    int condDrtn = ParseInt(file, ref offset);
                    ParseNL(file, ref offset);
                    condDef = new CondDef_Rate(N, condThreshOp, sensor, condDataSize, condDataValue, condHystDataSize, condHystDataValue, condDrtn);
                }
                else if (condThreshOp == "ER")
                {
                    // Error entries hold just the sensor address and an integer duration.
                    SysProcAddress sensor = ParseSysProcAddress(file, ref offset);
                    ParseComma(file, ref offset);
                    int condDrtn = ParseInt(file, ref offset);
                    ParseNL(file, ref offset);
                    condDef = new CondDef_Error(N, sensor, condDrtn);
                }
                else if (condThreshOp == "TN" || condThreshOp == "TS" || condThreshOp == "TW" || condThreshOp == "TD" || condThreshOp == "TM")
                {
                    // Schedule entries have no sensor: the token becomes the schedule type,
                    // followed by start, stop and an integer duration.
                    DateTime start = ParseDateTime(file, ref offset);
                    ParseComma(file, ref offset);
                    DateTime stop = ParseDateTime(file, ref offset);
                    ParseComma(file, ref offset);
                    int duration = ParseInt(file, ref offset);
                    ParseNL(file, ref offset);
                    condDef = new CondDef_TTable(N, condThreshOp, start, stop, duration);
                }
                else if (condThreshOp == "RE")
                {
                    // The operator goes into its own variable and reaches CondDef_RainEvent's
                    // constructor without a check.
                    string thresholdOpt = ParseQStr(file, ref offset);
                    ParseComma(file, ref offset);
                    SysProcAddress sensor = ParseSysProcAddress(file, ref offset);
                    ParseComma(file, ref offset);
                    int condDataSize = ParseInt(file, ref offset);
                    ParseComma(file, ref offset);
                    double condDataValue = ParseDataValue(file, ref offset);
                    ParseComma(file, ref offset);
                    int condUnits = ParseInt(file, ref offset);
                    ParseComma(file, ref offset);
                    double rainWindow = ParseDataValue(file, ref offset);
                    ParseComma(file, ref offset);
                    double dryDuration = ParseDataValue(file, ref offset);
                    ParseComma(file, ref offset);
                    int durationUnits = ParseInt(file, ref offset);
                    ParseNL(file, ref offset);
                    condDef = new CondDef_RainEvent(N, thresholdOpt, sensor, condDataSize, condDataValue, condUnits, rainWindow, dryDuration, durationUnits);
                }
                else
                {
                    // Thrown for any other token. Entries parsed before it remain in the newly
                    // created condDefs_, and its flag is not reset.
                    throw new ArgumentOutOfRangeException(condThreshOp + " is not a valid condition specifier");
                }
                // Every branch that does not throw has assigned condDef, so no null is added here.
                condDefs_.Add(condDef);
                // Stops after a ninth entry without reading further lines. The check below then
                // sees 9, which is outside 0 through 8.
                if (condCount == 9)
                    break;
            }
            Validate.CheckRange<int>(condCount, 0, 8);
            // Cleared after all adds, so a freshly parsed section reports no list changes.
            condDefs_.IsModified = false;
        }

        public override SysProcSectionBase Clone()
        {
            // Goes through the list constructor, which clones each definition and starts the
            // copy's list flag cleared.
            return new SysProcSection_CNDE(condDefs_);
        }

        public override bool IsModified
        {
            // Reports a change when either flag is set. The setter writes both flags, so assigning
            // false also clears the list's flag.
            get { return isModified_ || condDefs_.IsModified; }
            set
            {
                isModified_ = value;
                condDefs_.IsModified = value;
            }
        }
        public sealed override void Clear()
        {
            // Replaces the list rather than emptying it, so a list handed out earlier by CondDefs
            // keeps its items.
            condDefs_ = new ModifiedList<CondDef>();
        }

        public ModifiedList<CondDef> CondDefs
        {
            get { return condDefs_; }
            // Stores clones of the incoming definitions in a new list, so later edits to value or
            // its items don't reach this section. The section is then marked modified through
            // IsModified, which sets both flags.
            set
            {
                if (value != condDefs_)
                {
                    condDefs_ = new ModifiedList<CondDef>();
                    foreach (var cond in value)
                        condDefs_.Add(cond.Clone());
                    IsModified = true;
                }
            }
        }
        public override string ToString()
        {
            string s = SectionName + "\n";
            // cond?. yields null for a null entry, and appending null adds nothing, so such an
            // entry is left out of the text.
            foreach (var cond in condDefs_)
                s += cond?.ToString();
            return s;
        }
        public static bool operator ==(SysProcSection_CNDE a, SysProcSection_CNDE b)
        {
            // Both null counts as equal; exactly one null does not.
            if ((object)a == null && (object)b == null)
            {
                return true;
            }
            if ((object)a == null || (object)b == null)
            {
                return false;
            }
            // Compares only the two definition lists, through UnorderedEqual from the base class.
            // Modified flags play no part.
            return UnorderedEqual<CondDef>(a.condDefs_, b.condDefs_);
        }
        public static bool operator !=(SysProcSection_CNDE a, SysProcSection_CNDE b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            // is rejects null and other section types before the cast.
            if (!(obj is SysProcSection_CNDE)) return false;
            return this == (SysProcSection_CNDE)obj;
        }

        public override int GetHashCode()
        {
            return condDefs_.GetHashCode();
        }
    }
    /// <summary>
    /// Section of three doubles, stored and written as one comma-separated line under the !CONV
    /// header.
    /// </summary>
    public class SysProcSection_CONV : SysProcSectionBase
    {
        private double convPolyScalar_;
        private double convLinearScalar_;
        private double convConstOffset_;


        public SysProcSection_CONV()
        {
            Clear();
        }
        /// <summary>
        /// Stores the three values without validation.
        /// </summary>
        public SysProcSection_CONV(double convPolyScalar, double convLinearScalar, double convConstOffset)
        {
            convPolyScalar_ = convPolyScalar;
            convLinearScalar_ = convLinearScalar;
            convConstOffset_ = convConstOffset;
        }

        public override string SectionName { get { return "!CONV"; } }

        /// <summary>
        /// Reads the header and its newline, then exactly three comma-separated data values and a
        /// closing newline. Unlike the CNDE Parse, it does not touch any modified flag.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            convPolyScalar_ = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            convLinearScalar_ = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            convConstOffset_ = ParseDataValue(file, ref offset);
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_CONV(convPolyScalar_, convLinearScalar_, convConstOffset_);
        }

        /// <summary>
        /// Zeroes all three values. It is called from the default constructor, and sealed so that
        /// call cannot reach an override in a derived class.
        /// </summary>
        public sealed override void Clear()
        {
            convPolyScalar_ = 0.0;
            convLinearScalar_ = 0.0;
            convConstOffset_ = 0.0;
        }

        public double ConvPolyScalar
        {
            get { return convPolyScalar_; }
            set
            {
                if (value != convPolyScalar_)
                {
                    convPolyScalar_ = value;
                    IsModified = true;
                }
            }
        }
        public double ConvLinearScalar
        {
            get { return convLinearScalar_; }
            set
            {
                if (value != convLinearScalar_)
                {
                    convLinearScalar_ = value;
                    IsModified = true;
                }
            }
        }
        public double ConvConstOffset
        {
            get { return convConstOffset_; }
            set
            {
                if (value != convConstOffset_)
                {
                    convConstOffset_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            // Formats each value through NumericFormat with the "%.5f" pattern, while Parse reads
            // them back with ParseDataValue.
            return SectionName + "\n" + NumericFormat.ConvertDoubleToString(convPolyScalar_, "%.5f") + "," + NumericFormat.ConvertDoubleToString(convLinearScalar_, "%.5f") + "," + NumericFormat.ConvertDoubleToString(convConstOffset_, "%.5f") + "\n";
        }
        public static bool operator ==(SysProcSection_CONV a, SysProcSection_CONV b)
        {
            if ((object)a == null && (object)b == null)
            {
                return true;
            }
            if ((object)a == null || (object)b == null)
            {
                return false;
            }
            // Uses == on doubles, so a NaN in any of the three values makes two sections unequal,
            // even a section compared with itself.
            return a.convPolyScalar_ == b.convPolyScalar_ && a.convLinearScalar_ == b.convLinearScalar_ && a.convConstOffset_ == b.convConstOffset_;
        }
        public static bool operator !=(SysProcSection_CONV a, SysProcSection_CONV b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_CONV)) return false;
            return this == (SysProcSection_CONV)obj;
        }

        public override int GetHashCode()
        {
            // XORs the hashes of the three values that == compares.
            return convPolyScalar_.GetHashCode() ^ convLinearScalar_.GetHashCode() ^ convConstOffset_.GetHashCode();
        }
    }
}
