/*
 * Holds the "!OCN" section: a name line followed by one quoted string. Parse reads that string
 * into ocName_, and ToString writes it back quoted through ConfigFormat.FormatQStr. Equality and
 * hash depend only on that string.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_OCN : SysProcSectionBase
    {
        string ocName_;

        public SysProcSection_OCN()
        {
            Clear();
        }

        /// <summary>
        /// Takes the name as given, with no check. Clone uses this constructor to copy the name.
        /// </summary>
        public SysProcSection_OCN(string ocName)
        {
            ocName_ = ocName;
        }

        public override string SectionName
        {
            get { return "!OCN"; }
        }

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);

            ParseNL(file, ref offset);

            ocName_ = ParseQStr(file, ref offset, 37);

            ParseNL(file, ref offset);
        }

        override public SysProcSectionBase Clone()
        {
            return new ConfigManagementLib.SysProcSection_OCN(ocName_);
        }

        sealed public override void Clear()
        {
            ocName_ = "";
        }

        public string OCName
        {
            get { return ocName_; }
            // Stored only when different, which raises IsModified. No length or content check runs
            // here.
            set {
                if (value != ocName_)
                {
                    ocName_ = value;
                    IsModified = true;
                }
            }
        }

        override public string ToString()
        {
            return SectionName + "\n" + ConfigFormat.FormatQStr(ocName_) + "\n";
        }

        /// <summary>
        /// Ordinal string comparison of the names. Two nulls are equal; one null is not.
        /// </summary>
        static public bool operator ==(SysProcSection_OCN a, SysProcSection_OCN b)
        {
            if ((Object)a == null && (Object)b == null)
                return true;
            if ((Object)a == null || (Object)b == null)
                return false;

            return a.ocName_ == b.ocName_;
        }

        static public bool operator !=(SysProcSection_OCN a, SysProcSection_OCN b)
        {
            return !(a == b);
        }

        override public bool Equals(object obj)
        {
            if (!(obj is SysProcSection_OCN))
                return false;
            else
                return this == (SysProcSection_OCN)obj;
        }

        override public int GetHashCode()
        {
            return ocName_.GetHashCode();
        }
    }
}
