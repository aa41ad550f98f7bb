/*
 * Holds the !MPOINTCACHE section as a raw byte block that may be null. Parse reads a decimal byte
 * count, a comma and then that many hex bytes. ToString writes the count and the bytes back, and
 * writes "0," for a null block, which parses back as an empty section. Equality compares the
 * bytes' contents, while the setter and Clone work with the array reference.
 */
using System;
using System.Linq;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_MPOINTCACHE : SysProcSectionBase	
    {
        /// <summary>
        /// Null after Clear. The getter returns this same array object, and clones share it.
        /// </summary>
        private Byte[] _mpointDiagFile;

        public SysProcSection_MPOINTCACHE()
        {
            Clear();
        }

        /// <summary>
        /// Stores the array reference as given, and Clone relies on this. No length or content
        /// check is made.
        /// </summary>
        public SysProcSection_MPOINTCACHE(Byte[] mpointDiagFile)
        {
            _mpointDiagFile = mpointDiagFile;
        }

        public override string SectionName
        {
            get
            {
               return "!MPOINTCACHE"; 
            }
        }

        // !MPOINTCACHE
        // 0

        // !MPOINTCACHE
        // 3146,00,01,00,FF,FF,01,00,43,04,27,03,43,04,7F,03,BE,01,00,00,00,00,02,00,00,00,E9,07,4A,00,41,00,01,00,46,04,27,03,46,04,CC,07,6B,0C,CC,07,2B,07,B8,0B,2B,07,46,0A,6B,0C,46,0A,02,00,42,04,28,03,42,04,4B,07,81,08,4B,07,94,03,01,00,00,00,02,00,00,00,32,07,5B,00,CE,00,01,00,44,04,B8,08,44,04,2D,05,7D,03,5C,02,96,06,5C,02,4C,04,1B,02,96,06,60,05,02,00,3F,04,B7,08,3F,04,3E,05,1D,01,44,04,87,0A,44,04,7D,07,EB,05,96,06,7D,07,56,03,CC,07,31,07

        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // A count of zero or less allocates nothing and the byte loop does not run, so the
            // field keeps its earlier value, which is null after Clear.
            int size = ParseInt(file, ref offset);
            if (size > 0)
            {
                _mpointDiagFile = new byte[size];
            }
            // The comma after the count is consumed even for a zero count, matching the "0," that
            // ToString writes.
            ParseComma(file, ref offset);

            for (int i=0;i<size;i++)
            {
                _mpointDiagFile[i] = ParseHexByte(file, ref offset);
            }
            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            // Passes the same array reference, so the clone and the original share one byte block.
            return new SysProcSection_MPOINTCACHE(_mpointDiagFile);
        }

        public sealed override void Clear()
        {
            _mpointDiagFile = null;
        }

        public Byte[] MPointDiagFile
        {
            get
            {
                return _mpointDiagFile;
            }
            set
            {
                // Compares references, so assigning a different array holding the same bytes still
                // marks the section modified.
                if (value != _mpointDiagFile)
                {
                    _mpointDiagFile = value;
                    IsModified = true;
                }
            }
        }

        //Serialize
        public override string ToString()
        {
            string s = SectionName + "\n";
            if (_mpointDiagFile == null)
            {
                s += "0,";
            }
            else
            {
                // The count written here is what Parse reads back to size its array before reading
                // the bytes.
                s += _mpointDiagFile.Length.ToString();
                s += ",";
                for (int i = 0; i < _mpointDiagFile.Length; i++)
                {
                    s += ConfigFormat.FormatHexByte(_mpointDiagFile[i]);
                }
            }

            s += "\n";
            return s;
        }

        public static bool operator ==(SysProcSection_MPOINTCACHE a, SysProcSection_MPOINTCACHE b)
        {
            if (((object)a == null) && ((object)b == null))            
            {
                return true;
            }
            if ((object)a == null || (object)b == null)            
            {
                return false;
            }
            // Equal when both fields hold the same reference, which covers both being null, or
            // when both are non-null with the same bytes in the same order.
            return 
                (a._mpointDiagFile == b._mpointDiagFile) ||
                (a._mpointDiagFile != null && b._mpointDiagFile != null && a._mpointDiagFile.SequenceEqual(b._mpointDiagFile));
        }
        public static bool operator !=(SysProcSection_MPOINTCACHE a, SysProcSection_MPOINTCACHE b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_MPOINTCACHE))            
            {
                return false;
            }
            return this == (SysProcSection_MPOINTCACHE)obj;
        }
        public override int GetHashCode()
        {
            // A null block hashes to 0; otherwise the hash is the block length.
            if (_mpointDiagFile == null)
            {
                return 0;
            }
            return _mpointDiagFile.Length
                ;
        }

    }
}
