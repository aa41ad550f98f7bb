/*
 * A mutable triple of node time, user time and reference with its own modified flag, used as one
 * entry of the "!TCD" section. Each value setter raises the flag only when its value changes. The
 * IsModified setter writes the flag directly, which the section uses to set or reset all entries
 * at once. Equality and the hash use only the three numbers, never the flag, so an edited entry
 * still equals an unedited one with the same numbers.
 */
namespace ConfigManagementLib
{
    public class TimeCalibrationData : System.IEquatable<TimeCalibrationData>   
    {
		private int nodeTime_;
		private int userTime_;
		private int reference_;
        private bool isModified_;

        public TimeCalibrationData()
        {
            Clear();
        }

        public TimeCalibrationData(int nodeTime, int userTime, int reference)
        {
			nodeTime_ = nodeTime;
			userTime_ = userTime;
			reference_ = reference;
            isModified_ = false;
        }

        /// <summary>
        /// Also copies the modified flag, so a copy keeps the source entry's state.
        /// </summary>
        public TimeCalibrationData(TimeCalibrationData t)
        {
			nodeTime_ = t.nodeTime_;
			userTime_ = t.userTime_;
			reference_ = t.reference_;
            isModified_ = t.isModified_;
        }
		
        public void Clear()
        {
			nodeTime_ = 0;
			userTime_ = 0;
			reference_ = 0;
            isModified_ = false;
        }

        public bool IsModified
		{
            get { return isModified_; }
            set { isModified_ = value; }
        }

		public int NodeTime
		{
			get { return nodeTime_; }
			set
			{
				if(nodeTime_ != value)
				{
					nodeTime_ = value;
                    IsModified = true;
				}
			}
		}

        public int UserTime
		{
			get { return userTime_; }
			set
			{
				if(userTime_ != value)
				{
					userTime_ = value;
                    IsModified = true;
				}
			}
		}

        public int Reference
		{
			get { return reference_; }
			set
			{
				if(reference_ != value)
				{
					reference_ = value;
                    IsModified = true;
				}
			}
		}
		
        /// <summary>
        /// Evaluates equality between this and another
        /// </summary>
        /// <param name="other">second value</param>
        /// <returns>True if equal</returns>
        public bool Equals(TimeCalibrationData other)
        {
            // The cast selects this class's == operator, whose reference checks return false for a
            // null other before Equals is reached again.
            if (other == (TimeCalibrationData)null) return false;
            return (nodeTime_.Equals(other.nodeTime_) &&
                userTime_.Equals(other.userTime_) &&
                reference_.Equals(other.reference_));
        }
        public override bool Equals(object obj)
        {
            TimeCalibrationData o = obj as TimeCalibrationData;
			return o != (TimeCalibrationData)null && Equals(o);
		}
        /// <summary>
        /// Identical references, including two nulls, are equal at once, and a single null gives
        /// false. Otherwise the field comparison in Equals decides.
        /// </summary>
        public static bool operator ==(TimeCalibrationData a, TimeCalibrationData b)
        {
            if (ReferenceEquals(a, b))
                return true;
            if (ReferenceEquals(a, null))
                return false;
            if (ReferenceEquals(b, null))
                return false;
            return (a.Equals(b));
        }
        public static bool operator !=(TimeCalibrationData a, TimeCalibrationData b)
        {
            return !(a==b);
        }
        /// <summary>
        /// XOR of the three values, matching what Equals compares. For example, (1,2,3) gives 1^2^3
        /// = 0, the same as (0,0,0); such collisions are allowed because Equals still tells the
        /// entries apart.
        /// </summary>
        public override int GetHashCode()
        {
            return (nodeTime_.GetHashCode() ^ userTime_.GetHashCode() ^ reference_.GetHashCode());
        }
	}
}
