/*
 * Holds one mode setting under "!AMOD", stored as the enum EnumAMODMMode and written as one of
 * three quoted words: NONE, SINGLE or DUAL. Parse reads the quoted word, checks it against those
 * three and maps it to the enum value, and ToString maps back the other way. The default from
 * Clear is SINGLE. The setter raises IsModified only when the mode changes.
 */
namespace ConfigManagementLib
{
    using System;
    using ConfigManagementSPALib;
    using ConfigManagementCommonCSLib;
    using ConfigManagementValidateLib;

    public class SysProcSection_AMOD : SysProcSectionBase
    {
        private EnumAMODMMode amodMode_;

        ///////////////////////////////////////////////////////////////////////////
        //
        // .ctor
        //
        public SysProcSection_AMOD()
        {
            // Sealed Clear runs this class's version here, so a new section starts in SINGLE mode.
            Clear();
        }

        public SysProcSection_AMOD(
            EnumAMODMMode amodMode
        )
        {
            // The enum argument is stored without a check.
            amodMode_ = amodMode;
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //

        public override String SectionName
        {
            get
            {
                return ("!AMOD");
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

            String tmpStr = ParseQStr(file, ref offset);
            string[] vals = new string[] { "NONE", "SINGLE", "DUAL" };
            // Only the three exact uppercase words pass the check.
            ConfigManagementValidateLib.Validate.CheckRange<string>(tmpStr, vals);
            // After the check exactly one branch matches, so amodMode_ is always assigned from the
            // parsed word.
            if (tmpStr == "NONE")
                amodMode_ = EnumAMODMMode.NONE;
            else if (tmpStr == "SINGLE")
                amodMode_ = EnumAMODMMode.SINGLE;
            else if (tmpStr == "DUAL")
                amodMode_ = EnumAMODMMode.DUAL;

            ParseNL(file, ref offset);
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // public methods
        //
        public override SysProcSectionBase Clone()
        {
            // The copy gets the same mode through the one-argument constructor.
            return new SysProcSection_AMOD(amodMode_);
        }

        public sealed override void Clear()
        {
            // SINGLE is the default mode.
            amodMode_ = EnumAMODMMode.SINGLE;
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //
        public EnumAMODMMode AMODMode
        {
            get
            {
                return (amodMode_);
            }
            set
            {
                // Re-assigning the current mode leaves IsModified unchanged.
                if (value != amodMode_)
                {
                    amodMode_ = value;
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
            // Each enum value is written as the same word Parse maps it from, e.g. DUAL becomes
            // the quoted "DUAL", so output reads back to the same mode.
            if (amodMode_ == EnumAMODMMode.NONE)
                retString += ConfigFormat.FormatQStr("NONE");
            else if (amodMode_ == EnumAMODMMode.SINGLE)
                retString += ConfigFormat.FormatQStr("SINGLE");
            else if (amodMode_ == EnumAMODMMode.DUAL)
                retString += ConfigFormat.FormatQStr("DUAL");
            retString += "\n";
            return (retString);
        }

        public static bool operator ==(SysProcSection_AMOD a, SysProcSection_AMOD b)
        {
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
                return true;

            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            // The mode is the only compared field, and GetHashCode uses it too.
            return (a.amodMode_ == b.amodMode_);
        }

        public static bool operator !=(SysProcSection_AMOD a, SysProcSection_AMOD b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_AMOD))
                return false;

            return (this == (SysProcSection_AMOD)obj);
        }

        public override int GetHashCode()
        {
            return (amodMode_.GetHashCode());
        }

    }

}
