/*
 * Holds one boolean state under the section name "!ADFM_STATE" and moves it between the object and
 * a two-line text form of name and value. Parse consumes the name, a newline, the value and a
 * newline, and ToString emits the same sequence. The State setter marks the section modified only
 * on an actual change, and equality, Equals and hashing all depend on the single flag.
 */
namespace ConfigManagementLib
{
    using System;
    using ConfigManagementSPALib;
    using ConfigManagementCommonCSLib;

    public class SysProcSection_ADFM_STATE : SysProcSectionBase
    {
        private bool state_;

        ///////////////////////////////////////////////////////////////////////////
        //
        // .ctor
        //
        public SysProcSection_ADFM_STATE()
        {
            // Because Clear is sealed, the call here always runs this class's version, leaving
            // state_ false.
            Clear();
        }

        public SysProcSection_ADFM_STATE(bool state)
        {
            // The value-taking constructor sets the field directly and does not go through Clear.
            state_ = state;
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //

        public override String SectionName
        {
            get
            {
                return ("!ADFM_STATE");
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // internal methods
        //
        internal override void Parse(String file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // ParseBool reads the value line; offset then points at its newline for the next step.
            state_ = ParseBool(file, ref offset);
            ParseNL(file, ref offset);
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // public methods
        //
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_ADFM_STATE(state_);
        }

        public sealed override void Clear()
        {
            state_ = false;
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //
        public bool State
        {
            get
            {
                return (state_);
            }
            set
            {
                // A repeated assignment of the same value does not set IsModified.
                if (value != state_)
                {
                    state_ = value;
                    IsModified = true;
                }
            }
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // overrides
        //
        public override string ToString()
        {
            String retString = SectionName + "\n";
            // FormatBool produces the value line and "\n" closes it, mirroring the final ParseNL
            // in Parse.
            retString += ConfigFormat.FormatBool(state_) + "\n";
            return (retString);
        }

        public static bool operator ==(SysProcSection_ADFM_STATE a, SysProcSection_ADFM_STATE b)
        {
            // ReferenceEquals keeps the null checks from re-entering this overloaded operator.
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
                return true;

            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            // Only state_ decides equality, because it is the class's only stored value.
            return (a.state_ == b.state_);
        }

        public static bool operator !=(SysProcSection_ADFM_STATE a, SysProcSection_ADFM_STATE b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // Anything that is not this type, including null, compares unequal.
            if (!(obj is SysProcSection_ADFM_STATE))
                return false;

            return (this == (SysProcSection_ADFM_STATE)obj);
        }

        public override int GetHashCode()
        {
            // Uses the same single field as ==, so equal sections hash alike.
            return (state_.GetHashCode());
        }

    }

}
