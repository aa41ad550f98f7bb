/*
 * Holds the "!NURON" section: a name line followed by one line of six comma-separated integers.
 * Parse reads them in field order and ToString writes them back in that order. For example,
 * "!NURON", newline, "1,30,3,10,10,60" sets NetService to 1 and NetNgTimer to 60, and prints back
 * the same two lines. Only the first value is range-checked (0..2), and the other five accept any
 * int. Setters store a changed value and raise IsModified, and equality and hash cover all six
 * values.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_NURON : SysProcSectionBase
    {
        /// <summary>
        /// Field order matches the order of the values on the text line.
        /// </summary>
        int net_service_;
        int net_rpt_timer_;
        int net_retrys_;
        int net_rcv_timer_;
        int net_tx_timer_;
        int net_ng_timer_;

        public SysProcSection_NURON()
        {
            Clear();
        }

        /// <summary>
        /// Only net_service is checked. Clone goes through this constructor, so a copy passes the
        /// same check.
        /// </summary>
        public SysProcSection_NURON(int net_service, int net_rpt_timer, int net_retrys, int net_rcv_timer, int net_tx_timer, int net_ng_timer)
        {
            net_service_ = net_service;
            net_rpt_timer_ = net_rpt_timer;
            net_retrys_ = net_retrys;
            net_rcv_timer_ = net_rcv_timer;
            net_tx_timer_ = net_tx_timer;
            net_ng_timer_ = net_ng_timer;
            
            Validate.CheckRange(net_service_, 0, 2);
        }

        public override string SectionName
        {
            get { return "!NURON"; }
        }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);

            ParseNL(file, ref offset);

            // Checked right after it is read, before the remaining five values are consumed.
            net_service_ = ParseInt(file, ref offset);
            
            Validate.CheckRange(net_service_, 0, 2);

            ParseComma(file, ref offset);
            net_rpt_timer_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            net_retrys_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            net_rcv_timer_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            net_tx_timer_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            net_ng_timer_ = ParseInt(file, ref offset);

            ParseNL(file, ref offset);
        }

        /// <summary>
        /// Builds the copy through the six-argument constructor, so the copy's modified flag is not
        /// taken from this object.
        /// </summary>
        override public SysProcSectionBase Clone()
        {
            return new ConfigManagementLib.SysProcSection_NURON(net_service_, 
                net_rpt_timer_, net_retrys_, net_rcv_timer_, net_tx_timer_, net_ng_timer_);
        }

        /// <summary>
        /// All zeros, and 0 is inside the 0..2 range required for net_service.
        /// </summary>
        sealed public override void Clear()
        {
            net_service_ = 0;
            net_rpt_timer_ = 0;
            net_retrys_ = 0;
            net_rcv_timer_ = 0;
            net_tx_timer_ = 0;
            net_ng_timer_ = 0;
        }

        public int NetService
        {
            get { return net_service_; }
            set {
                // The range check runs before the comparison. Assigning the current value leaves
                // IsModified alone.
                Validate.CheckRange(value, 0, 2);
                if (net_service_ != value)
                {
                    net_service_ = value;
                    IsModified = true;
                }
            }
        }
        public int NetRptTimer
        {
            get { return net_rpt_timer_; }
            set {
                // Neither this nor the other three timer and retry setters applies any range
                // check.
                if (net_rpt_timer_ != value)
                {
                    net_rpt_timer_ = value;
                    IsModified = true;
                }
            }
        }

        public int NetRetrys
        {
            get { return net_retrys_; }
            set {
                if (net_retrys_ != value)
                {
                    net_retrys_ = value;
                    IsModified = true;
                }
            }
        }

        public int NetRcvTimer
        {
            get { return net_rcv_timer_; }
            set {
                if (net_rcv_timer_ != value)
                {
                    net_rcv_timer_ = value;
                    IsModified = true;
                }
            }
        }

        public int NetTxTimer
        {
            get { return net_tx_timer_; }
            set {
                if (net_tx_timer_ != value)
                {
                    net_tx_timer_ = value;
                    IsModified = true;
                }
            }
        }

        public int NetNgTimer
        {
            get { return net_ng_timer_; }
            set {
                if (net_ng_timer_ != value)
                {
                    net_ng_timer_ = value;
                    IsModified = true;
                }
            }
        }

        override public string ToString()
        {
            return SectionName + "\n"
                + net_service_.ToString() + ","
                + net_rpt_timer_.ToString() + ","
                + net_retrys_.ToString() + ","
                + net_rcv_timer_.ToString() + ","
                + net_tx_timer_.ToString() + ","
                + net_ng_timer_.ToString() + "\n";
        }

        /// <summary>
        /// Compares all six values and ignores IsModified. Two nulls are equal; one null is not.
        /// </summary>
        static public bool operator ==(SysProcSection_NURON a, SysProcSection_NURON b)
        {
            if ((Object)a == null && (Object)b == null)
                return true;
            if ((Object)a == null || (Object)b == null)
                return false;

            return (a.net_service_ == b.net_service_) 
                && (a.net_rpt_timer_ == b.net_rpt_timer_) 
                && (a.net_retrys_ == b.net_retrys_) 
                && (a.net_rcv_timer_ == b.net_rcv_timer_) 
                && (a.net_tx_timer_ == b.net_tx_timer_) 
                && (a.net_ng_timer_ == b.net_ng_timer_); 
        }

        static public bool operator !=(SysProcSection_NURON a, SysProcSection_NURON b)
        {
            return !(a == b);
        }

        override public bool Equals(object obj)
        {
            if (!(obj is SysProcSection_NURON))
                return false;
            else
                return this == (SysProcSection_NURON)obj;
        }
        /// <summary>
        /// XOR means values swapped between two fields give the same hash, for example rcv 10 with
        /// tx 20 and rcv 20 with tx 10. The == operator still tells them apart.
        /// </summary>
        override public int GetHashCode()
        {
            return net_service_.GetHashCode()
            ^ net_rpt_timer_.GetHashCode()
            ^ net_retrys_.GetHashCode()
            ^ net_rcv_timer_.GetHashCode()
            ^ net_tx_timer_.GetHashCode()
            ^ net_ng_timer_.GetHashCode();
        }
    }
}
