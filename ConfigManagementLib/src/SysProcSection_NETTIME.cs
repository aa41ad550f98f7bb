/*
 * Holds the !NETTIME section: a single timestamp on the line after the section name. Parse reads
 * it with ParseDateTime and ToString writes it with ConfigFormat.FormatDateTime. The setter raises
 * IsModified only when the new value differs, and equality and hashing use the timestamp alone.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_NETTIME : SysProcSectionBase
    {
        private DateTime netTime_;

        public SysProcSection_NETTIME()
        {
            Clear();
        }

        public SysProcSection_NETTIME(DateTime netTime)
        {
            netTime_ = netTime;
        }

        public override string SectionName
        {
			get
            {
				return "!NETTIME";
            }
        }

        //!NETTIME
        //3/26/2013 17:35:59
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // The timestamp takes the whole line, and the following line end is consumed so the
            // offset lands on the next section.
            netTime_ = ParseDateTime(file, ref offset);
            ParseNL(file, ref offset);
        }

        /// <summary>
        /// DateTime is a value type, so the clone holds an independent copy.
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_NETTIME(netTime_);
        }

        public sealed override void Clear()
        {
            // Resets to Constants.ElnonoEpoch rather than to the DateTime default.
            netTime_ = Constants.ElnonoEpoch;
        }

        public DateTime NetTime
        {
            get
            {
                return netTime_;
            }
            set
            {
                if (value != netTime_)
                {
                    netTime_ = value;
                    IsModified = true;
                }
            }
        }

        //Serialize
        public override string ToString()
        {
            return SectionName + "\n"
                + ConfigFormat.FormatDateTime(netTime_) + "\n";
        }

        public static bool operator ==(SysProcSection_NETTIME a, SysProcSection_NETTIME b)
        {
            if (((object)a == null) && ((object)b == null))            
            {
                return true;
            }
            if (((object)a == null) || ((object)b == null))            
            {
                return false;
            }
            // DateTime == compares ticks only and ignores Kind, so a local and a UTC value with
            // the same ticks are equal.
            return ((a.netTime_ == b.netTime_)
                );
        }
        public static bool operator !=(SysProcSection_NETTIME a, SysProcSection_NETTIME b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_NETTIME))            
            {
                return false;
            }
            return this == (SysProcSection_NETTIME)obj;
        }
        public override int GetHashCode()
        {
            return netTime_.GetHashCode()
                ;
        }

    }
}
