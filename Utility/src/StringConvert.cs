/*
 * Converts strings to and from a null-terminated byte format and formats strings as a readable
 * per-character dump for logging. In that byte format a character up to 0xFF takes one byte and a
 * wider character takes a four-byte escape. ToByteArray writes the format and ToString reads it
 * back.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Utility
{
    public class StringConvert
    {
        /// <summary>
        /// Mnemonic names for codes 0–31, indexed directly by the character value in
        /// FormatPrintableString.
        /// </summary>
        static readonly string[] LowNames = {
		"NUL", "SOH", "STX", "ETX", "EOT", "ENQ", "ACK", "BEL", "BS", "HT", "LF", "VT", "FF", "CR", "SO", "SI",
		"DLE", "DC1", "DC2", "DC3", "DC4", "NAK", "SYN", "ETB", "CAN", "EM", "SUB", "ESC", "FS", "GS", "RS", "US"};

        static public byte[] ToByteArray(string s)
        {
            char ch = 'x';

            try
            {
                List<byte> ba = new List<byte>();
                for (int i = 0; i < s.Length; i++)
                {
                    ch = s[i];

                    long code = Convert.ToInt64(ch);
                    // Character 0xFF10 is written as the single byte 0xB0 instead of the wide
                    // escape, so ToString reads it back as 0xB0.
                    if (code == 0xFF10)
                    {
                        ch = Convert.ToChar(0xB0);
                        ba.Add(Convert.ToByte(ch));
                    }
                    else if (code > 0xFF)	// wide character
                    {
                        // The wide escape is two 0xFF marker bytes, then the low byte, then the
                        // high byte, so U+20AC becomes FF FF AC 20.
                        ba.Add(Convert.ToByte(0xFF));
                        ba.Add(Convert.ToByte(0xFF));
                        ba.Add(Convert.ToByte(ch % 0X100));
                        ba.Add(Convert.ToByte(ch / 0X100));
                    }
                    else
                    {
                        ba.Add(Convert.ToByte(ch));
                    }
                }
                // ToString drops every zero byte, including this terminator.
                ba.Add(0);

                return ba.ToArray();
            }
            catch (Exception)
            {
                // ch still holds the character being converted when the exception was raised; the
                // error is logged and the exception rethrown unchanged.
                long code = Convert.ToInt64(ch);
                Logger.LogError("ToByteArray: cannot convert character '" + ch + "' (" + code + ") to a byte");
                throw;
            }
        }

        static public string ToString(byte[] ba)
        {
            StringBuilder sb = new StringBuilder(ba.Length);
            int i = 0;

            while (i < ba.Length)
            {
                // Four bytes must remain from i before 0xFF 0xFF is read as an escape; the
                // character is rebuilt as low + high*256.
                if (i < ba.Length - 3 && ba[i] == 0xFF && ba[i + 1] == 0xFF)
                {
                    char temp = Convert.ToChar(ba[i + 2] + ba[i + 3] * 256);
                    sb.Append(temp);
                    i += 4;
                }
                else if (ba[i] != 0)    // skip trailing zero
                {
                    sb.Append(Convert.ToChar(ba[i]));
                    i++;
                }
                else
                {
                    i++;
                }
            }

            return sb.ToString();
        }

        static public string FormatPrintableString(string text)
        {
            string outString = "{" + text.Length + "} ";

            foreach (char c in text)
            {
                // For example, "A\n" yields "{2} [A U+0041][<LF> U+000a]", and characters above
                // 127 show as '?'.
                if (c < 32)
                {
                    outString += String.Format("[<{0}> U+{1:x4}]", LowNames[c], (int)c);
                }
                else if (c > 127)
                {
                    outString += String.Format("[? U+{0:x4}]", (int)c);
                }
                else
                {
                    outString += String.Format("[{0} U+{1:x4}]", c, (int)c);
                }
            }

            return outString;
        }
    }
}
