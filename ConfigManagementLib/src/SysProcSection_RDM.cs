using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// Sets the subparms for Viper Drum.
    /// </summary>
    public class SysProcSection_RDM : SysProcSectionBase
    {
        #region Private

        /// <summary>
        /// Section text: name line, then the ultrasonic distance, the laserflow distance and the
        /// horizontal-mount flag, comma separated on one line.
        /// </summary>
        private double _ultrasonicToBottom;
        private double _laserflowToBottom;
        private bool _horizontalMount;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public SysProcSection_RDM()
        {
            Clear();
        }

        /// <summary>
        /// Constructs with specified values.
        /// </summary>
        public SysProcSection_RDM(double usTobottom, double lfToBottom, bool horizontalMount)
        {
            // Stores the values as given; no range check is applied to either distance, here, in
            // Parse or in the setters.
            _ultrasonicToBottom = usTobottom;
            _laserflowToBottom = lfToBottom;
            _horizontalMount = horizontalMount;
        }

        #endregion

        #region Public

        /// <summary>
        /// Gets the name of this SysProc section.
        /// </summary>
        override public string SectionName
        {
            get
            {
                return "!RDM";
            }
        }
        /// <summary>
        /// Parses sys proc file text and populates this class.
        /// </summary>
        override internal void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            // Distances are read with ParseDataValue and written with FormatDataValueDouble; the
            // two must agree for a section to survive a write and a re-read.
            _ultrasonicToBottom = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            _laserflowToBottom = ParseDataValue(file, ref offset);
            ParseComma(file, ref offset);
            _horizontalMount = ParseBool(file, ref offset);

            ParseNL(file, ref offset);
        }

        override public SysProcSectionBase Clone()
        {
            return new SysProcSection_RDM(_ultrasonicToBottom, _laserflowToBottom, _horizontalMount);
        }

        sealed override public void Clear()
        {
            _ultrasonicToBottom = 0;
            _laserflowToBottom = 0;
            _horizontalMount = false;
        }

        public double UltrasonicToBottom
        {
            get { return _ultrasonicToBottom; }
            set
            {
                // Exact double comparison: any difference, however small, marks the section
                // modified.
                if (value != _ultrasonicToBottom)
                {
                    _ultrasonicToBottom = value;
                    IsModified = true;
                }
            }
        }

        public double LaserflowToBottom
        {
            get { return _laserflowToBottom; }
            set
            {
                if (value != _laserflowToBottom)
                {
                    _laserflowToBottom = value;
                    IsModified = true;
                }
            }
        }

        public bool HorizontalMount
        {
            get { return _horizontalMount; }
            set
            {
                if (value != _horizontalMount)
                {
                    _horizontalMount = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Outputs this as a SysProc section.
        /// </summary>
        override public string ToString()
        {
            return
                SectionName + "\n" +
                ConfigFormat.FormatDataValueDouble(_ultrasonicToBottom) + "," +
                ConfigFormat.FormatDataValueDouble(_laserflowToBottom) + "," +
                ConfigFormat.FormatBool(_horizontalMount) + "\n";
        }

        #endregion
        #region Overrides of Object

        /// <summary>
        /// Implements operator <see cref="==">==</see>.
        /// </summary>
        public static bool operator==(SysProcSection_RDM a, SysProcSection_RDM b)
        {
            if (((object)a == null) && ((object)b == null))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            // Doubles are compared exactly, so values that differ only in the last bit are
            // unequal.
            if (!(a._ultrasonicToBottom == b._ultrasonicToBottom) )
                return false;
            if (!(a._laserflowToBottom == b._laserflowToBottom) )
                return false;
            if (!(a._horizontalMount == b._horizontalMount) )
                return false;

            return true;
        }

        /// <summary>
        /// Implements operator <see cref="!=">!=</see>.
        /// </summary>
        public static bool operator !=(SysProcSection_RDM a, SysProcSection_RDM b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this section.
        /// </summary>
        override public bool Equals(object obj)
        {
            if (!(obj is SysProcSection_RDM))
                return false;

            return this == (SysProcSection_RDM)obj;
        }

        /// <summary>
        /// Serves as a hash function for a particular type, <see cref="GetHashCode">GetHashCode</see> 
        /// is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        override public int GetHashCode()
        {
            // Swapping the two distances gives the same hash, which is allowed because only equal
            // sections must hash alike.
            return 
                _ultrasonicToBottom.GetHashCode() ^ 
                _laserflowToBottom.GetHashCode() ^
                _horizontalMount.GetHashCode();
        }

        #endregion
    }
}
