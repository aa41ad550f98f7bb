/*
 * Holds three notification settings (a retry time, a retry limit and a mode string that may be
 * "Auto" or "Latch") together with a modified flag. The constructor and the setters pass values to
 * Validate.CheckRange with fixed bounds. Each setter raises IsModified only when the stored value
 * actually changes. Equality and hashing use the three settings and ignore the modified flag, so
 * an instance whose values were changed and then restored still compares equal to an untouched
 * one.
 */
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class NotifyCtrl
    {
        //<N> </N>
        //<D>10</D><D>,</D>
        //<D>0 </D>
        //<Q>"Auto"</Q>
        //<N> </N>

        private int retryTime_;
        private int retryLimit_;
        private string notifyMode_; //"Auto", "Latch"
        /// <summary>
        /// Both constructors and Clear reset it to false. It is not part of equality or hashing.
        /// </summary>
        private bool isModified_;

        public NotifyCtrl()
        {
            Clear();
        }

        public NotifyCtrl(int retryTime, int retryLimit, string notifyMode)
        {
            retryTime_ = retryTime;
            retryLimit_ = retryLimit;
            notifyMode_ = notifyMode;
            isModified_ = false;

            // The fields are assigned before the checks run. The bounds are 0 to 99999 for the
            // retry time and 0 to 99 for the limit, and the mode must be one of the two listed
            // strings.
            Validate.CheckRange(retryTime_, 0, 99999);
            Validate.CheckRange(retryLimit_, 0, 99);
            Validate.CheckRange(notifyMode_, new[] { "Auto", "Latch" });
        }

        public void Clear()
        {
            retryTime_ = 0;
            retryLimit_ = 0;
            notifyMode_ = "Auto";
            isModified_ = false;
        }

        public bool IsModified
        {
            get
            {
                return isModified_;
            }
            set
            {
                isModified_ = value;
            }
        }

        public int RetryTime
        {
            get
            {
                return retryTime_;
            }
            set
            {
                // The check runs before the comparison. Setting the current value again leaves
                // IsModified as it was.
                Validate.CheckRange(value, 0, 99999);
                if (value != retryTime_)
                {
                    retryTime_ = value;
                    IsModified = true;
                }
            }
        }

        public int RetryLimit
        {
            get
            {
                return retryLimit_;
            }
            set
            {
                Validate.CheckRange(value, 0,99);
                if (value != retryLimit_)
                {
                    retryLimit_ = value;
                    IsModified = true;
                }
            }
        }

        public string NotifyMode
        {
            get
            {
                return notifyMode_;
            }
            set
            {
                // C# string != is ordinal and case-sensitive, so only an exact spelling counts as
                // unchanged.
                Validate.CheckRange(value, new[] { "Auto", "Latch" });
                if (value != notifyMode_)
                {
                    notifyMode_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Two nulls are equal and a single null is unequal. Otherwise the three settings are
        /// compared field by field, and isModified_ plays no part.
        /// </summary>
        public static bool operator ==(NotifyCtrl a, NotifyCtrl b)
        {
            if (((object)a == null) && ((object)b == null))
            {
                return true;
            }
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            return ((a.retryTime_ == b.retryTime_)
                && (a.retryLimit_ == b.retryLimit_)
                && (a.notifyMode_ == b.notifyMode_)
                );
        }
        public static bool operator !=(NotifyCtrl a, NotifyCtrl b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is NotifyCtrl))
            {
                return false;
            }
            return this == (NotifyCtrl)obj;
        }
        /// <summary>
        /// XOR of the three field hashes. Instances equal under == produce equal hashes because the
        /// same fields are used.
        /// </summary>
        public override int GetHashCode()
        {
            return retryTime_.GetHashCode()
                ^ retryLimit_.GetHashCode()
                ^ notifyMode_.GetHashCode()
                ;
        }
    }
}
