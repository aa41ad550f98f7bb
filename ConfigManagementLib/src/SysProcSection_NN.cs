/*
 * Holds the !NN section: one quoted string, the node name, on the line after the section name.
 * Parse reads it with ParseQStr, passing 37 as an extra argument, and ToString writes it back with
 * FormatQStr. Clear sets an empty string. The setter raises IsModified only on a change, and
 * equality and hashing use the name alone.
 */
namespace ConfigManagementLib
{
    public class SysProcSection_NN : SysProcSectionBase
    {
        private string nodeName_;

        public SysProcSection_NN()
        {
            Clear();
        }

        public SysProcSection_NN(string nodeName)
        {
            // Stores the string as given, with no length or null check. Clone uses this
            // constructor.
            nodeName_ = nodeName;
        }

        public override string SectionName
        {
			get
            {
				return "!NN";
            }
        }

        //'!NN'
        //"NODE1"
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            nodeName_ = ParseQStr(file, ref offset,37);
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_NN(nodeName_);
	    }

        public sealed override void Clear()
        {
            nodeName_ = "";
        }

        public string NodeName
        {
            get
            {
                return nodeName_;
            }
            set
            {
                // String != is ordinal and case-sensitive, so a change only in letter case still
                // marks the section modified.
                if (value != nodeName_)
                {
                    nodeName_ = value;
                    IsModified = true;
                }
            }
        }

        public override string ToString()
        {
            return SectionName + "\n"
                    + ConfigFormat.FormatQStr(nodeName_) + "\n";
        }

        public static bool operator ==(SysProcSection_NN a, SysProcSection_NN b)
        {
            if (((object)a == null) && ((object)b == null))            
            {
                return true;
            }
            if (((object)a == null) || ((object)b == null))            
            {
                return false;
            }
            // Ordinal, case-sensitive string equality. Two null names compare equal.
            return ((a.nodeName_ == b.nodeName_)
                );
        }
        public static bool operator !=(SysProcSection_NN a, SysProcSection_NN b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_NN))            
            {
                return false;
            }
            return this == (SysProcSection_NN)obj;
        }
        public override int GetHashCode()
        {
            return nodeName_.GetHashCode()
                ;
        }

    }
}
