using System;
using ConfigManagementSPALib;
using LorsaNor;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// Threshold Condition
    /// </summary>
    public class CondDef_Threshold : CondDef, IEquatable<CondDef_Threshold>
    {
        /// <summary>
        /// Condition Operator
        /// </summary>
        private string thresholdOper_;

        /// <summary>
        /// Condition Value Decimals
        /// </summary>
        private int condDataSize_;

        /// <summary>
        /// Condition Value
        /// </summary>
        private double condDataValue_;

        /// <summary>
        /// Condition Hysteresis Value Decimals
        /// </summary>
        private int condHystDataSize_;

        /// <summary>
        /// Condition Hysteresis Value
        /// </summary>
        private double condHystDataValue_;

        /// <summary>
        /// Condition Duration
        /// </summary>
        private int condDrtn_;

        #region ConditionDef

        /// <summary>
        /// Always create a copy!
        /// </summary>
        public override CondDef Clone()
        {
            // The copy passes through the validating constructors, so its N, operator and duration
            // are checked again. isModified_ is not carried over, so the copy starts unmodified.
            return new CondDef_Threshold(N_, thresholdOper_, sensor_, condDataSize_, condDataValue_, condHystDataSize_, condHystDataValue_, condDrtn_);
        }

        #endregion


        #region Construction

        /// <summary>
        /// Construction with component values
        /// </summary>
        public CondDef_Threshold(char cond, string thresholdOper, SysProcAddress sensor, int condDataSize, double condDataValue, int condHystDataSize, double condHystDataValue, int condDrtn) : base(cond, sensor)
        {
            // By this point the base constructor has already set N and sensor and checked N.
            thresholdOper_ = thresholdOper;
            condDataSize_ = condDataSize;
            condDataValue_ = condDataValue;
            condHystDataSize_ = condHystDataSize;
            condHystDataValue_ = condHystDataValue;
            condDrtn_ = condDrtn;

            // validate parameters
            Validate.CheckRange(thresholdOper_, new string[] { ">=", "<=", "=", ">", "<" } );
            // The duration is checked against the range 0 to 999999.
            Validate.CheckRange(condDrtn_, 0, 999999);
        }

        #endregion


        #region Data Members

        /// <summary>
        /// Condition Operator
        /// </summary>
        public string ThresholdOper
        {
            get { return thresholdOper_; }
            set {
                // The new value is checked against the same five operators as the constructor
                // before it is compared. The modified flag is set only when the operator actually
                // changes.
                Validate.CheckRange(value, new string[] { ">=", "<=", "=", ">", "<" });
                if (value != thresholdOper_) { thresholdOper_ = value; IsModified = true; }
            }
        }
            

        /// <summary>
        /// Condition Value Decimals
        /// </summary>
        public int CondDataSize { get { return condDataSize_; } set { if (value != condDataSize_) { condDataSize_ = value; IsModified = true; } } }

        /// <summary>
        /// Condition Value 
        /// </summary>
        public double CondDataValue { get { return condDataValue_; } set { if (value != condDataValue_) { condDataValue_ = value; IsModified = true; } } }

        /// <summary>
        /// Condition Hysteresis Value Decimals
        /// </summary>
        public int CondHystDataSize { get { return condHystDataSize_; } set { if (value != condHystDataSize_) { condHystDataSize_ = value; IsModified = true; } } }

        /// <summary>
        /// Condition Hysteresis Value 
        /// </summary>
        public double CondHystDataValue { get { return condHystDataValue_; } set { if (value != condHystDataValue_) { condHystDataValue_ = value; IsModified = true; } } }

        /// <summary>
        /// Condition Duration 
        /// </summary>
        public int CondDuration { get { return condDrtn_; } set { if (value != condDrtn_) { condDrtn_ = value; IsModified = true; } } }
        
        #endregion


        #region ToString

        /// <summary>
        /// Convert internal data to text for eventual output to file.
        /// </summary>
        public override string ToString()
        {
            // Produces one line ending in "\n", with no section header. N is written as a bare
            // character, followed by the operator through FormatQStr, the sensor, value size,
            // value, hysteresis size, hysteresis value and duration.
            return N_.ToString() + "," + ConfigFormat.FormatQStr(thresholdOper_) + "," + ConfigFormat.FormatSysProcAddress(sensor_) + "," +
                   condDataSize_.ToString() + "," + ConfigFormat.FormatDataValueSingle(condDataValue_) + "," +
                   condHystDataSize_.ToString() + "," + ConfigFormat.FormatDataValueSingle(condHystDataValue_) + "," +
                   condDrtn_.ToString() + "\n";
        }

        #endregion


        #region Operators

        /// <summary>
        /// IEquatable
        /// </summary>
        public bool Equals(CondDef_Threshold other)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(other, null)) return false;

            // Compare components
            return 
                N_.Equals(other.N_) &&
                thresholdOper_.Equals(other.thresholdOper_) &&
                sensor_.Equals(other.sensor_) &&
                condDataSize_.Equals(other.condDataSize_) &&
                condDataValue_.Equals(other.condDataValue_) &&
                condHystDataSize_.Equals(other.condHystDataSize_) &&
                condHystDataValue_.Equals(other.condHystDataValue_) &&
                condDrtn_.Equals(other.condDrtn_);
        }


        /// <summary>
        /// Compare two objects for equality (same data values)
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(System.Object obj)
        {
            // Only another CondDef_Threshold can compare equal through this override. A null or
            // any other type yields false.
            CondDef_Threshold t = obj as CondDef_Threshold;
            return (t != null) ? this.Equals(t) : false;
        }

        /// <summary>
        /// Compare two objects for equality (same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(CondDef_Threshold a, CondDef_Threshold b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b)) return true;
            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null)) return false;
            // Return true if the fields match:
            return a.Equals(b);
        }

        /// <summary>
        /// Compare two objects for inequality (not same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(CondDef_Threshold a, CondDef_Threshold b)
        {
            // Defined as the negation of == so the two operators always agree.
            return !(a == b);
        }

        /// <summary>
        /// Base class GetHashCode override
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XOR over all eight fields; this.N returns the same N_ used by Equals. Equal value
            // and hysteresis sizes cancel out; for example, both being 2 contributes 0.
            return
                this.N.GetHashCode() ^
                thresholdOper_.GetHashCode() ^
                sensor_.GetHashCode() ^
                condDataSize_.GetHashCode() ^
                condDataValue_.GetHashCode() ^
                condHystDataSize_.GetHashCode() ^
                condHystDataValue_.GetHashCode() ^
                condDrtn_.GetHashCode();
        }


        #endregion

    }
}
