/*
 * Holds a single report rate for a section whose text is two lines: the "!DRR" name and the
 * number. The value constructor, Parse and the setter all check the rate against the same thirteen
 * allowed values, from 0 up to 86400. ToString writes the value back in the layout Parse reads.
 */
using ConfigManagementValidateLib;
using System;

namespace ConfigManagementLib
{
    public class SysProcSection_DRR : SysProcSectionBase
    {
        #region Private Vars
        /// <summary>
        /// Clear sets this to 0, which is also one of the allowed rates.
        /// </summary>
        int reportRate_;
        #endregion

        #region Public Methods
        public SysProcSection_DRR()
        {
            Clear();
        }
        /// <summary>
        /// Does not call Clear. The rate is stored first and checked afterwards.
        /// </summary>
        public SysProcSection_DRR(int reportRate)
        {
            reportRate_ = reportRate;
            Validate.CheckRange(reportRate_, 0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400);
        }
        #endregion
        #region SysProcSectionBase Implementation
        public override string SectionName
        {
            get { return "!DRR"; }
        }
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            // Reads the number from the line after the section name. The trailing newline is
            // consumed only after the check.
            reportRate_ = ParseInt(file, ref offset);
            Validate.CheckRange(reportRate_, 0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400);
            ParseNL(file, ref offset);
        }
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_DRR(reportRate_);
        }
        public sealed override void Clear()
        {
            reportRate_ = 0;
        }
        #endregion

        #region Properties
        public int ReportRate
        {
            get
            {
                return reportRate_;
            }
            set
            {
                // The check comes before the change test, so even assigning the current value goes
                // through validation.
                Validate.CheckRange(value, 0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400);
                if (value != reportRate_)
                {
                    reportRate_ = value;
                    IsModified = true;
                }
            }
        }
        #endregion

        #region Operators
        public override string ToString()
        {
            // A rate of 900 gives "!DRR\n900\n".
            return SectionName + "\n" +
                reportRate_.ToString() + "\n";
        }

        public static bool operator ==(SysProcSection_DRR a, SysProcSection_DRR b)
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
            // Only the rate is compared; modified flags play no part.
            return a.reportRate_ == b.reportRate_;
        }
        public static bool operator !=(SysProcSection_DRR a, SysProcSection_DRR b)
        {
            return !(a == b);
        }
        #endregion
        #region Object Methods
        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_DRR)) { return false; }
            return (this == (SysProcSection_DRR)obj);
        }
        public override int GetHashCode()
        {
            return reportRate_.GetHashCode();
        }
        #endregion

    }
}
