/*
 * Holds one quoted text value under a section name that defaults to "!APN" and can be replaced
 * through the two-argument constructor. Parse reads the name line and then a quoted value limited
 * by the argument 64, and ToString writes the current name and the quoted value back as two lines.
 * Clone keeps the name, and Clear resets only the value. Equality and hashing use the value alone.
 */
namespace ConfigManagementLib
{
    using System;
    using ConfigManagementSPALib;
    using ConfigManagementCommonCSLib;

    public class SysProcSection_APN : SysProcSectionBase
    {
        protected String apnField_;
        /// <summary>
        /// Initialized here so that the constructors that don't take a name still report "!APN".
        /// </summary>
        protected String sectionName_ = "!APN";

        ///////////////////////////////////////////////////////////////////////////
        //
        // .ctor
        //
        public SysProcSection_APN()
        {
            // Clear empties the value and leaves the field-initialized name in place.
            Clear();
        }

        public SysProcSection_APN(
            String apnField
        )
        {
            // This constructor keeps the default name and does not call Clear.
            apnField_ = apnField;
        }

        public SysProcSection_APN(
            String sectionName,
            String apnField
        )
        {
            sectionName_ = sectionName;
            apnField_ = apnField;
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //

        public override String SectionName
        {
            get
            {
                return (sectionName_);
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
            // 64 is passed as the limit for the quoted value.
            apnField_ = ParseQStr(file, ref offset, 64);
            ParseNL(file, ref offset);
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // public methods
        //
        public override SysProcSectionBase Clone()
        {
            // Passing sectionName_ keeps a replaced name on the copy; the one-argument constructor
            // would reset it to "!APN".
            return new SysProcSection_APN(sectionName_, apnField_);
        }

        public sealed override void Clear()
        {
            // The section name is not reset here, so a section created with another name keeps it
            // after Clear.
            apnField_ = "";
        }

        ///////////////////////////////////////////////////////////////////////////
        //
        // properties
        //
        public String APNField
        {
            get
            {
                return (apnField_);
            }
            set
            {
                // Assigning the current value does not mark the section modified.
                if (value != apnField_)
                {
                    apnField_ = value;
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
            // ToString uses SectionName, so a replaced name is what gets written.
            retString += ConfigFormat.FormatQStr(apnField_) + "\n";
            return (retString);
        }

        public static bool operator ==(SysProcSection_APN a, SysProcSection_APN b)
        {
            if (System.Object.ReferenceEquals(a, null) && System.Object.ReferenceEquals(b, null))
                return true;

            if (System.Object.ReferenceEquals(a, null) || System.Object.ReferenceEquals(b, null))
                return false;

            // The section name is ignored, so sections with different names but the same value
            // compare equal.
            return (a.apnField_ == b.apnField_);
        }

        public static bool operator !=(SysProcSection_APN a, SysProcSection_APN b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_APN))
                return false;

            return (this == (SysProcSection_APN)obj);
        }

        public override int GetHashCode()
        {
            // Uses only apnField_, matching what == compares.
            return (apnField_.GetHashCode());
        }

    }

}
