/*
 * Stores display units text and a hide flag for the "!DU" section, read from and written to a
 * single `"units",bool` line under the section name. Setters raise the modified flag only on a
 * real change, and equality and hashing both use the two fields.
 */
using ConfigManagementValidateLib;
using System;

namespace ConfigManagementLib
{
    public class SysProcSection_DU : SysProcSectionBase
    {
        #region Private Vars
        string displayUnits_;
        bool hide_;
        #endregion

        #region Public Methods
        public SysProcSection_DU()
        {
            Clear();
        }
        /// <summary>
        /// Stores the values as given, with no Clear call and no check on the units text.
        /// </summary>
        public SysProcSection_DU(string units, bool hide)
        {
            displayUnits_ = units;
            hide_ = hide;
        }
        #endregion
        #region SysProcSectionBase Implementation
        public override string SectionName
        {
            get { return "!DU"; }
        }
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // The units are read as a quoted string, with an extra argument of 17 passed to
            // ParseQStr. The hide flag follows after a comma.
            displayUnits_ = ParseQStr(file, ref offset, 17);
            ParseComma(file, ref offset);
            hide_ = ParseBool(file, ref offset);
            ParseNL(file, ref offset);
        }
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_DU(displayUnits_, hide_);
        }
        public sealed override void Clear()
        {
            displayUnits_ = "";
            hide_ = false;
        }
        #endregion

        #region Properties
        public string DisplayUnits
        {
            get
            {
                return displayUnits_;
            }
            set
            {
                // Comparison is by string content, so assigning an equal but distinct string
                // leaves the flag unchanged.
                if (value != displayUnits_)
                {
                    displayUnits_ = value;
                    IsModified = true;
                }
            }
        }
        public bool Hide
        {
            get
            {
                return hide_;
            }
            set
            {
                if (value != hide_)
                {
                    hide_ = value;
                    IsModified = true;
                }
            }
        }
        #endregion

        #region Operators
        public override string ToString()
        {
            // With units "gpm" and hide off, this writes the section name, then the quoted units,
            // a comma and FormatBool's text for false.
            return SectionName + "\n" +
                ConfigFormat.FormatQStr(displayUnits_) + "," +
                ConfigFormat.FormatBool(hide_) + "\n";
        }

        public static bool operator ==(SysProcSection_DU a, SysProcSection_DU b)
        {
            if (ReferenceEquals(a, null) &&
                ReferenceEquals(b, null))
            {
                return true;
            }
            if (ReferenceEquals(a, null) ||
                ReferenceEquals(b, null))
            {
                return false;
            }
            // String == compares content, ordinal and case-sensitive, so "GPM" and "gpm" differ.
            return a.displayUnits_ == b.displayUnits_ &&
                a.hide_ == b.hide_;
        }
        public static bool operator !=(SysProcSection_DU a, SysProcSection_DU b)
        {
            return !(a == b);
        }
        #endregion
        #region Object Methods
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_DU)) { return false; }
            return (this == (SysProcSection_DU)obj);
        }
        public override int GetHashCode()
        {
            // Combines the same two fields the operator compares.
            return displayUnits_.GetHashCode() ^ hide_.GetHashCode();
        }
        #endregion
    }
}
