/*
 * Holds the !NET section: a network type stored as one quoted string, which must be "???", "POTS",
 * "CDMA" or "GSM". Parse checks the string against that set and maps it to EnumNetType, with "???"
 * standing for UNKNOWN. ToString maps back the same way. Parse also accepts one extra blank line
 * after the value, which ToString does not write.
 */
using ConfigManagementValidateLib;
using Telnovex.Shared;

namespace ConfigManagementLib
{
    public class SysProcSection_NET : SysProcSectionBase
    {
        private EnumNetType netType_;

        public SysProcSection_NET()
        {
            Clear();
        }

        /// <summary>
        /// Stores the enum value unchecked. Clone uses this constructor.
        /// </summary>
        public SysProcSection_NET(EnumNetType netType)
        {
            netType_ = netType;
        }

        public override string SectionName
        {
            get
            {
                return "!NET";
            }
        }

        //'!NET'
        //"GSM"
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            string str = ParseQStr(file, ref offset);
            // The check runs before the mapping, so each accepted string matches exactly one
            // branch below.
            Validate.CheckRange(str, new string[] { "???", "POTS", "CDMA", "GSM" });
            if (str == "???")
            {
                netType_ = EnumNetType.UNKNOWN;
            }
            else if (str == "POTS")
            {
                netType_ = EnumNetType.POTS;
            }
            else if (str == "CDMA")
            {
                netType_ = EnumNetType.CDMA;
            }
            else if (str == "GSM")
            {
                netType_ = EnumNetType.GSM;
            }

            ParseNL(file, ref offset);
            // After the value's line end, one more newline is consumed if one is present, so a
            // single blank line after the value is skipped.
            if ((offset < file.Length) && (file[offset] == '\n'))
            {
                ParseNL(file, ref offset);
            }
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_NET(netType_);
        }

        public sealed override void Clear()
        {
            // UNKNOWN is written as "???", so a cleared section parses back to the same value.
            netType_ = EnumNetType.UNKNOWN;
        }

        public EnumNetType NetType
        {
            get
            {
                return netType_;
            }
            set
            {
                if (value != netType_)
                {
                    netType_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            string s = SectionName + "\n";
            // An enum value outside these four adds no quoted text, which leaves an empty line
            // after the section name.
            if (netType_ == EnumNetType.UNKNOWN)
            {
                s += ConfigFormat.FormatQStr("???");
            }
            else if (netType_ == EnumNetType.POTS)
            {
                s += ConfigFormat.FormatQStr("POTS");
            }
            else if (netType_ == EnumNetType.CDMA)
            {
                s += ConfigFormat.FormatQStr("CDMA");
            }
            else if (netType_ == EnumNetType.GSM)
            {
                s += ConfigFormat.FormatQStr("GSM");
            }
            s += "\n";
            return s;
        }

        public static bool operator ==(SysProcSection_NET a, SysProcSection_NET b)
        {
            if (((object)a == null) && ((object)b == null))
            {
                return true;
            }
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }
            // Only the enum value is compared. The modified flag plays no part.
            return ((a.netType_ == b.netType_)
                );
        }
        public static bool operator !=(SysProcSection_NET a, SysProcSection_NET b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_NET))
            {
                return false;
            }
            return this == (SysProcSection_NET)obj;
        }
        public override int GetHashCode()
        {
            return netType_.GetHashCode()
                ;
        }

    }
}
