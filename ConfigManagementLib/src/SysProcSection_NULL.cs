/*
 * Represents the "!NULL" section, which carries no data. Parse consumes only its name line,
 * ToString writes just the name and a newline, and Clone returns a fresh instance.
 */
using System;

namespace ConfigManagementLib
{
    public class SysProcSection_NULL : SysProcSectionBase
    {
        public SysProcSection_NULL()
        {
            Clear();
        }

        public override string SectionName
        {
            get { return "!NULL"; }
        }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);

            ParseNL(file, ref offset);
        }

        override public SysProcSectionBase Clone()
        {
            return new ConfigManagementLib.SysProcSection_NULL();
        }

        sealed public override void Clear()
        {
        }

        override public string ToString()
        {
            return SectionName + "\n";
        }

        /// <summary>
        /// With no state to compare, any two non-null instances are equal. The hash comes from the
        /// fixed name, so equal instances hash alike.
        /// </summary>
        static public bool operator ==(SysProcSection_NULL a, SysProcSection_NULL b)
        {
            if ((Object)a == null && (Object)b == null)
                return true;
            if ((Object)a == null || (Object)b == null)
                return false;

            return true;
        }

        static public bool operator !=(SysProcSection_NULL a, SysProcSection_NULL b)
        {
            return !(a == b);
        }

        override public bool Equals(object obj)
        {
            if (!(obj is SysProcSection_NULL))
                return false;
            else
                return this == (SysProcSection_NULL)obj;
        }

        override public int GetHashCode()
        {
            return SectionName.GetHashCode();
        }
    }
}
