/*
 * Provides the shared base for configuration sections and the cursor-style parser that reads their
 * text. Each parse helper takes the whole text and a ref offset. It checks or consumes characters
 * at that offset, moves the offset past what it used, and throws ArgumentException or
 * ArgumentOutOfRangeException on unexpected input. A derived section's Parse is therefore a fixed
 * series of helper calls that follows its text layout. Composite helpers such as ParseDataItem,
 * ParseDateTime and ParseSysProcAddress are built from the single-value ones. The base also holds
 * the modified flag and sequence number common to all sections.
 */
using System;
using System.Collections.Generic;
using ConfigManagementSPALib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// The derived sections here each report a fixed name that opens their block of text, read
    /// their body in Parse, write it back in an overridden ToString and restore defaults in Clear.
    /// </summary>
    public abstract class SysProcSectionBase
    {
        public abstract string SectionName
        {
            get;
        }

        /// <summary>
        /// The derived versions build the copy from field values only, so the copy starts with
        /// IsModified false and Sequence 0.
        /// </summary>
        public abstract SysProcSectionBase Clone();

        public override string ToString()
        {
            return SectionName;
        }

        public abstract void Clear();
        /// <summary>
        /// On entry offset points at the section name. On return it is past the trailing newline or
        /// at the end of the text. If a helper throws, offset stays wherever parsing stopped.
        /// </summary>
        internal abstract void Parse(string file, ref int offset);

        public virtual bool IsModified
        {
            get { return isModified_; }
            set { isModified_ = value; }
        }

        public int Sequence
        {
            get { return sequence_; }
            set { sequence_ = value; }
        }

        /// <summary>
        /// Matches SectionName case-sensitively at offset and skips it. The length check runs first
        /// so that Substring cannot throw when fewer characters remain than the name has.
        /// </summary>
        protected void ParseSectionName(string file, ref int offset)
        {
            if (offset < 0 || offset >= file.Length)
                throw new ArgumentOutOfRangeException("Offset of " + offset.ToString() +
                    " exceeds file length of " + file.Length.ToString());
            if (file.Length - offset < SectionName.Length)
                throw new ArgumentOutOfRangeException("File to short to parse section name of " + SectionName);

            if (file.Substring(offset, SectionName.Length) == SectionName)
                offset += SectionName.Length;
            else
                throw new ArgumentException("Unable to parse section name of " + SectionName);
        }

        protected void ParseNL(string file, ref int offset)
        {
            ParseChar(file, ref offset, '\n');
        }

        protected void ParseComma(string file, ref int offset)
        {
            ParseChar(file, ref offset, ',');
        }

        protected void ParseSpace(string file, ref int offset)
        {
            ParseChar(file, ref offset, ' ');
        }

        protected void ParseDot(string file, ref int offset)
        {
            ParseChar(file, ref offset, '.');
        }

        protected void ParseSlash(string file, ref int offset)
        {
            ParseChar(file, ref offset, '/');
        }

        protected void ParseColon(string file, ref int offset)
        {
            ParseChar(file, ref offset, ':');
        }

        protected void ParseHyphen(string file, ref int offset)
        {
            ParseChar(file, ref offset, '-');
        }

        protected void ParseDoubleQuote(string file, ref int offset)
        {
            ParseChar(file, ref offset, '"');
        }

        /// <summary>
        /// Core matcher behind the ParseNL through ParseDoubleQuote wrappers. Running off the end
        /// is an error for every character except newline. A missing newline at the end is treated
        /// as already consumed, so a section that ends the text without a line break still parses,
        /// and offset is left unchanged.
        /// </summary>
        protected void ParseChar(string file, ref int offset, char c)
        {
            if (offset < 0 || offset >= file.Length)
            {
                if (c == '\n')
                    return;  // Not all sections end with a newline
                else
                    throw new ArgumentOutOfRangeException("Offset of " + offset.ToString() +
                        " exceeds file length of " + file.Length.ToString());
            }

            if (file[offset] == c)
                offset++;
            else
                throw new ArgumentException("Cannot parse character");
        }

        /// <summary>
        /// Converts one hexadecimal character of either case to 0..15; for example 'c' gives
        /// 2+10=12. The offset is advanced before the character is checked, so on a non-hex
        /// character it already points past that character when the exception is thrown.
        /// </summary>
        protected byte ParseHexDigit(string file, ref int offset)
        {
            if (offset < 0 || offset >= file.Length)
                throw new ArgumentOutOfRangeException("Offset of " + offset.ToString() +
                    " exceeds file length of " + file.Length.ToString());

            char c = file[offset++];
            if (c >= '0' && c <= '9')
                return (byte)(c - (char)('0'));
            if (c >= 'a' && c <= 'f')
                return (byte)(c - (char)('a') + 10);
            if (c >= 'A' && c <= 'F')
                return (byte)(c - (char)('A') + 10);
            throw new ArgumentOutOfRangeException("'" + c.ToString() + "' is not a hex digit");
        }

        /// <summary>
        /// Reads the high digit first because C# evaluates operands left to right: "7F" gives
        /// 7*16+15=127.
        /// </summary>
        protected byte ParseHexByte(string file, ref int offset)
        {
            return (byte)(ParseHexDigit(file, ref offset) * 16 + ParseHexDigit(file, ref offset));
        }

        protected string ParseQStr(string file, ref int offset)
        {
            return ParseQStr(file, ref offset, -1);
        }

        /// <summary>
        /// Reads a double-quoted string with no escape handling, so a value cannot contain a quote.
        /// A maxChars of -1, as the two-argument overload passes, disables the limit. Otherwise an
        /// over-long string throws, but only after the whole string has been scanned. An
        /// unterminated string throws ArgumentOutOfRangeException. On success offset sits just past
        /// the closing quote.
        /// </summary>
        protected string ParseQStr(string file, ref int offset, int maxChars)
        {
            string s = "";
            if (offset < 0 || offset >= file.Length)
                throw new ArgumentOutOfRangeException("Offset of " + offset.ToString() +
                    " exceeds file length of " + file.Length.ToString());
            if (file[offset] != '"')
                throw new ArgumentException("Quote expected at offset " + offset.ToString() +
                    " but " + file[offset].ToString() + " found instead");
            ++offset;
            while (offset < file.Length && file[offset] != '"')
                s += file[offset++].ToString();
            if (offset >= file.Length)
                throw new ArgumentOutOfRangeException("Offset of " + offset.ToString() +
                    " exceeds file length of " + file.Length.ToString());
            if (maxChars>-1 && s.Length > maxChars)
                throw new ArgumentOutOfRangeException("String length of " + s.Length.ToString() +
                    " exceeds max length of " + maxChars.ToString());
            if (file[offset] == '"')
            {
                ++offset;
                return s;
            }
            else
                throw new ArgumentException("While parsing a string, the terminating quote was not found");
        }

        private bool IsDigit(char c)
        {
            return c >= '0' && c <= '9';
        }

        /// <summary>
        /// Accepts an optional leading minus followed by decimal digits, stopping at the first
        /// non-digit and leaving offset there. For "-42," it returns -42 with offset on the comma.
        /// A lone minus with no digits returns 0.
        /// </summary>
        protected int ParseInt(string file, ref int offset)
        {
            int value = 0;
            if (offset < 0 || offset >= file.Length)
                throw new ArgumentOutOfRangeException("Offset of " + offset.ToString() +
                    " exceeds file length of " + file.Length.ToString());

            bool positive = true;
            if (file[offset] == '-')
            {
                positive = false;
                ++offset;
            }
            else if (!IsDigit(file[offset]))
                throw new ArgumentException("Digit expected, but found " + file[offset].ToString());

            while (offset < file.Length && IsDigit(file[offset]))
            {
                value = value * 10 + Convert.ToInt16(file[offset++] - '0');
            }
            return (positive ? 1 : -1) * value;
        }

        /// <summary>
        /// Convert.ToInt16 throws OverflowException for results outside -32768..32767.
        /// </summary>
        protected short ParseShort(string file, ref int offset)
        {
            return Convert.ToInt16(ParseInt(file, ref offset));
        }

        /// <summary>
        /// Convert.ToUInt16 throws OverflowException for negative values or values above 65535, so
        /// a minus sign that ParseInt accepted is rejected here.
        /// </summary>
        protected UInt16 ParseUShort(string file, ref int offset)
        {
            return Convert.ToUInt16(ParseInt(file, ref offset));
        }

        /// <summary>
        /// Unlike ParseInt, no sign is accepted; the first character must be a digit.
        /// </summary>
        protected UInt32 ParseUInt(string file, ref int offset)
        {
            UInt32 value = 0;
            if (offset < 0 || offset >= file.Length)
                throw new ArgumentOutOfRangeException("Offset of " + offset.ToString() +
                    " exceeds file length of " + file.Length.ToString());

            if (!IsDigit(file[offset]))
                throw new ArgumentException("Digit expected, but found " + file[offset].ToString());

            while (offset < file.Length && IsDigit(file[offset]))
            {
                value = value * 10 + Convert.ToUInt16(file[offset++] - '0');
            }
            return value;
        }

        protected UInt64 ParseULong(string file, ref int offset)
        {
            UInt64 value = 0;
            if (offset < 0 || offset >= file.Length)
                throw new ArgumentOutOfRangeException("Offset of " + offset.ToString() +
                    " exceeds file length of " + file.Length.ToString());

            if (!IsDigit(file[offset]))
                throw new ArgumentException("Digit expected, but found " + file[offset].ToString());

            while (offset < file.Length && IsDigit(file[offset]))
            {
                value = value * 10 + Convert.ToUInt16(file[offset++] - '0');
            }
            return value;
        }

        /// <summary>
        /// Reads exactly one digit, 0..9. The date, time and bool parsers use it for their
        /// fixed-width fields.
        /// </summary>
        protected int ParseDigit(string file, ref int offset)
        {
            if (offset < 0 || offset >= file.Length)
                throw new ArgumentOutOfRangeException("Offset of " + offset.ToString() +
                    " exceeds file length of " + file.Length.ToString());

            if (!IsDigit(file[offset]))
                throw new ArgumentException("Digit expected, but found " + file[offset].ToString());

            return Convert.ToInt16(file[offset++] - '0');
        }

        /// <summary>
        /// Month and day take one or two digits, the year exactly four, and hours, minutes and
        /// seconds two each; one space after the comma is optional. A one-digit month is detected
        /// by peeking. After "7/" the next character is the slash, so month stays 7. With "12/" the
        /// second digit is added, giving 1*10+2=12. The DateTime constructor throws
        /// ArgumentOutOfRangeException for impossible values such as month 13.
        /// </summary>
        protected DateTime ParseDateTime(string file, ref int offset)
        {
            // mm/dd/yyyy, hh:mm:ss
            int month = ParseDigit(file, ref offset);
            if (file[offset] != '/')
                month = month * 10 + ParseDigit(file, ref offset);
            ParseSlash(file, ref offset);

            int day = ParseDigit(file, ref offset);
            if (file[offset] != '/')
                day = day * 10 + ParseDigit(file, ref offset);
            ParseSlash(file, ref offset);

            int year = ParseDigit(file, ref offset) * 1000 + ParseDigit(file, ref offset) * 100 +
                ParseDigit(file, ref offset) * 10 + ParseDigit(file, ref offset);
            ParseComma(file, ref offset);
            if (file[offset] == ' ')
                ParseSpace(file, ref offset);

            int hours = ParseDigit(file, ref offset) * 10 + ParseDigit(file, ref offset);
            ParseColon(file, ref offset);
            int minutes = ParseDigit(file, ref offset) * 10 + ParseDigit(file, ref offset);
            ParseColon(file, ref offset);
            int seconds = ParseDigit(file, ref offset) * 10 + ParseDigit(file, ref offset);

            return new DateTime(year, month, day, hours, minutes, seconds);
        }

        /// <summary>
        /// Collects the longest run of characters that can appear in a decimal or exponent number,
        /// then converts it with en-US culture so '.' is the decimal separator on any machine. The
        /// scan does not check order, so "1-2" is gathered whole and rejected by the conversion. An
        /// empty run also fails the conversion, and both cases surface as ArgumentException.
        /// </summary>
        protected double ParseDataValue(string file, ref int offset)
        {
            if (offset < 0 || offset >= file.Length)
                throw new ArgumentOutOfRangeException("Offset of " + offset.ToString() +
                    " exceeds file length of " + file.Length.ToString());
            string s = "";
            while (offset < file.Length && (IsDigit(file[offset]) ||
                file[offset] == '.' || file[offset] == '+' || file[offset] == '-' ||
                file[offset] == 'E' || file[offset] == 'e'))
            {
                s += file[offset++].ToString();
            }
            try
            {
                return Convert.ToDouble(s, new System.Globalization.CultureInfo("en-US"));
            }
            catch (FormatException)
            {
                throw new ArgumentException("Cannot convert " + s + " to a double");
            }
        }

        /// <summary>
        /// Reads eight dot-separated integers in fixed order: mode, domain, subnet, node, SPID,
        /// forward, queue and priority. The second to fifth are narrowed to short and can throw
        /// OverflowException.
        /// </summary>
        protected SysProcAddress ParseSysProcAddress(string file, ref int offset)
        {
            SysProcAddress addr = new SysProcAddress();
            addr.AddrMode = ParseInt(file, ref offset);
            ParseDot(file, ref offset);
            addr.Domain = ParseShort(file, ref offset);
            ParseDot(file, ref offset);
            addr.Subnet = ParseShort(file, ref offset);
            ParseDot(file, ref offset);
            addr.Node = ParseShort(file, ref offset);
            ParseDot(file, ref offset);
            addr.SPID = ParseShort(file, ref offset);
            ParseDot(file, ref offset);
            addr.Forward = ParseInt(file, ref offset);
            ParseDot(file, ref offset);
            addr.SysProcQueue = ParseInt(file, ref offset);
            ParseDot(file, ref offset);
            addr.SysProcPriority = ParseInt(file, ref offset);
            // Cleared after all the assignments, so the parsed address starts unmodified whatever
            // its setters did.
            addr.IsModified = false;
            return addr;
        }

        /// <summary>
        /// Validate.CheckRange restricts the digit to 0 or 1, and only 1 yields true. Text such as
        /// "10" reads just the first digit and leaves offset on the 0.
        /// </summary>
        protected bool ParseBool(string file, ref int offset)
        {
            int i = ParseDigit(file, ref offset);
            Validate.CheckRange(i, 0, 1);
            return i == 1;
        }

        /// <summary>
        /// The if-chain returns the matched rate; the final branch gives 2400 for anything not
        /// matched earlier.
        /// </summary>
        protected int ParseBaudRate(string file, ref int offset)
        {
            int i = ParseInt(file, ref offset);
            Validate.CheckRange(i, 115200, 57600, 38400, 19200, 9600, 4800, 2400);
            if (i == 115200)
                return 115200;
            else if (i == 57600)
                return 57600;
            else if (i == 38400)
                return 38400;
            else if (i == 19200)
                return 19200;
            else if (i == 9600)
                return 9600;
            else if (i == 4800)
                return 4800;
            else
                return 2400;
        }

        /// <summary>
        /// Reads seven comma-separated fields in this order: flags (0..9), a numeric value, class,
        /// expiration, status, an enumeration code (0..3) and a quoted enumeration string. For
        /// example 1,2.5,0,0,0,0,"x" yields flags 1, value 2.5 and string x.
        /// </summary>
        protected DataItem ParseDataItem(string file, ref int offset)
        {
            int flags = ParseInt(file, ref offset);
            Validate.CheckRange(flags, 0, 9);
            ParseComma(file, ref offset);
            double val = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            int class_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            int expiration = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            int status = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            int enumCode = ParseInt(file, ref offset);
            Validate.CheckRange(enumCode, 0, 3);
            ParseComma(file, ref offset);
            string enumString = ParseQStr(file, ref offset);
            return new DataItem(flags, val, class_, expiration, status, enumCode, enumString);
        }

        /// <summary>
        /// Multiset comparison: true when both collections hold the same elements with the same
        /// counts in any order, or when both are null. Counts from a are tallied, then decremented
        /// for each element of b. An element of b that is missing, or already at zero, returns
        /// false at once. Example: {1,1,2} against {1,2,2} passes the Count check, then the second
        /// 2 finds a count of 0. A null element makes the Dictionary throw.
        /// </summary>
        public static bool UnorderedEqual<T>(ICollection<T> a, ICollection<T> b)
        {
            // If they are both null, they are equal
            if (a == null && b == null)
                return true;

            // If one is null and the other isn't they are not
            if (a == null || b == null)
                return false;

            // If they are not null and have unequal counts, they are not
            if(a.Count != b.Count)
                return false;

            // Generate a table of the elements and their counts.
            Dictionary<T, int> elementCounts = new Dictionary<T, int>();
            foreach (T element in a)
            {
                int count;
                if (elementCounts.TryGetValue(element, out count))
                {
                    elementCounts[element] = count + 1;
                }
                else
                {
                    elementCounts.Add(element, 1);
                }
            }

            // Decrement the counts for all elements in 'b'
            foreach (T elementB in b)
            {
                int count = 0;
                if (elementCounts.TryGetValue(elementB, out count))
                {
                    if(count == 0)
                        return false;
                    elementCounts[elementB] = count - 1;
                    
                }
                else
                {
                    return false;
                }
            }

            // Ensure that all elements are 0
            foreach (int checkCount in elementCounts.Values)
            {
                if(checkCount != 0)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Protected so derived types can use the flag directly as well as through IsModified.
        /// </summary>
        protected bool isModified_;
        private int sequence_;

    }
}
