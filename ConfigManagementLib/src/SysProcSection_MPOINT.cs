/*
 * Holds the !MPOINT section: a timestamp, three doubles A, B and C, a spectral-average count, a
 * re-home count and a list of point records, each with an X and Y grid position, an angle and a
 * depth. Parse reads one header line and then one record per line until the end of the text or the
 * '!' of the next section. ToString writes the same layout back after sorting the records by row
 * and then column. The section's IsModified combines its own flag with the list's flag, so a
 * change to a scalar property or to the list marks the section modified. Clear installs a single
 * default point, while ClearAll installs fifteen points in three rows of five.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_MPOINT : SysProcSectionBase
    {
        private System.DateTime _updated;
        private double _A;
        private double _B;
        private double _C;
        /// <summary>
        /// Its range of 0 to 10000 is checked only by the value constructor. Parse and the setter
        /// store it unchecked.
        /// </summary>
        private uint _spectralAverages;
        /// <summary>
        /// Its range of 0 to 65535 is checked only by the value constructor. Parse and the setter
        /// store it unchecked.
        /// </summary>
        private uint _reHomeCount;
        /// <summary>
        /// The constructor and Parse keep each record's XPos and YPos in 0..9, Angle in 0..3736 and
        /// Depth in 0..20.
        /// </summary>
        private ModifiedList<MPointRecord> _mpoints = new ModifiedList<MPointRecord>();

        public SysProcSection_MPOINT()
        {
            Clear();
        }

        /// <summary>
        /// Keeps the passed list object itself rather than a copy, then runs the same per-record
        /// range checks as Parse. The number of records is not checked here.
        /// </summary>
        public SysProcSection_MPOINT(
            System.DateTime updated, double A, double B, double C, uint averages, uint rehome, ModifiedList<MPointRecord> mpoints)
        {
            _updated = updated;
            _A = A;
            _B = B;
            _C = C;
            _spectralAverages = averages;
            _reHomeCount = rehome;
            _mpoints = mpoints;

            Validate.CheckRange(_spectralAverages, 0u, 10000u);
            Validate.CheckRange(_reHomeCount, 0u, 65535u);
            foreach (MPointRecord m in _mpoints)
            {
                // These are the same per-record bounds Parse applies, so a constructed section and
                // a parsed one accept the same points.
                Validate.CheckRange(m.XPos, 0u, 9u);
                Validate.CheckRange(m.YPos, 0u, 9u);
                Validate.CheckRange(m.Angle, 0u, 3736u);
                Validate.CheckRange(m.Depth, 0u, 20u);
            }
        }

        public override string SectionName
        {
            get
            {
                return "!MPOINT";
            }
        }

        //!MPOINT generate
        //<S>mpoint.generate</S><N> </N>
        //<D>M</D><D>POINT</D><D>.</D><D>CAL</D>
        //<D>,</D>
        //<D>1/1/77</D><D> </D><D>00</D><D>:</D><D>00</D><D>:</D><D>00</D>
        //<D>,</D>
        //<D>0.0000</D>
        //<D>,</D>
        //<D>0.9000</D>
        //<D>,</D>
        //<D>0.0000</D>
        //<D>,</D>
        //<D>5000</D>
        //<D>,</D>
        //<D>100</D>
        //<N> </N>
        //<D>2</D><D>,</D><D>0</D><D>,</D><D>1868</D><D>,</D><D>5</D>
        internal override void Parse(string file, ref int offset)
        {
            // After the section name and its line end, the six comma-separated header values are
            // read in the order ToString writes them: date, A, B, C, averages, re-home count.
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            _updated = ParseDateTime(file, ref offset);
            ParseComma(file, ref offset);
            _A = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            _B = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            _C = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            _spectralAverages = ParseUInt(file, ref offset);
            ParseComma(file, ref offset);
            _reHomeCount = ParseUInt(file, ref offset);
            ParseNL(file, ref offset);
            // A fresh list replaces the old one, so points left by Clear or by an earlier parse
            // are dropped.
            _mpoints = new ModifiedList<MPointRecord>();
            // At least one record is always read, because the loop tests for the end only after a
            // record and its line end have been consumed.
            for (; ; )
            {
                uint x = ParseUInt(file, ref offset);
                Validate.CheckRange(x, 0u, 9u);
                ParseComma(file, ref offset);
                uint y = ParseUInt(file, ref offset);
                Validate.CheckRange(y, 0u, 9u);
                ParseComma(file, ref offset);
                uint angle = ParseUInt(file, ref offset);
                Validate.CheckRange(angle, 0u, 3736u);
                ParseComma(file, ref offset);
                uint depth = ParseUInt(file, ref offset);
                Validate.CheckRange(depth, 0u, 20u);
                ParseNL(file, ref offset);
                _mpoints.Add(new MPointRecord(x, y, angle, depth));
                // The offset now sits at the start of the next line. Reaching the end of the text
                // or a '!' that opens the next section ends the point list.
                if (offset == file.Length || file[offset] == '!')
                {
                    break;
                }
                // This check runs only when another record follows, just before that record is
                // read, and sees the number of records already added.
                Validate.CheckRange(_mpoints.Count, 0, 15);
            }
        }

        /// <summary>
        /// The clone receives its own copy of the point list and of each point in it.
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            ModifiedList<MPointRecord> points = new ModifiedList<MPointRecord>();
            foreach (MPointRecord m in _mpoints)
            {
                points.Add(new MPointRecord(m));
            }
            // Carries the source list's modified state over, so the clone reports the same
            // IsModified for its points as the original.
            points.IsModified = _mpoints.IsModified;
            SysProcSection_MPOINT s = new SysProcSection_MPOINT(
                _updated, _A, _B, _C, _spectralAverages, _reHomeCount, points);
            return s;
        }

        public override bool IsModified
        {
            // The section is modified if either its own flag or the list's flag is set. The setter
            // writes both flags, so setting false also clears the list's flag.
            get { return isModified_ || _mpoints.IsModified; }
            set 
            {
                isModified_ = value; 
                _mpoints.IsModified = value; 
            }
        }
                
        /// <summary>
        /// Resets the header to defaults and leaves one point at X 2, Y 0, angle 1868, depth 5, the
        /// same values as the template above Parse. The default constructor calls it, and it does
        /// not change IsModified.
        /// </summary>
        public sealed override void Clear()
        {
            //Clear all settings
            _updated = Constants.ElnonoEpoch;
            _A = 0.0;
            _B = 0.9;
            _C = 0.0;
            _spectralAverages = 5000;
            _reHomeCount = 100;

            _mpoints = new ModifiedList<MPointRecord>();

            // A new list is built rather than the old one being cleared, so a list still held by a
            // caller keeps its points.
            _mpoints.Add(new MPointRecord(0x2, 0x0, 1868, 5));
        }

        /// <summary>
        /// Uses the same header defaults as Clear but installs fifteen points. Each of rows Y 0, 1
        /// and 2 gets X 0 to 4. Angles step by 934 from 0 to 3736, the top of the Angle range, and
        /// depths are 5, 8 and 11 per row. Unlike Clear, neither constructor calls it.
        /// </summary>
        public void ClearAll()
        {
            //Clear all settings
            _updated = Constants.ElnonoEpoch;
            _A = 0.0;
            _B = 0.9;
            _C = 0.0;
            _spectralAverages = 5000;
            _reHomeCount = 100;

            //15 condition points (mpoints)
            _mpoints = new ModifiedList<MPointRecord>();

            //Pulse dial
            _mpoints.Add(new MPointRecord(0x0, 0x0, 0, 5));
            _mpoints.Add(new MPointRecord(0x1, 0x0, 934, 5));
            _mpoints.Add(new MPointRecord(0x2, 0x0, 1868, 5));
            _mpoints.Add(new MPointRecord(0x3, 0x0, 2802, 5));
            _mpoints.Add(new MPointRecord(0x4, 0x0, 3736, 5));

            //ETM
            _mpoints.Add(new MPointRecord(0x0, 0x1, 0, 8));
            _mpoints.Add(new MPointRecord(0x1, 0x1, 934, 8));
            _mpoints.Add(new MPointRecord(0x2, 0x1, 1868, 8));
            _mpoints.Add(new MPointRecord(0x3, 0x1, 2802, 8));
            _mpoints.Add(new MPointRecord(0x4, 0x1, 3736, 8));

            //Tone dialing/CPWs
            _mpoints.Add(new MPointRecord(0x0, 0x2, 0, 11));
            _mpoints.Add(new MPointRecord(0x1, 0x2, 934, 11));
            _mpoints.Add(new MPointRecord(0x2, 0x2, 1868, 11));
            _mpoints.Add(new MPointRecord(0x3, 0x2, 2802, 11));
            _mpoints.Add(new MPointRecord(0x4, 0x2, 3736, 11));

        }

        public System.DateTime Updated
        {
            get
            {
                return _updated;
            }
            set
            {
                // As with every setter in this class, IsModified becomes true only when the value
                // differs, and through the override that also marks the point list.
                if (value != _updated)
                {
                    _updated = value;
                    IsModified = true;
                }
            }
        }

        public double A
        {
            get
            {
                return _A;
            }
            set
            {
                // Compared with != on doubles, so assigning NaN always counts as a change.
                if (value != _A)
                {
                    _A = value;
                    IsModified = true;
                }
            }
        }

        public double B
        {
            get
            {
                return _B;
            }
            set
            {
                if (value != _B)
                {
                    _B = value;
                    IsModified = true;
                }
            }
        }

        public double C
        {
            get
            {
                return _C;
            }
            set
            {
                if (value != _C)
                {
                    _C = value;
                    IsModified = true;
                }
            }
        }

        public uint SpectralAverages
        {
            get
            {
                return _spectralAverages;
            }
            set
            {
                // Unlike the value constructor, this setter applies no range check.
                if (value != _spectralAverages)
                {
                    _spectralAverages = value;
                    IsModified = true;
                }
            }
        }

        public uint ReHomeCount
        {
            get
            {
                return _reHomeCount;
            }
            set
            {
                if (value != _reHomeCount)
                {
                    _reHomeCount = value;
                    IsModified = true;
                }
            }
        }

        //MPOINT condition points
        public ModifiedList<MPointRecord> MPoints
        {
            get
            {
                return _mpoints;
            }
            set
            {
                // Compares references, so assigning another list with equal contents still marks
                // the section modified. The new list is stored, not copied.
                if (value != _mpoints)
                {
                    _mpoints = value;
                    IsModified = true;
                }
            }
        }

        //Serialize
        public override string ToString()
        {
            // The first line is the section name, the second holds the six header values, and one
            // line per point follows.
            string s = SectionName + "\n";
            //<D>M</D><D>POINT</D><D>.</D><D>CAL</D>
            //<D>,</D>
            //<D>1/1/77</D><D> </D><D>00</D><D>:</D><D>00</D><D>:</D><D>00</D>
            //<D>,</D>
            //<D>0.0000</D>
            //<D>,</D>
            //<D>0.9000</D>
            //<D>,</D>
            //<D>0.0000</D>
            //<D>,</D>
            //<D>5000</D>
            //<D>,</D>
            //<D>100</D>
            //<N> </N>
            s += String.Format("{0},{1},{2},{3},{4},{5}\n", ConfigFormat.FormatDateTime(_updated), 
                ConfigFormat.FormatDataValueDouble(_A), ConfigFormat.FormatDataValueDouble(_B), 
                ConfigFormat.FormatDataValueDouble(_C), _spectralAverages, _reHomeCount);

            // Sorting by YPos and then XPos fixes the output order. For example, point (4,0) is
            // written before (0,1) whatever order the list held.
            _mpoints.Sort();
            foreach (MPointRecord m in _mpoints)
            {
                //<D>2</D><D>,</D><D>0</D><D>,</D><D>1868</D><D>,</D><D>5</D>
                s += String.Format("{0},{1},{2},{3}\n", m.XPos, m.YPos, m.Angle, m.Depth);
            }
            return s;
        }

        public static bool operator ==(SysProcSection_MPOINT a, SysProcSection_MPOINT b)
        {
            if (((object)a == null) && ((object)b == null))
            {
                return true;
            }
            if (((object)a == null) || (object)b == null)
            {
                return false;
            }
            // List equality is delegated to the list's Equals. The timestamp, the three doubles
            // and the two counts are compared exactly.
            return ((a._mpoints.Equals(b._mpoints))
                && (a._updated == b._updated)
                && (a._A == b._A)
                && (a._B == b._B)
                && (a._C == b._C)
                && (a._spectralAverages == b._spectralAverages)
                && (a._reHomeCount == b._reHomeCount)
                );
        }
        public static bool operator !=(SysProcSection_MPOINT a, SysProcSection_MPOINT b)
        {
            return !(a == b);
        }
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_MPOINT))
            {
                return false;
            }
            return this == (SysProcSection_MPOINT)obj;
        }
        public override int GetHashCode()
        {
            // Hashes only the list, the timestamp and A, B and C. The two counts are left out of
            // the hash even though == compares them.
            return _mpoints.GetHashCode()
                ^ _updated.GetHashCode()
                ^ _A.GetHashCode()
                ^ _B.GetHashCode()
                ^ _C.GetHashCode();
        }

        /// <summary>
        /// A single point with a grid position, an angle and a depth. Ordering looks only at the
        /// position, while equality looks at all four values.
        /// </summary>
        public class MPointRecord: IEquatable<MPointRecord>, IComparable<MPointRecord>, IComparable
        {
            private uint _xpos;
            private uint _ypos;
            private uint _angle;
            private uint _depth;

            /// <summary>
            /// The property setters set it when a value changes, and the copy constructor carries
            /// it over. Equals and the hash ignore it.
            /// </summary>
            public bool IsModified { get; set;}

            public MPointRecord(uint xpos, uint ypos, uint angle, uint depth)
            {
                _xpos = xpos;
                _ypos = ypos;
                _angle = angle;
                _depth = depth;
                IsModified = false;
            }

            /// <summary>
            /// Copy constructor used by Clone. It copies the four values and the modified flag
            /// without re-checking ranges.
            /// </summary>
            public MPointRecord(MPointRecord m)
            {
                _xpos = m._xpos;
                _ypos = m._ypos;
                _angle = m._angle;
                _depth = m._depth;
                IsModified = m.IsModified;
            }

            public uint XPos
            {
                get
                {
                    return _xpos;
                }
                set
                {
                    // The flag is set only for a differing value. This and the other three setters
                    // do no range checking.
                    if (value != _xpos)
                    {
                        _xpos = value;
                        IsModified = true;
                    }
                }
            }

            public uint YPos
            {
                get
                {
                    return _ypos;
                }
                set
                {
                    if (value != _ypos)
                    {
                        _ypos = value;
                        IsModified = true;
                    }
                }
            }

            public uint Angle
            {
                get
                {
                    return _angle;
                }
                set
                {
                    if (value != _angle)
                    {
                        _angle = value;
                        IsModified = true;
                    }
                }
            }

            public uint Depth
            {
                get
                {
                    return _depth;
                }
                set
                {
                    if (value != _depth)
                    {
                        _depth = value;
                        IsModified = true;
                    }
                }
            }

            /// <summary>
            /// Value equality on the four coordinates. A null argument gives false.
            /// </summary>
            public bool Equals(MPointRecord other)
            {
                if (other == null)
                {
                    return false;
                }

                return ((_xpos.Equals(other._xpos))
                    && (_ypos.Equals(other._ypos))
                    && (_angle.Equals(other._angle))
                    && (_depth.Equals(other._depth))
                    );
            }
            public override bool Equals(object obj)
            {
                MPointRecord m = obj as MPointRecord;
                if (m == null)
                {
                    return false;
                }
                return Equals(m);
            }

            public static bool operator ==(MPointRecord a, MPointRecord b)
            {
                // If both are null, or both are same instance, return true.
                if (Object.ReferenceEquals(a, b))
                {
                    return true;
                }

                // If one is null, but not both, return false.
                if (((object)a == null) || ((object)b == null))
                {
                    return false;
                }

                return a.Equals(b);
            }
            public static bool operator !=(MPointRecord a, MPointRecord b)
            {
                return !(a == b);
            }

            /// <summary>
            /// XOR of the four value hashes, matching the fields Equals compares.
            /// </summary>
            public override int GetHashCode()
            {
                return _xpos.GetHashCode()
                    ^ _ypos.GetHashCode()
                    ^ _angle.GetHashCode()
                    ^ _depth.GetHashCode()
                    ;
            }

            //for sorting
            public int CompareTo(MPointRecord other)
            {
                // Orders by row (YPos) first and column (XPos) second. Angle and Depth are
                // ignored, so two records at the same position compare as 0 even when Equals is
                // false. A null other throws NullReferenceException on other.YPos.
                if (YPos < other.YPos)
                {
                    return -1;
                }
                if (YPos > other.YPos)
                {
                    return 1;
                }
                return XPos.CompareTo(other.XPos);
            }

            /// <summary>
            /// Any argument that is not a record, null included, raises InvalidOperationException.
            /// </summary>
            public int CompareTo(object obj)
            {
                if (!(obj is MPointRecord))
                {
                    throw new System.InvalidOperationException("CompareTo: Not a MPointRecord");
                }
                return this.CompareTo((MPointRecord)obj);
            }

            /// <summary>
            /// Calls CompareTo on n1, so a null left operand throws. Equal positions make both &lt;
            /// and &gt; false.
            /// </summary>
            public static bool operator <(MPointRecord n1, MPointRecord n2)
            {
                return n1.CompareTo(n2) < 0;
            }

            public static bool operator >(MPointRecord n1, MPointRecord n2)
            {
                return n1.CompareTo(n2) > 0;
            }
        } //MPointRecord
    }
}
