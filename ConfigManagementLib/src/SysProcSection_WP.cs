/*
 * Holds the six integer settings of the WP block; the first is a baud rate restricted to a fixed
 * list. Parse and ToString share one comma-separated line after the name line, so a parsed section
 * writes back in the form it was read. Setters mark IsModified only on a change, and equality and
 * hashing cover all six fields.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_WP: SysProcSectionBase
    {
        public SysProcSection_WP()
        {
            Clear();
        }

        /// <summary>
        /// Parameter names differ from the fields. wpInterval goes to the off time, and wpTiming1
        /// to wpTiming4 go to on time, retry count, radio time and com time in that order. Clone
        /// passes the fields back in the same order. The baud rate is checked only after it is
        /// stored.
        /// </summary>
        public SysProcSection_WP(int wpBaud, int wpInterval, int wpTiming1, int wpTiming2, int wpTiming3, int wpTiming4)
        {
            wpBaud_ = wpBaud;
            Validate.CheckRange(wpBaud, 19200, 9600, 4800, 2400, 1200);
            wpOffTime_ = wpInterval;
            wpOnTime_ = wpTiming1;
            wpRetryCount_ = wpTiming2;
            wpRadioTime_ = wpTiming3;
            wpComTime_ = wpTiming4;
        }

        public override string SectionName
        {
            get { return "!WP"; }
        }

        /// <summary>
        /// Expects the name, a newline, six comma-separated integers with no spaces (such as
        /// 19200,240,2,3,70,15), then a newline or end of text.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            wpBaud_ = ParseInt(file, ref offset);
            Validate.CheckRange(wpBaud_, 19200, 9600, 4800, 2400, 1200);
            ParseComma(file, ref offset);
            wpOffTime_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            wpOnTime_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            wpRetryCount_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            wpRadioTime_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            wpComTime_ = ParseInt(file, ref offset);

            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_WP(wpBaud_, wpOffTime_, wpOnTime_, wpRetryCount_, wpRadioTime_, wpComTime_);
        }

        /// <summary>
        /// Defaults give 19200,240,2,3,70,15 in the field order Parse reads.
        /// </summary>
        public sealed override void Clear()
        {
            wpBaud_ = 19200;
            wpOffTime_ = 240;
            wpOnTime_ = 2;
            wpRetryCount_ = 3;
            wpRadioTime_ = 70;
            wpComTime_ = 15;
        }

        /// <summary>
        /// Among the setters only this one checks a range; the other five accept any int, including
        /// negatives.
        /// </summary>
        public int WPBaud
        {
            get { return wpBaud_; }
            set
            {
                Validate.CheckRange(value, 19200, 9600, 4800, 2400, 1200);
                if (value != wpBaud_)
                {
                    wpBaud_ = value;
                    IsModified = true;
                }
            }
        }

        public int WPOffTime
        {
            get { return wpOffTime_; }
            set
            {
                if (value != wpOffTime_)
                {
                    wpOffTime_ = value;
                    IsModified = true;
                }
            }
        }

        public int WPOnTime
        {
            get { return wpOnTime_; }
            set
            {
                if (value != wpOnTime_)
                {
                    wpOnTime_ = value;
                    IsModified = true;
                }
            }
        }

         public int WPRetryCount
        {
            get { return wpRetryCount_; }
            set
            {
                if (value != wpRetryCount_)
                {
                    wpRetryCount_ = value;
                    IsModified = true;
                }
            }
        }

        public int WPRadioTime
        {
            get { return wpRadioTime_; }
            set
            {
                if (value != wpRadioTime_)
                {
                    wpRadioTime_ = value;
                    IsModified = true;
                }
            }
        }

        public int WPComTime
        {
            get { return wpComTime_; }
            set
            {
                if (value != wpComTime_)
                {
                    wpComTime_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Plain int formatting joined by commas, the inverse of Parse.
        /// </summary>
        public override string ToString()
        {
            return SectionName + "\n" +
                wpBaud_.ToString() + "," +
                wpOffTime_.ToString() + "," +
                wpOnTime_.ToString() + "," +
                wpRetryCount_.ToString() + "," +
                wpRadioTime_.ToString() + "," +
                wpComTime_.ToString() + "\n";
        }

        public static bool operator ==(SysProcSection_WP a, SysProcSection_WP b)
        {
            if (a as Object == null && b as Object == null)
                return true;
            if (a as Object == null || b as Object == null)
                return false;
            return a.wpBaud_ == b.wpBaud_
                    && a.wpOffTime_ == b.wpOffTime_
                    && a.wpOnTime_ == b.wpOnTime_
                    && a.wpRetryCount_ == b.wpRetryCount_
                    && a.wpRadioTime_ == b.wpRadioTime_
                    && a.wpComTime_ == b.wpComTime_ ;
        }

        public static bool operator !=(SysProcSection_WP a, SysProcSection_WP b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_WP))
                return false;
            return this == (SysProcSection_WP)obj;
        }

        /// <summary>
        /// XOR of all six fields. Swapping on time 2 and retry count 3 gives the same hash, which
        /// is allowed because == still tells the two apart.
        /// </summary>
        public override int GetHashCode()
        {
            return wpBaud_.GetHashCode() ^ wpOffTime_.GetHashCode() ^ wpOnTime_.GetHashCode() ^ wpRetryCount_.GetHashCode()
            ^ wpRadioTime_.GetHashCode() ^ wpComTime_.GetHashCode();
        }

        private int wpBaud_;
        private int wpOffTime_;
        private int wpOnTime_;
        private int wpRetryCount_;
        private int wpRadioTime_;
        private int wpComTime_;


    }
}
