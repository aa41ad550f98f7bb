/*
 * Holds the !SLAVE section, the settings of a serial slave port. These are a device id, an ASCII
 * or RTU protocol, a baud rate and a three-character frame code such as 8N1 for data bits, parity
 * and stop bits. Parse validates each text token before mapping it to an enum, and ToString maps
 * the enums back to the same tokens, so both sets of switches must stay in step. The baud rate is
 * checked against a fixed list in the constructor, Clear, Parse and the BaudRate setter. The other
 * properties take any value of their type. Equality and hashing use all six fields.
 */
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_SLAVE : SysProcSectionBase
    {
        /// <summary>
        /// A byte, so the id always lies within 0..255.
        /// </summary>
        private byte devId_;
        private int baudRate_;
        private MB_SLAVE_TYPE protocol_;
        private COM_BITS comBits_;
        private COM_PARITY comParity_;
        private COM_STOP comStop_;

        /// <summary>
        /// The only baud rates the checks in this class accept. Clear's default of 115200 is the
        /// first entry.
        /// </summary>
        private static readonly int[] validBaudRates_ = { 115200, 57600, 38400, 19200, 9600, 4800, 2400 };

        /// <summary>
        /// Parse maps ASCII to MBS_ASCII and RTU to MBS_RTU, and ToString maps them back to those
        /// words.
        /// </summary>
        public enum MB_SLAVE_TYPE
        {
            MBS_ASCII,
            MBS_RTU
        };

        public SysProcSection_SLAVE()
        {
            Clear();
        }

        /// <summary>
        /// Fields are stored before the baud rate check, and no other argument is checked.
        /// </summary>
        public SysProcSection_SLAVE(byte devId, int baudRate, MB_SLAVE_TYPE protocol,
                                    COM_BITS comBits, COM_PARITY comParity, COM_STOP comStop)
        {
            devId_ = devId;
            baudRate_ = baudRate;
            protocol_ = protocol;
            comBits_ = comBits;
            comParity_ = comParity;
            comStop_ = comStop;

            Validate.CheckRange(baudRate_, validBaudRates_);
        }

        public override string SectionName
        {
            get { return "!SLAVE"; }
        }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // Convert.ToByte throws OverflowException for parsed values below 0 or above 255.
            devId_ = System.Convert.ToByte(ParseInt(file, ref offset));
            ParseComma(file, ref offset);
            string protocol = ParseQStr(file, ref offset);
            // Checked first, so any string that is not ASCII can only be RTU on the next line.
            Validate.CheckRange(protocol, new[] { "ASCII", "RTU" });
            protocol_ = (protocol == "ASCII") ? MB_SLAVE_TYPE.MBS_ASCII : MB_SLAVE_TYPE.MBS_RTU;
            ParseComma(file, ref offset);
            baudRate_ = ParseBaudRate(file, ref offset);
            Validate.CheckRange(baudRate_, validBaudRates_);
            ParseComma(file, ref offset);
            // For example, 7E2 gives SEVEN data bits, EVEN parity and TWO stop bits.
            string comType = ParseQStr(file, ref offset, 3);
            // Each character position is checked against exactly the characters that its switch
            // below handles.
            Validate.CheckRange(comType[0], new[] { '6', '7', '8' });
            Validate.CheckRange(comType[1], new[] { 'O', 'E', 'N' });
            Validate.CheckRange(comType[2], new[] { '1', '2' });
            switch (comType[0])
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
            switch (comType[1])
            {
                case 'N':
                    comParity_ = COM_PARITY.NONE;
                    break;
                case 'O':
                    comParity_ = COM_PARITY.ODD;
                    break;
                case 'E':
                    comParity_ = COM_PARITY.EVEN;
                    break;
            }
            switch (comType[2])
            {
                case '1':
                    comStop_ = COM_STOP.ONE;
                    break;
                case '2':
                    comStop_ = COM_STOP.TWO;
                    break;
            }
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            // Rebuilds the section through the constructor, so the baud rate is checked again.
            return new SysProcSection_SLAVE(devId_, baudRate_, protocol_, comBits_, comParity_, comStop_);
        }

        public sealed override void Clear()
        {
            devId_ = 0;
            // The defaults are device 0, 115200 baud, ASCII and 8N1. The check that follows passes
            // because 115200 is in the list.
            baudRate_ = 115200;
            protocol_ = MB_SLAVE_TYPE.MBS_ASCII;
            comBits_ = COM_BITS.EIGHT;
            comParity_ = COM_PARITY.NONE;
            comStop_ = COM_STOP.ONE;

            Validate.CheckRange(baudRate_, validBaudRates_);
        }

        public byte DevId
        {
            get { return devId_; }
            set
            {
                if (devId_ != value)
                {
                    devId_ = value;
                    IsModified = true;
                }
            }
        }
        public int BaudRate
        {
            get { return baudRate_; }
            set
            {
                // The check runs before the change test, so an unlisted rate is rejected whatever
                // the current value.
                Validate.CheckRange(value, validBaudRates_);
                if (baudRate_ != value)
                {
                    baudRate_ = value;
                    IsModified = true;
                }
            }
        }

        public MB_SLAVE_TYPE Protocol
        {
            get { return protocol_; }
            set
            {
                if (protocol_ != value)
                {
                    protocol_ = value;
                    IsModified = true;
                }
            }
        }
        public COM_BITS ComBits
        {
            get { return comBits_; }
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
            get { return comParity_; }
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
            get { return comStop_; }
            set
            {
                if (comStop_ != value)
                {
                    comStop_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            // Builds the same line that Parse reads, adding the quotation marks by hand instead of
            // using FormatQStr. For example, device 5, RTU, 9600 and EIGHT/NONE/ONE give
            // 5,"RTU",9600,"8N1" under the header.
            string outstr = SectionName + "\n" + devId_ + ",\"";
            switch (protocol_)
            {
                case MB_SLAVE_TYPE.MBS_ASCII:
                    outstr += "ASCII";
                    break;
                case MB_SLAVE_TYPE.MBS_RTU:
                    outstr += "RTU";
                    break;
            }
            outstr += "\"," + baudRate_ + ",\"";
            // These three switches write the frame code one character per field, in the order
            // Parse reads them: bits, then parity, then stop bits.
            switch (comBits_)
            {
                case COM_BITS.SIX:
                    outstr += "6";
                    break;
                case COM_BITS.SEVEN:
                    outstr += "7";
                    break;
                case COM_BITS.EIGHT:
                    outstr += "8";
                    break;
            }
            switch (comParity_)
            {
                case COM_PARITY.NONE:
                    outstr += "N";
                    break;
                case COM_PARITY.ODD:
                    outstr += "O";
                    break;
                case COM_PARITY.EVEN:
                    outstr += "E";
                    break;
            }
            switch (comStop_)
            {
                case COM_STOP.ONE:
                    outstr += "1";
                    break;
                case COM_STOP.TWO:
                    outstr += "2";
                    break;
            }
            outstr += "\"\n";
            return outstr;
        }

        /// <summary>
        /// Compares all six fields; two sections must match in every one to be equal.
        /// </summary>
        public static bool operator ==(SysProcSection_SLAVE a, SysProcSection_SLAVE b)
        {
            // If both are null, return true.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;

            // If one is null, but not both, return false.
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;

            // Compare field values
            return
                (a.devId_ == b.devId_) &&
                (a.protocol_ == b.protocol_) &&
                (a.baudRate_ == b.baudRate_) &&
                (a.comBits_ == b.comBits_) &&
                (a.comParity_ == b.comParity_) &&
                (a.comStop_ == b.comStop_);
        }

        public static bool operator !=(SysProcSection_SLAVE a, SysProcSection_SLAVE b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_SLAVE))
                return false;
            return (this == (SysProcSection_SLAVE)obj);
        }

        public override int GetHashCode()
        {
            // XOR over the same six fields that == compares.
            return
                devId_.GetHashCode() ^
                protocol_.GetHashCode() ^
                baudRate_.GetHashCode() ^
                comBits_.GetHashCode() ^
                comParity_.GetHashCode() ^
                comStop_.GetHashCode();
        }
    }
}
