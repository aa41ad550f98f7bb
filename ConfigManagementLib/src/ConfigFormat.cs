/*
 * Static helpers turn configuration values into file text. Numbers go through Numeric, booleans
 * become 1 or 0, and text is wrapped in double quotes. Addresses and data items become dot- or
 * comma-joined fields. FormatFile builds a whole file by ordering its sections with
 * CompareBySequence and appending each section's ToString output.
 */
using System.Collections.Generic;

using Utility;                  // Numeric
using ConfigManagementSPALib;   // SysProcAddress

namespace ConfigManagementLib
{
	/// <summary>
	/// Object to convert project configuration objects to strings.
	/// </summary>
    public class ConfigFormat
    {
        public static string FormatDataValueSingle(double val)
        {
            return Numeric.FormatSingle(val);
        }

        public static string FormatDataValueDouble(double val)
        {
            return Numeric.FormatDouble(val);
        }

		/// <summary>
		/// Gives the same output as FormatDataValueSingle, since both hand the value to
		/// Numeric.FormatSingle.
		/// </summary>
		public static string FormatFloat( double val )
		{
			return Numeric.FormatSingle( val );
		}

        /// <summary>
        /// Writes a zero-padded month/day/year, then a comma and a 24-hour hh:mm:ss; fractions of a
        /// second are dropped.
        /// </summary>
        public static string FormatDateTime(System.DateTime dt)
        {
			return string.Format( "{0:D2}/{1:D2}/{2:D4}, {3:D2}:{4:D2}:{5:D2}", 
                dt.Month, dt.Day, dt.Year, dt.Hour, dt.Minute, dt.Second);
        }


        /// <summary>
        /// Orders sections by ascending Sequence. List.Sort is not stable, so sections that share a
        /// Sequence may come out in any order.
        /// </summary>
        static int CompareBySequence(SysProcSectionBase s1, SysProcSectionBase s2)
        {
            if (s1.Sequence < s2.Sequence)
                return -1;
            if (s1.Sequence > s2.Sequence)
                return 1;

            return 0;
        }

		public static string FormatFile( Dictionary<string, SysProcSectionBase> file )
		{
			// create our output string
			string ret = "";

			// get the sections and sort them by sequence
			List<SysProcSectionBase> sortList = new List<SysProcSectionBase>();

			// The dictionary keys are dropped; only the Sequence values decide the output order.
			foreach( SysProcSectionBase section in file.Values )
				sortList.Add( section );

			sortList.Sort( CompareBySequence );

			// format each section in the order gotten from the sort list
			foreach( SysProcSectionBase section in sortList )
				ret += section.ToString();

			return ret;
		}

		public static string FormatSysProcAddress( SysProcAddress spa )
		{
			return spa.AddrMode + "." + spa.Domain + "." + spa.Subnet + "." + spa.Node + "."  
				+ spa.SPID + "." + spa.Forward + "." + spa.SysProcQueue + "." + spa.SysProcPriority;
		}

		public static string FormatQStr(string s)
		{
			return "\"" + s + "\"";
		}

		public static string FormatBool( bool b )
		{
			return b ? "1" : "0";
		}

		// data file strings

        public static string FormatDataItemValue(DataItem d)
        {
            return FormatDataValueSingle(d.DataValue);
        }

		public static string FormatDataItem( DataItem d )
		{
            // Produces seven comma-separated fields. When DataSize is 9 the value goes through the
            // double formatter, otherwise through the single one.
            return d.DataSize.ToString() + ","
                + (d.DataSize == 9 ? FormatDataValueDouble(d.DataValue) :
                    FormatDataValueSingle(d.DataValue)) + ","
				+ d.SignificantDigits.ToString() + ","
				+ d.Whole.ToString() + ","
				+ d.Mantissa.ToString() + ","
                + d.DisplayMode.ToString() + ","
				+ FormatQStr( d.Units );
		}

        
		// convenience strings

        public static string FormatHexByte(byte b)
        {
			// Gives two uppercase hex digits, so 10 becomes 0A.
			return string.Format( "{0:X2}", b );
        }
    }
}
