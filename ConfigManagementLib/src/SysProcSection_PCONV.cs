/*
 * Reads, writes and compares the !PCONV section: one line after the section name holding a quoted
 * unit label, a multiplier, an offset and a scaling integer, comma separated. Parse fills the
 * fields from the text at the shared offset, ToString emits the same layout, and each setter marks
 * the section modified only on a real change. Scaling is limited to -9..9 by the parser and the
 * setter.
 */
using System;

using ConfigManagementValidateLib;

namespace ConfigManagementLib
{


public class SysProcSection_PCONV : SysProcSectionBase
{
    /// <summary>
    /// Constructor, default
    /// </summary>
    public SysProcSection_PCONV()
    {
        // Clear only empties the unit label; on a new object the numeric fields are still at their
        // default zeros.
        Clear();
    }


    /// <summary>
    /// Composite constructor
    /// </summary>
    public SysProcSection_PCONV
    (
        string unitLabel,
        double cnvMult,
        double cnvOffset,
        int cnvScaling
    )
    {
        // No range check on cnvScaling here, so Clone can copy whatever value the section holds.
        unitLabel_ = unitLabel;
        cnvMult_ = cnvMult;
        cnvOffset_ = cnvOffset;
        cnvScaling_ = cnvScaling;
    }


    public override string SectionName
    {
        get { return "!PCONV"; }
    }


    internal override void Parse
    (
        string file,
        ref int offset
    )
    {
        ParseSectionName(file, ref offset);
        ParseNL(file, ref offset);

        // ParseQStr is called with 10; the scaling value is range-checked only after the whole
        // line has been consumed.
        unitLabel_ = ParseQStr(file, ref offset, 10);		ParseComma(file, ref offset);
        cnvMult_ = ParseDataValue(file, ref offset);		ParseComma(file, ref offset);
        cnvOffset_ = ParseDataValue(file, ref offset);		ParseComma(file, ref offset);
        cnvScaling_ = ParseInt(file, ref offset);		ParseNL(file, ref offset);
        Validate.CheckRange(cnvScaling_, -9, 9);
    }


    public override SysProcSectionBase Clone()
    {
        // Builds a new section from the four fields; IsModified is not copied to it.
        return new SysProcSection_PCONV(unitLabel_, cnvMult_, cnvOffset_, cnvScaling_);
    }


    public sealed override void Clear()
    {
        // Only the label is reset; multiplier, offset and scaling keep their current values.
        unitLabel_ = "";
    }


    public string UnitLabel
    {
        get { return unitLabel_; }
        set
        {
            if (value != unitLabel_)
            {
                unitLabel_ = value;
                IsModified = true;
            }
        }
    }


    public double CnvMult
    {
        get { return cnvMult_; }
        set
        {
            if (value != cnvMult_)
            {
                cnvMult_ = value;
                IsModified = true;
            }
        }
    }


    public double CnvOffset
    {
        get { return cnvOffset_; }
        set
        {
            if (value != cnvOffset_)
            {
                cnvOffset_ = value;
                IsModified = true;
            }
        }
    }


    public int CnvScaling
    {
        get { return cnvScaling_; }
        set
        {
            Validate.CheckRange(value, -9, 9);
            if (value != cnvScaling_)
            {
                cnvScaling_ = value;
                IsModified = true;
            }
        }
    }


    public override string ToString()
    {
        return SectionName + "\n" +
            ConfigFormat.FormatQStr(unitLabel_) + "," +
            ConfigFormat.FormatDataValueSingle(cnvMult_) + "," +
            ConfigFormat.FormatDataValueSingle(cnvOffset_) + "," +
            cnvScaling_.ToString() + "\n";
    }


    #region Implement IEquatable<SysProcSection_PCONV>


    public static bool operator == (SysProcSection_PCONV a, SysProcSection_PCONV b)
    {
        // If both are null, or both are same instance, return true.
        if (Object.ReferenceEquals(a, null) && Object.ReferenceEquals(b, null))
        {
            return true;
        }

        // If either is null, return false.
        if (Object.ReferenceEquals(a, null) || Object.ReferenceEquals(b, null))
        {
            return false;
        }

        // The label is compared ordinally, so case-sensitive and culture-independent; the doubles
        // use ==, so a NaN multiplier or offset makes a section unequal even to itself.
        return
        (
            (String.Compare(a.unitLabel_, b.unitLabel_, StringComparison.Ordinal) == 0) &&
            (a.cnvMult_ == b.cnvMult_) &&
            (a.cnvOffset_ == b.cnvOffset_) &&
            (a.cnvScaling_ == b.cnvScaling_)
        );
    }


    public static bool operator != (SysProcSection_PCONV a, SysProcSection_PCONV b)
    {
        return !(a == b);
    }


    public override bool Equals(object obj)
    {
        if (!(obj is SysProcSection_PCONV)) return false;

        return (this == (SysProcSection_PCONV)obj);
    }


    public override int GetHashCode()
    {
        return
            unitLabel_.GetHashCode() ^
            cnvMult_.GetHashCode() ^
            cnvOffset_.GetHashCode() ^
            cnvScaling_.GetHashCode();
    }
    #endregion
    #region Implementation
    #endregion
    #region Private


    string unitLabel_;
    double cnvMult_;
    double cnvOffset_;
    int cnvScaling_;
    #endregion
}
}
