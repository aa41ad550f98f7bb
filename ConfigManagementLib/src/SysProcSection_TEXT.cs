/*
 * Stores one unsigned 16-bit interval under "!TEXT". Parse reads it with ParseUShort, and ToString
 * writes the header line followed by the number. The UInt16 type itself limits the value to
 * 0..65535, so no other range check appears. The setter raises IsModified only when the value
 * changes. Equality and hashing rely on the interval alone.
 */
namespace ConfigManagementLib
{
    using System;

    public class SysProcSection_TEXT : SysProcSectionBase
    {
        private UInt16 _Interval = 0;

        public SysProcSection_TEXT()
        {
            Clear();
        }

        /// <summary>
        /// Stores the value without calling Clear and leaves the modified flag alone.
        /// </summary>
        public SysProcSection_TEXT(UInt16 Interval)
        {
            _Interval = Interval;
        }

        public override string SectionName { get { return "!TEXT"; } }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // Written to the field rather than the property, so parsing does not mark the section
            // modified.
            _Interval = ParseUShort(file, ref offset);
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_TEXT(_Interval);
        }

        public sealed override void Clear()
        {
            _Interval = 0;
        }

        public UInt16 Interval
        {
            get { return _Interval; }
            set
            {
                if (value != _Interval)
                {
                    _Interval = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            return SectionName + "\n" + _Interval.ToString() + "\n";
        }

        public static bool operator ==(SysProcSection_TEXT a, SysProcSection_TEXT b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return (a._Interval == b._Interval);
        }
        public static bool operator !=(SysProcSection_TEXT a, SysProcSection_TEXT b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_TEXT)) return false; return this == (SysProcSection_TEXT)obj;
        }
        public override int GetHashCode()
        {
            return (_Interval.GetHashCode());
        }

    }
}
