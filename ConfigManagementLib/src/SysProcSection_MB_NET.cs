/*
 * Models one !MB_NET serial link as five values: a protocol (ASCII or RTU), a baud rate from seven
 * allowed values, and a three-character frame token. The token gives data bits, parity and stop
 * bits. Parse reads these in order from a text buffer at a running offset, and ToString writes
 * them back in the same order. The baud rate is checked in the constructor, in Parse and in its
 * setter. The enum fields get no check outside Parse. Setters raise IsModified only on change, and
 * equality and hashing cover all five fields.
 */
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
	/// <summary>
	/// Represents a !MB_NET section.
	/// This format is used by legacy projects
	/// </summary>
	public class SysProcSection_MB_NET : SysProcSectionBase
	{
		#region fields
		private EnumModbusProtocol protocol_;
		private int baudRate_;
		private COM_BITS comBits_;
		private COM_PARITY comParity_;
		private COM_STOP comStop_;
		#endregion //fields

		public SysProcSection_MB_NET()
		{
			Clear();
		}
		public SysProcSection_MB_NET(EnumModbusProtocol protocol,
			int baudRate, COM_BITS comBits, COM_PARITY comParity, COM_STOP comStop)
		{
			protocol_ = protocol;
			baudRate_ = baudRate;
			comBits_ = comBits;
			comParity_ = comParity;
			comStop_ = comStop;
			// Only 115200, 57600, 38400, 19200, 9600, 4800 and 2400 pass.
			Validate.CheckRange(baudRate_, 115200, 57600, 38400, 19200, 9600, 4800, 2400);
		}
		#region Generic
		/// <summary>
		/// Must implement here and not as a readonly field to call override
		/// </summary>
		public override string SectionName { get { return "!MB_NET"; } }
		internal override void Parse(string file, ref int offset)
		{
			ParseSectionName(file, ref offset);
			ParseNL(file, ref offset);
			// Any token other than ASCII or RTU is rejected. After the check, anything that is not
			// ASCII maps to RTU.
			string protocolStr = ParseQStr(file, ref offset);
			Validate.CheckRange(protocolStr, new[] { "ASCII", "RTU" });
			if (protocolStr == "ASCII")
				protocol_ = EnumModbusProtocol.ASCII;
			else
				protocol_ = EnumModbusProtocol.RTU;

			ParseComma(file, ref offset);

			baudRate_ = ParseBaudRate(file, ref offset);
			Validate.CheckRange(baudRate_, 115200, 57600, 38400, 19200, 9600, 4800, 2400);
			ParseComma(file, ref offset);
			// The frame token is read with a limit of 3. Example: "7E2" gives seven data bits,
			// even parity and two stop bits.
			string comStr = ParseQStr(file, ref offset, 3);
			Validate.CheckRange(comStr[0], '6', '7', '8');
			Validate.CheckRange(comStr[1], 'O', 'E', 'N');
			Validate.CheckRange(comStr[2], '1', '2');
			// Each switch covers exactly the characters that the checks above accept. An accepted
			// token therefore sets all three frame fields.
			switch (comStr[0])
			{
				case '6': comBits_ = COM_BITS.SIX; break;
				case '7': comBits_ = COM_BITS.SEVEN; break;
				case '8': comBits_ = COM_BITS.EIGHT; break;
			}
			switch (comStr[1])
			{
				case 'E': comParity_ = COM_PARITY.EVEN; break;
				case 'N': comParity_ = COM_PARITY.NONE; break;
				case 'O': comParity_ = COM_PARITY.ODD; break;
			}
			switch (comStr[2])
			{
				case '1': comStop_ = COM_STOP.ONE; break;
				case '2': comStop_ = COM_STOP.TWO; break;
			}
			ParseNL(file, ref offset);
		}
		/// <summary>
		/// Rebuilds the section through the full constructor, which checks the baud rate again.
		/// </summary>
		public override SysProcSectionBase Clone()
		{
			return new SysProcSection_MB_NET(protocol_, baudRate_, comBits_, comParity_, comStop_);
		}
		/// <summary>
		/// Defaults are ASCII at 2400 with frame 8N1. The method is sealed because the constructor
		/// calls it.
		/// </summary>
		public sealed override void Clear()
		{
			protocol_ = EnumModbusProtocol.ASCII;
			baudRate_ = 2400;
			comBits_ = COM_BITS.EIGHT;
			comParity_ = COM_PARITY.NONE;
			comStop_ = COM_STOP.ONE;
		}
		#endregion //Generic

		#region Property
		public EnumModbusProtocol Protocol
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
		public int BaudRate
		{
			get { return baudRate_; }
			set
			{
				Validate.CheckRange(value, 115200, 57600, 38400, 19200, 9600, 4800, 2400);
				if (baudRate_ != value)
				{
					baudRate_ = value;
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
		#endregion //Property

		/// <summary>
		/// Formats for writing to file.
		/// </summary>
		public override string ToString()
		{
			string result = SectionName + "\n";
			if (protocol_ == EnumModbusProtocol.ASCII) result += ConfigFormat.FormatQStr("ASCII");
			else result += ConfigFormat.FormatQStr("RTU");

			// The frame token is built one character at a time between literal double quotes, and
			// the closing quote is added afterwards. Example: RTU at 19200 with SEVEN, EVEN, TWO
			// ends the line with ,19200,"7E2".
			result += "," + baudRate_.ToString() + ",\"";
			switch (comBits_)
			{
				case COM_BITS.SIX: result += "6"; break;
				case COM_BITS.SEVEN: result += "7"; break;
				case COM_BITS.EIGHT: result += "8"; break;
			}
			switch (comParity_)
			{
				case COM_PARITY.EVEN: result += "E"; break;
				case COM_PARITY.NONE: result += "N"; break;
				case COM_PARITY.ODD: result += "O"; break;
			}
			switch (comStop_)
			{
				case COM_STOP.ONE: result += "1"; break;
				case COM_STOP.TWO: result += "2"; break;
			}
			result += "\"\n";
			return result;
		}

		#region equality
		/// <summary>
		/// Two nulls are equal, and one null is unequal. Otherwise all five fields must match.
		/// </summary>
		public static bool operator ==(SysProcSection_MB_NET a, SysProcSection_MB_NET b)
		{
			// Return true if either proper variables or references are same
			if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
			return a.protocol_ == b.protocol_ &&
				   a.baudRate_ == b.baudRate_ &&
				   a.comBits_ == b.comBits_ &&
				   a.comParity_ == b.comParity_ &&
				   a.comStop_ == b.comStop_;
		}
		public static bool operator !=(SysProcSection_MB_NET a, SysProcSection_MB_NET b)
		{
			return !(a == b);
		}
		/// <summary>
		/// Null and other types fail the type test, and everything else goes to ==.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is SysProcSection_MB_NET))
			{
				return false;
			}
			return this == (SysProcSection_MB_NET)obj;
		}
		/// <summary>
		/// XORs the hashes of the five fields that == compares, so equal sections get equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			return protocol_.GetHashCode() ^
				baudRate_.GetHashCode() ^
				comBits_.GetHashCode() ^
				comParity_.GetHashCode() ^
				comStop_.GetHashCode();
		}
		#endregion //equality
	}
}
