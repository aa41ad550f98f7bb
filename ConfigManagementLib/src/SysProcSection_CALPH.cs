/*
 * Holds the three records of the "!CALPH" configuration section, tagged 4, 7 and 10, each made of
 * a double value, a 16-bit raw count and a calibration time. Parse reads the section from
 * configuration text by moving a shared offset through the base-class parse helpers. ToString
 * writes the same layout back, and Clone rebuilds a copy through the nine-argument constructor.
 * Property setters raise IsModified only when a value actually changes. Equality and hashing cover
 * all nine fields, so two instances match only when every record matches.
 */
using System;
using ConfigManagementSPALib;
using LorsaNor;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// !CALPH section
    /// </summary>
    public class SysProcSection_CALPH : SysProcSectionBase
    {
        #region Section Name Constants

        /// <summary>
        /// Section name
        /// </summary>
        public override string SectionName { get { return "!CALPH"; } }

        #endregion

        #region Construction

        /// <summary>
        /// Construction
        /// </summary>
        public SysProcSection_CALPH()
        {
            // Starts every record at a zero value, a zero count and DateTime.MinValue; because
            // Clear is sealed here, this constructor always runs this class's version of it.
            Clear();
        }

        /// <summary>
        /// Construction with component values
        /// </summary>
        public SysProcSection_CALPH(double buffer4Value, UInt16 buffer4RawCount, DateTime buffer4CalTime,
                                    double buffer7Value, UInt16 buffer7RawCount, DateTime buffer7CalTime,
                                    double buffer10Value, UInt16 buffer10RawCount, DateTime buffer10CalTime)
        {
            // Fields are assigned directly with no range checks, so any value passed in is kept as
            // given.
            _buffer4Value = buffer4Value;
            _buffer4RawCount = buffer4RawCount;
            _buffer4CalTime = buffer4CalTime;

            _buffer7Value = buffer7Value;
            _buffer7RawCount = buffer7RawCount;
            _buffer7CalTime = buffer7CalTime;

            _buffer10Value = buffer10Value;
            _buffer10RawCount = buffer10RawCount;
            _buffer10CalTime = buffer10CalTime;
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Parse !CALPH section.
        /// Sets internal data from configuration text.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            // Expects the section name on its own line. Each helper consumes its token and moves
            // offset past it, so the order of calls must match the text exactly.
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // Records are read in the fixed order 4, 7, 10 and carry no tags in the text, so
            // swapping two record lines in the file swaps their data between buffers.
            _buffer4Value = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            // The raw count is stored as UInt16, so it can hold only 0 to 65535.
            _buffer4RawCount = ParseUShort(file, ref offset);
            ParseComma(file, ref offset);
            _buffer4CalTime = ParseDateTime(file, ref offset);
            // Each record line is value, comma, raw count, comma, time, then a newline before the
            // next record begins.
            ParseNL(file, ref offset);

            _buffer7Value = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            _buffer7RawCount = ParseUShort(file, ref offset);
            ParseComma(file, ref offset);
            _buffer7CalTime = ParseDateTime(file, ref offset);
            ParseNL(file, ref offset);

            _buffer10Value = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            _buffer10RawCount = ParseUShort(file, ref offset);
            ParseComma(file, ref offset);
            _buffer10CalTime = ParseDateTime(file, ref offset);
            // The last newline leaves offset just past this section, where parsing of any
            // following text can continue.
            ParseNL(file, ref offset);
        }

        /// <summary>
        /// Make a copy of the object
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            // Arguments follow the constructor's order of value, count and time for each record.
            // All nine are value types, so the copy shares no state with the original.
            return new SysProcSection_CALPH(_buffer4Value, _buffer4RawCount, _buffer4CalTime, _buffer7Value, _buffer7RawCount, _buffer7CalTime, _buffer10Value, _buffer10RawCount, _buffer10CalTime);
        }

        /// <summary>
        /// Convert internal data to text for eventual output to file
        /// </summary>
        public override string ToString()
        {
            // Writes the section name line, then one line per record in the order 4, 7, 10 that
            // Parse expects. Every line, the last included, ends with "\n".
            return SectionName + "\n" +
                   ConfigFormat.FormatDataValueDouble(_buffer4Value) + "," + _buffer4RawCount.ToString() + "," + ConfigFormat.FormatDateTime(_buffer4CalTime) + "\n" +
                   ConfigFormat.FormatDataValueDouble(_buffer7Value) + "," + _buffer7RawCount.ToString() + "," + ConfigFormat.FormatDateTime(_buffer7CalTime) + "\n" +
                   ConfigFormat.FormatDataValueDouble(_buffer10Value) + "," + _buffer10RawCount.ToString() + "," + ConfigFormat.FormatDateTime(_buffer10CalTime) + "\n";

        }

        #endregion

        #region Data Members

        /// <summary>
        /// Buffer values
        /// </summary>
        private double _buffer4Value;
        /// <summary>
        /// Each group below holds one field per record; the fields for 7 and 10 share the summary
        /// of the field for 4 above them.
        /// </summary>
        private double _buffer7Value;
        private double _buffer10Value;

        /// <summary>
        /// Buffer raw counts
        /// </summary>
        private UInt16 _buffer4RawCount;
        private UInt16 _buffer7RawCount;
        private UInt16 _buffer10RawCount;

        /// <summary>
        /// Buffer calibration times
        /// </summary>
        private DateTime _buffer4CalTime;
        private DateTime _buffer7CalTime;
        private DateTime _buffer10CalTime;

        /// <summary>
        /// Clear internal data
        /// </summary>
        public sealed override void Clear()
        {
            // Resets only the nine record fields and leaves IsModified as it was.
            _buffer4Value = 0.0;
            _buffer4RawCount = 0;
            // Times fall back to DateTime.MinValue, the earliest value DateTime can hold.
            _buffer4CalTime = DateTime.MinValue;

            _buffer7Value = 0.0;
            _buffer7RawCount = 0;
            _buffer7CalTime = DateTime.MinValue;

            _buffer10Value = 0.0;
            _buffer10RawCount = 0;
            _buffer10CalTime = DateTime.MinValue;
        }

        /// <summary>
        /// CALPH.Buffer4Value
        /// </summary>
        public double Buffer4Value { get { return _buffer4Value; } set { if (value != _buffer4Value) { _buffer4Value = value; IsModified = true; } } }

        /// <summary>
        /// CALPH.Buffer7Value
        /// </summary>
        public double Buffer7Value { get { return _buffer7Value; } set { if (value != _buffer7Value) { _buffer7Value = value; IsModified = true; } } }

        /// <summary>
        /// CALPH.Buffer10Value
        /// </summary>
        public double Buffer10Value { get { return _buffer10Value; } set { if (value != _buffer10Value) { _buffer10Value = value; IsModified = true;} } }

        /// <summary>
        /// CALPH.Buffer4RawCount
        /// </summary>
        public UInt16 Buffer4RawCount { get { return _buffer4RawCount; } set { if (value != _buffer4RawCount) { _buffer4RawCount = value; IsModified = true; } } }

        /// <summary>
        /// CALPH.Buffer7RawCount
        /// </summary>
        public UInt16 Buffer7RawCount { get { return _buffer7RawCount; } set { if (value != _buffer7RawCount) { _buffer7RawCount = value; IsModified = true; } } }

        /// <summary>
        /// CALPH.Buffer10RawCount
        /// </summary>
        public UInt16 Buffer10RawCount { get { return _buffer10RawCount; } set { if (value != _buffer10RawCount) { _buffer10RawCount = value; IsModified = true;} } }

        /// <summary>
        /// CALPH.Buffer4CalTime
        /// </summary>
        public DateTime Buffer4CalTime { get { return _buffer4CalTime; } set { if (value != _buffer4CalTime) { _buffer4CalTime = value; IsModified = true; } } }

        /// <summary>
        /// CALPH.Buffer7CalTime
        /// </summary>
        public DateTime Buffer7CalTime { get { return _buffer7CalTime; } set { if (value != _buffer7CalTime) { _buffer7CalTime = value; IsModified = true; } } }

        /// <summary>
        /// CALPH.Buffer10CalTime
        /// </summary>
        public DateTime Buffer10CalTime { get { return _buffer10CalTime; } set { if (value != _buffer10CalTime) { _buffer10CalTime = value; IsModified = true; } } }

        #endregion

        #region Operators

        /// <summary>
        /// Compare two objects for equality (same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator ==(SysProcSection_CALPH a, SysProcSection_CALPH b)
        {
            // Two nulls count as equal and a single null as unequal. Returning early here means
            // the field reads below never dereference null.
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
            // Values are compared with == and must match exactly, so 7.0 and 7.0000001 make the
            // sections unequal. Times must also match to the tick.
            return
                (a._buffer4Value == b._buffer4Value) &&
                (a._buffer4RawCount == b._buffer4RawCount) &&
                (a._buffer4CalTime == b._buffer4CalTime) &&

                (a._buffer7Value == b._buffer7Value) &&
                (a._buffer7RawCount == b._buffer7RawCount) &&
                (a._buffer7CalTime == b._buffer7CalTime) &&

                (a._buffer10Value == b._buffer10Value) &&
                (a._buffer10RawCount == b._buffer10RawCount) &&
                (a._buffer10CalTime == b._buffer10CalTime);
        }

        /// <summary>
        /// Compare two objects for inequality (not same data values)
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool operator !=(SysProcSection_CALPH a, SysProcSection_CALPH b)
        {
            // Defined as the exact negation of ==, so the two operators can never disagree.
            return !(a == b);
        }

        /// <summary>
        /// Base class equals override
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(System.Object obj)
        {
            // if parameter cannot be cast to SysProcSection_CALPH return false:
            if (!(obj is SysProcSection_CALPH)) return false;

            // else return value based on values, not reference equality
            return this == (SysProcSection_CALPH)obj;
        }

        /// <summary>
        /// Base class GetHashCode override
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XORs the hashes of all nine fields, so equal sections always give equal hashes.
            // Because XOR ignores order, swapping the data of records 4 and 7 leaves the hash
            // unchanged.
            return
                _buffer4Value.GetHashCode() ^
                _buffer4RawCount.GetHashCode() ^ 
                _buffer4CalTime.GetHashCode() ^

                _buffer7Value.GetHashCode() ^
                _buffer7RawCount.GetHashCode() ^
                _buffer7CalTime.GetHashCode() ^

                _buffer10Value.GetHashCode() ^
                _buffer10RawCount.GetHashCode() ^
                _buffer10CalTime.GetHashCode();  

        }

        #endregion
    }
}
