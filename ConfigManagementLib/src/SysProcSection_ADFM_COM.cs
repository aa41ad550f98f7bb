/*
 * Holds one serial-port setting section (a baud rate plus data bits, parity and stop bits) and
 * converts it between the object and its two-line text form. Parse reads the section name, a
 * newline, the baud rate, a comma, a three-character quoted code such as "8N1" and a final
 * newline. ToString writes the same shape back, so a parsed section re-serializes to the layout it
 * was read from. The constructor, Clear, Parse and the BaudRate setter each check the baud rate
 * against the same seven-rate list. Setters raise IsModified only when a value actually changes.
 */
namespace ConfigManagementLib
{
    using System;
    using ConfigManagementSPALib;
    using ConfigManagementCommonCSLib;
    using ConfigManagementValidateLib;

    public class SysProcSection_ADFM_COM : SysProcSectionBase
    {
        /// <summary>
        /// Each assignment of this field is paired with a CheckRange call against the seven-rate
        /// list: before the store in the setter, after it elsewhere.
        /// </summary>
        private int baudRate_;
        private COM_BITS comBits_;
        private COM_PARITY comParity_;
        private COM_STOP comStop_;

        ///////////////////////////////////////////////////////////////////////////
        //
        // .ctor
        //
        public SysProcSection_ADFM_COM()
        {
            // Clear is sealed, so calling it from the constructor runs this class's version and
            // starts at 2400 baud, 8 data bits, no parity and 1 stop bit.
            Clear();
        }

        public SysProcSection_ADFM_COM(
            int baudRate,
            COM_BITS comBits,
            COM_PARITY comParity,
            COM_STOP comStop
        )
        {
            baudRate_ = baudRate;
            comBits_ = comBits;
            comParity_ = comParity;
            comStop_ = comStop;

            // validate
            int[] baudRates = new int[] { 115200, 57600, 38400, 19200, 9600, 4800, 2400 };
            // Only the baud rate is range-checked here; the three enum arguments are stored as
            // given.
            ConfigManagementValidateLib.Validate.CheckRange<int>(baudRate_, baudRates);
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //

        public override String SectionName
        {
            get
            {
                return ("!ADFM_COM");
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // internal methods
        //
        internal override void Parse(String file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // Each Parse call advances offset past what it consumed, so these steps must run in
            // the order the text is laid out.
            baudRate_ = ParseBaudRate(file, ref offset);
            int[] baudRates = new int[] { 115200, 57600, 38400, 19200, 9600, 4800, 2400 };
            ConfigManagementValidateLib.Validate.CheckRange<int>(baudRate_, baudRates);
            ParseComma(file, ref offset);
            // The quoted code carries data bits, parity and stop bits in that order; for example
            // "7E2" yields SEVEN, EVEN and TWO in the switches below.
            String tmpString = ParseQStr(file, ref offset, 3);
            char[] charRange = new char[] { '6', '7', '8' };
            // The first character must be one of the three data-bit digits.
            ConfigManagementValidateLib.Validate.CheckRange<char>(tmpString[0], charRange);
            // The same array is overwritten in place with the parity letters before the second
            // check, so the three slots are reused rather than reallocated.
            charRange[0] = 'O'; charRange[1] = 'E'; charRange[2] = 'N';
            ConfigManagementValidateLib.Validate.CheckRange<char>(tmpString[1], charRange);
            charRange = new char[] { '1', '2' };
            ConfigManagementValidateLib.Validate.CheckRange<char>(tmpString[2], charRange);
            // All three characters were checked first, so each switch below meets a matching case
            // and every field is assigned.
            switch (tmpString[0])
            {
                case '6':
                    comBits_ = COM_BITS.SIX;
                    break;
                case '7':
                    comBits_ = COM_BITS.SEVEN;
                    break;
                case '8':
                    comBits_ = COM_BITS.EIGHT;
                    break;
            }
            switch (tmpString[1])
            {
                case 'O':
                    comParity_ = COM_PARITY.ODD;
                    break;
                case 'E':
                    comParity_ = COM_PARITY.EVEN;
                    break;
                case 'N':
                    comParity_ = COM_PARITY.NONE;
                    break;
            }
            switch (tmpString[2])
            {
                case '1':
                    comStop_ = COM_STOP.ONE;
                    break;
                case '2':
                    comStop_ = COM_STOP.TWO;
                    break;
            }
            // The trailing newline closes the section so the next section's parse starts on a
            // fresh line.
            ParseNL(file, ref offset);
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // public methods
        //
        public override SysProcSectionBase Clone()
        {
            // Cloning through the parameterized constructor re-runs its baud-rate check on the
            // copied value.
            return new SysProcSection_ADFM_COM(baudRate_, comBits_, comParity_, comStop_);
        }

        public sealed override void Clear()
        {
            // 2400 is the last entry of the list, so the check below passes for these defaults.
            baudRate_ = 2400;
            comBits_ = COM_BITS.EIGHT;
            comParity_ = COM_PARITY.NONE;
            comStop_ = COM_STOP.ONE;

            // validate
            int[] baudRates = new int[] { 115200, 57600, 38400, 19200, 9600, 4800, 2400 };
            ConfigManagementValidateLib.Validate.CheckRange<int>(baudRate_, baudRates);
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //

        public int BaudRate
        {
            get
            {
                return (baudRate_);
            }
            set
            {
                // validate
                int[] baudRates = new int[] { 115200, 57600, 38400, 19200, 9600, 4800, 2400 };
                // The check runs before the comparison, so the value is validated even when it
                // equals the current rate.
                ConfigManagementValidateLib.Validate.CheckRange<int>(value, baudRates);
                // IsModified is raised only on a real change; assigning the current rate again
                // leaves the flag as it was.
                if (baudRate_ != value)
                {
                    baudRate_ = value;
                    IsModified = true;
                }
            }
        }

        public COM_BITS ComBits
        {
            get
            {
                return (comBits_);
            }

            set
            {
                if (comBits_ != value)
                {
                    comBits_ = value;
                    IsModified = true;
                }
            }
        }

        public COM_PARITY ComParity
        {
            get
            {
                return (comParity_);
            }

            set
            {
                if (comParity_ != value)
                {
                    comParity_ = value;
                    IsModified = true;
                }
            }
        }

        public COM_STOP ComStop
        {
            get
            {
                return (comStop_);
            }

            set
            {
                if (comStop_ != value)
                {
                    comStop_ = value;
                    IsModified = true;
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // overrides
        //
        public override string ToString()
        {
            // Example: 9600 baud with EIGHT, NONE and ONE yields "!ADFM_COM\n9600,\"8N1\"\n", the
            // same layout Parse consumes.
            String retString = SectionName + "\n" + baudRate_.ToString() + ",\"";

            switch (comBits_)
            {
                case COM_BITS.SIX:
                    retString += "6";
                    break;
                case COM_BITS.SEVEN:
                    retString += "7";
                    break;
                case COM_BITS.EIGHT:
                    retString += "8";
                    break;
            }

            switch (comParity_)
            {
                case COM_PARITY.EVEN:
                    retString += "E";
                    break;
                case COM_PARITY.NONE:
                    retString += "N";
                    break;
                case COM_PARITY.ODD:
                    retString += "O";
                    break;
            }

            switch (comStop_)
            {
                case COM_STOP.ONE:
                    retString += "1";
                    break;
                case COM_STOP.TWO:
                    retString += "2";
                    break;
            }

            retString += "\"\n";

            return (retString);
        }

        public static bool operator ==(SysProcSection_ADFM_COM a, SysProcSection_ADFM_COM b)
        {
            // ReferenceEquals is used because writing a == null here would call this operator
            // again and recurse.
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
                return true;

            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            // All four settings must match; the && chain stops comparing at the first difference.
            bool retVal = (a.baudRate_ == b.baudRate_);
            retVal = retVal && (a.comBits_ == b.comBits_);
            retVal = retVal && (a.comParity_ == b.comParity_);
            retVal = retVal && (a.comStop_ == b.comStop_);

            return (retVal);
        }

        public static bool operator !=(SysProcSection_ADFM_COM a, SysProcSection_ADFM_COM b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // The is test rejects null and objects of other types before the cast.
            if (!(obj is SysProcSection_ADFM_COM))
                return false;

            return (this == (SysProcSection_ADFM_COM)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the same four fields that == compares, so sections that compare equal get the
            // same hash.
            return (baudRate_.GetHashCode() ^ comBits_.GetHashCode() ^ comParity_.GetHashCode() ^ comStop_.GetHashCode());
        }

    }

}
