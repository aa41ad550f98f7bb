/*
 * Holds the !PEAK section: three byte values and an unsigned short on one comma-separated line
 * after the section name. Parse reads them at the shared offset, ToString writes them back in the
 * same order, and Clone and the equality members use all four values. The section overrides
 * IsModified with a direct backing field, which each setter updates only on a real change.
 */
using System;

using ConfigManagementValidateLib;

namespace ConfigManagementLib
{


public class SysProcSection_PEAK : SysProcSectionBase
{
    /// <summary>
    /// Constructor, default
    /// </summary>
    public SysProcSection_PEAK()
    {
        Clear();
    }


    /// <summary>
    /// Composite constructor
    /// </summary>
    public SysProcSection_PEAK
    (
        byte trend,
        byte pptThreshold,
        byte minPeakWidth,
        ushort minDopplerPower
    )
    {
        trend_ = trend;
        pptThreshold_ = pptThreshold;
        minPeakWidth_ = minPeakWidth;
        minDopplerPower_ = minDopplerPower;
    }


    public override string SectionName
    {
        get { return "!PEAK"; }
    }


    internal override void Parse
    (
        string file,
        ref int offset
    )
    {
        ParseSectionName(file, ref offset);
        ParseNL(file, ref offset);

        // ParseInt yields an int that Convert.ToByte narrows; values outside 0..255 raise
        // OverflowException instead of wrapping, so 300 fails rather than becoming 44.
        trend_ = Convert.ToByte(ParseInt(file, ref offset));	ParseComma(file, ref offset);
        pptThreshold_ = Convert.ToByte(ParseInt(file, ref offset));	ParseComma(file, ref offset);
        minPeakWidth_ = Convert.ToByte(ParseInt(file, ref offset));	ParseComma(file, ref offset);
        // The last value comes from ParseUShort, and the line break closes the section.
        minDopplerPower_ = ParseUShort(file, ref offset);		ParseNL(file, ref offset);
    }


    public override SysProcSectionBase Clone()
    {
        // Copies the four values through the composite constructor; IsModified is not carried
        // over.
        return new SysProcSection_PEAK(
            trend_, pptThreshold_, minPeakWidth_, minDopplerPower_);
    }


    public sealed override void Clear()
    {
        trend_ = 0;
        pptThreshold_ = 0;
        minPeakWidth_ = 0;
        minDopplerPower_ = 0;
    }


    /// <summary>
    /// Get and set go straight to isModified_; the setters below change the flag through this
    /// override.
    /// </summary>
    public override bool IsModified
    {
        get { return isModified_; }
        set { isModified_ = value; }
    }


    public byte Trend
    {
        get { return trend_; }
        set
        {
            if (value != trend_)
            {
                trend_ = value;
                IsModified = true;
            }
        }
    }


    public byte PPTThreshold
    {
        get { return pptThreshold_; }
        set
        {
            if (value != pptThreshold_)
            {
                pptThreshold_ = value;
                IsModified = true;
            }
        }
    }


    public byte MinPeakWidth
    {
        get { return minPeakWidth_; }
        set
        {
            if (value != minPeakWidth_)
            {
                minPeakWidth_ = value;
                IsModified = true;
            }
        }
    }


    public ushort MinDopplerPower
    {
        get { return minDopplerPower_; }
        set
        {
            if (value != minDopplerPower_)
            {
                minDopplerPower_ = value;
                IsModified = true;
            }
        }
    }


    public override string ToString()
    {
        return SectionName + "\n" +
            trend_.ToString() + "," +
            pptThreshold_.ToString() + "," +
            minPeakWidth_.ToString() + "," +
            minDopplerPower_.ToString() + "\n";
    }


    #region Implement IEquatable<SysProcSection_PEAK>


    public static bool operator == (SysProcSection_PEAK a, SysProcSection_PEAK b)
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

        return
        (
            (a.trend_ == b.trend_) &&
            (a.pptThreshold_ == b.pptThreshold_) &&
            (a.minPeakWidth_ == b.minPeakWidth_) &&
            (a.minDopplerPower_ == b.minDopplerPower_)
        );
    }


    public static bool operator != (SysProcSection_PEAK a, SysProcSection_PEAK b)
    {
        return !(a == b);
    }


    public override bool Equals(object obj)
    {
        if (!(obj is SysProcSection_PEAK)) return false;

        return (this == (SysProcSection_PEAK)obj);
    }


    /// <summary>
    /// XOR of the four hashes; byte and ushort hash to their own value, so a trend of 5 and a
    /// threshold of 5 cancel.
    /// </summary>
    public override int GetHashCode()
    {
        return
            trend_.GetHashCode() ^
            pptThreshold_.GetHashCode() ^
            minPeakWidth_.GetHashCode() ^
            minDopplerPower_.GetHashCode();
    }
    #endregion
    #region Implementation
    #endregion
    #region Private


    /// <summary>
    /// The field types set the limits: 0..255 for the three bytes and 0..65535 for
    /// minDopplerPower_.
    /// </summary>
    byte trend_;
    byte pptThreshold_;
    byte minPeakWidth_;

    ushort minDopplerPower_;
    #endregion
}
}
