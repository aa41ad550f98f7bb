using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{ 
    /// <summary>
    /// !SAMP_ENAB	EnableID, EnableDefaultState, EnableAction
    /// </summary>
    public class SysProcSection_SAMP_ENAB : SysProcSectionBase
    {
        #region Private

        /// <summary>
        /// One line after the name: the enable ID, the default state, then the action as one of
        /// four quoted words.
        /// </summary>
        private int enableID_;
        private bool enableDefaultState_;
        private EnumEnableAction enableAction_;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs with default values.
        /// </summary>
        public SysProcSection_SAMP_ENAB()
        {
            Clear();
        }

        /// <summary>
        /// Constructs with specified values
        /// </summary>
        /// <param name="triggerID">The enable ID.</param>
        /// <param name="enableDefaultState">The default enable state.</param>
        /// <param name="enableAction">The enable action.</param>
        public SysProcSection_SAMP_ENAB(int triggerID, bool enableDefaultState, EnumEnableAction enableAction)
        {
            // The triggerID argument is stored as the enable ID; nothing here checks its range.
            enableID_ = triggerID;
            enableDefaultState_ = enableDefaultState;
            enableAction_ = enableAction;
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
                return "!SAMP_ENAB";
            }
        }
        /// <summary>
        /// Parses sys proc file text and populates this class.
        /// </summary>
        override internal void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            enableID_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            enableDefaultState_ = ParseBool(file, ref offset);
            ParseComma(file, ref offset);

            // The word is checked against the four accepted strings; the final else takes any
            // string not matched above as LATCHED.
            string valueString = ParseQStr(file, ref offset);
            Validate.CheckRange(valueString, "NEVER", "ALWAYS", "STATE", "LATCHED");
            if (valueString == "NEVER")
            {
                enableAction_ = EnumEnableAction.NEVER;
            }
            else if (valueString == "ALWAYS")
            {
                enableAction_ = EnumEnableAction.ALWAYS;
            }
            else if (valueString == "STATE")
            {
                enableAction_ = EnumEnableAction.STATE;
            }
            else
            {
                enableAction_ = EnumEnableAction.LATCHED;
            }
            ParseNL(file, ref offset);
        }

        override public SysProcSectionBase Clone()
        {
            return new SysProcSection_SAMP_ENAB(enableID_, enableDefaultState_, enableAction_);
        }

        sealed override public void Clear()
        {
            enableID_ = 0;
            enableDefaultState_ = false;
            // Default action is NEVER, with default state off and ID 0.
            enableAction_ = EnumEnableAction.NEVER;
        }

        /// <summary>
        /// Gets or sets the EnableID.
        /// </summary>
        public int EnableID
        {
            get { return enableID_; }
            set
            {
                // The ID has no range check, here or in Parse.
                if (value != enableID_)
                {
                    enableID_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the EnableDefaultState.
        /// </summary>
        public bool EnableDefaultState
        {
            get { return enableDefaultState_; }
            set
            {
                if (value != enableDefaultState_)
                {
                    enableDefaultState_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the EnableAction.
        /// </summary>
        public EnumEnableAction EnableAction
        {
            get { return enableAction_; }
            set
            {
                if (value != enableAction_)
                {
                    enableAction_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Outputs this as a SysProc section.
        /// </summary>
        override public string ToString()
        {
            // Writes the ID, the flag and the action in the order Parse reads them, with a comma
            // before the action word.
            string ret = SectionName + "\n" +
                enableID_.ToString() + "," +
                ConfigFormat.FormatBool(enableDefaultState_) + ",";
            // Any enum value not matched above, including one cast from an undefined number, is
            // written as "LATCHED".
            if (enableAction_ == EnumEnableAction.NEVER)
            {
                ret += ConfigFormat.FormatQStr("NEVER");
            }
            else if (enableAction_ == EnumEnableAction.ALWAYS)
            {
                ret += ConfigFormat.FormatQStr("ALWAYS");
            }
            else if (enableAction_ == EnumEnableAction.STATE)
            {
                ret += ConfigFormat.FormatQStr("STATE");
            }
            else
            {
                ret += ConfigFormat.FormatQStr("LATCHED");
            }

            ret += "\n";
            return ret;
        }

        #endregion
        #region Overrides of Object

        /// <summary>
        /// Implements operator <see cref="==">==</see>.
        /// </summary>
        public static bool operator==(SysProcSection_SAMP_ENAB a, SysProcSection_SAMP_ENAB b)
        {
            if (((object)a == null) && ((object)b == null))
                return true;

            if (((object)a == null) || ((object)b == null))
                return false;

            if (!(a.enableID_ 			== b.enableID_))
                return false;
            if (!(a.enableDefaultState_ == b.enableDefaultState_) )
                return false;
            if (!(a.enableAction_ 		== b.enableAction_))
                return false;

            return true;
        }

        /// <summary>
        /// Implements operator <see cref="!=">!=</see>.
        /// </summary>
        public static bool operator !=(SysProcSection_SAMP_ENAB a, SysProcSection_SAMP_ENAB b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this section.
        /// </summary>
        override public bool Equals(object obj)
        {
            if (!(obj is SysProcSection_SAMP_ENAB))
                return false;

            return this == (SysProcSection_SAMP_ENAB)obj;
        }

        /// <summary>
        /// Serves as a hash function for a particular type, <see cref="GetHashCode">GetHashCode</see> 
        /// is suitable for use in hashing algorithms and data structures such as a hash table.
        /// </summary>
        override public int GetHashCode()
        {
            // The ID and the flag can cancel: ID 1 with default state true gives 1 ^ 1 = 0, the
            // same as ID 0 with false and the same action.
            return enableID_.GetHashCode() ^ 
                enableDefaultState_.GetHashCode() ^ 
                enableAction_.GetHashCode() ;
        }

        #endregion
    }
}
