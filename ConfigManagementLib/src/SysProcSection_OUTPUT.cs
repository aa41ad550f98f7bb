/*
 * Base for output sections that read and write a block of text: a section-name line, a destination
 * address line, a primary transmit,measurement pair, a secondary pair, and a valid-condition line
 * whose tail depends on the condition. Parse walks the text by advancing a shared offset through
 * the base-class Parse helpers, and ToString writes the same layout back, so the two must change
 * together. Both transmit rates are limited to a fixed list of values from 0 to 86400.
 * ValidateRate reconciles the primary measurement rate after parsing, in the composite constructor
 * and before each ToString, and flags the section modified when it changes anything.
 */
using System;

using ConfigManagementSPALib;
using ConfigManagementValidateLib;
using Utility;

namespace ConfigManagementLib
{


public abstract class SysProcSection_OUTPUT : SysProcSectionBase
{
    /// <summary>
    /// Common base class for all file output sections
    /// </summary>
    public SysProcSection_OUTPUT
    (
        string sectionName
    )
    {
        // Only the name survives Clear, which resets every other field to zero or to a new empty
        // address or data item.
        sectionName_ = sectionName;
        Clear();
    }


    /// <summary>
    /// Composite constructor
    /// </summary>
    public SysProcSection_OUTPUT
    (
        string sectionName,
        SysProcAddress destinationSP,
        int primaryTransmitRate,
        int primaryMeasurementRate,
        int secondaryTransmitRate,
        int secondaryMeasurementRate,
        int validCondition,
        SysProcAddress legacy_spa,
        int legacy_condOp,
        DataItem legacy_threshold,
        int legacy_hystPct,
        int legacy_chkRate,
        int trigID
    )
    {
        // Legacy and trigger fields are stored whatever validCondition is; ToString later writes
        // only the ones the condition selects.
        sectionName_ = sectionName;
        destinationSP_ = destinationSP;
        primaryTransmitRate_ = primaryTransmitRate;
        primaryMeasurementRate_ = primaryMeasurementRate;
        secondaryTransmitRate_ = secondaryTransmitRate;
        secondaryMeasurementRate_ = secondaryMeasurementRate;
        validCondition_ = validCondition;
        legacy_spa_ = legacy_spa;
        legacy_condOp_ = legacy_condOp;
        legacy_threshold_ = legacy_threshold;
        legacy_hystPct_ = legacy_hystPct;
        legacy_chkRate_ = legacy_chkRate;
        trigID_ = trigID;

        // validCondition must be 0, 1 or 2, and both transmit rates must be one of the listed
        // values; the measurement rates get no range check.
        Validate.CheckRange(validCondition_, 0, 2);

        Validate.CheckRange
        (
            primaryTransmitRate_,
            0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400
        );
        Validate.CheckRange
        (
            secondaryTransmitRate_,
            0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400
        );

        // May change primaryMeasurementRate_ and set IsModified, e.g. a measurement rate of 300
        // with a transmit rate of 60 is stored as 60.
        ValidateRate();
    }


    public override string SectionName
    {
        get
        {
            return sectionName_;
        }
    }


    internal override void Parse
    (
        string file,
        ref int offset
    )
    {
        ParseSectionName(file, ref offset);
        ParseNL(file, ref offset);

        // Each field is read at the current offset and followed by its separator; the ParseNL
        // calls match the line breaks that ToString produces.
        destinationSP_ = ParseSysProcAddress(file, ref offset);	ParseNL(file, ref offset);

        primaryTransmitRate_ = ParseInt(file, ref offset);
        Validate.CheckRange
        (
            primaryTransmitRate_,
            0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400
        );
        ParseComma(file, ref offset);
        // The measurement rate is read without a range check; ValidateRate below reconciles it
        // with the transmit rate.
        primaryMeasurementRate_ = ParseInt(file, ref offset);	ParseNL(file, ref offset);

        secondaryTransmitRate_ = ParseInt(file, ref offset);
        Validate.CheckRange
        (
            secondaryTransmitRate_,
            0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400
        );
        ParseComma(file, ref offset);
        secondaryMeasurementRate_ = ParseInt(file, ref offset);	ParseNL(file, ref offset);

        validCondition_ = ParseInt(file, ref offset);
        Validate.CheckRange(validCondition_, 0, 2);
        // Runs before the condition tail is read, so a freshly parsed section comes out modified
        // if the text held a measurement rate above the transmit rate, or zero under a nonzero
        // transmit rate.
        ValidateRate();

        // Condition 0 has no tail, but one trailing comma is consumed so the final ParseNL reaches
        // the line break; the length test keeps the index inside the string.
        if (validCondition_ == 0)
        {
            if (offset < file.Length && file[offset] == ',')
            {
                ParseComma(file, ref offset);
            }
        }
        else if (validCondition_ == 1)	// Legacy
        {
        // Legacy tail: address, condOp, threshold, hystPct and chkRate, in that order and comma
        // separated, the same order ToString writes.
        ParseComma(file, ref offset);
            legacy_spa_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);
            legacy_condOp_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            legacy_threshold_ = ParseDataItem(file, ref offset);
            ParseComma(file, ref offset);
            legacy_hystPct_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            legacy_chkRate_ = ParseInt(file, ref offset);
        }
        else if (validCondition_ == 2)	// Trigger
        {
            // The trigger tail is a single integer ID.
            ParseComma(file, ref offset);
            trigID_ = ParseInt(file, ref offset);
        }

        // Closes the valid-condition line; fields that belong to conditions not chosen keep
        // whatever values they had before Parse.
        ParseNL(file, ref offset);
    }


    /// <summary>
    /// Sealed, so derived sections cannot change the reset; sectionName_ and IsModified are left as
    /// they are.
    /// </summary>
    public sealed override void Clear()
    {
        destinationSP_ = new SysProcAddress();

        primaryTransmitRate_ = 0;
        primaryMeasurementRate_ = 0;

        secondaryTransmitRate_ = 0;
        secondaryMeasurementRate_ = 0;

        validCondition_ = 0;
        legacy_spa_ = new SysProcAddress();
        legacy_condOp_ = 0;
        legacy_threshold_ = new DataItem();
        legacy_hystPct_ = 0;
        legacy_chkRate_ = 0;
        trigID_ = 0;
    }


    public SysProcAddress DestinationSPA
    {
        get { return destinationSP_; }
        set
        {
            if (value != destinationSP_)
            {
                destinationSP_ = value;
                IsModified = true;
            }
        }
    }


    public int PrimaryTransmitRate
    {
        get { return primaryTransmitRate_; }
        set
        {
            // Checked against the same list the parser uses, before the comparison; the setter
            // does not run ValidateRate, so the primary pair is reconciled only at the next
            // ToString.
            Validate.CheckRange
            (
                value,
                0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400
            );

            if (value != primaryTransmitRate_)
            {
                primaryTransmitRate_ = value;
                IsModified = true;
            }
        }
    }


    public int PrimaryMeasurementRate
    {
        get { return primaryMeasurementRate_; }
        set
        {
            // No check here; a value above the primary transmit rate is corrected later by
            // ValidateRate.
            if (value != primaryMeasurementRate_)
            {
                primaryMeasurementRate_ = value;
                IsModified = true;
            }
        }
    }


    public int SecondaryTransmitRate
    {
        get { return secondaryTransmitRate_; }
        set
        {
            Validate.CheckRange
            (
                value,
                0, 15, 30, 60, 120, 300, 900, 1800, 3600, 7200, 14400, 43200, 86400
            );

            if (value != secondaryTransmitRate_)
            {
                secondaryTransmitRate_ = value;
                IsModified = true;
            }
        }
    }


    public int SecondaryMeasurementRate
    {
        get { return secondaryMeasurementRate_; }
        set
        {
            // The secondary measurement rate is never reconciled with the secondary transmit rate,
            // since ValidateRate looks only at the primary pair.
            if (value != secondaryMeasurementRate_)
            {
                secondaryMeasurementRate_ = value;
                IsModified = true;
            }
        }
    }


    public int ValidCondition
    {
        get { return validCondition_; }
        set
        {
            // Changing the condition does not clear the legacy or trigger fields; they are kept
            // and written again if the condition is switched back.
            Validate.CheckRange(value, 0, 2);

            if (value != validCondition_)
            {
                validCondition_ = value;
                IsModified = true;
            }
        }
    }


    public SysProcAddress LegacySPA
    {
        get { return legacy_spa_; }
        set
        {
            if (value != legacy_spa_)
            {
                legacy_spa_ = value;
                IsModified = true;
            }
        }
    }


    public int LegacyCondOp
    {
        get { return legacy_condOp_; }
        set
        {
            if (value != legacy_condOp_)
            {
                legacy_condOp_ = value;
                IsModified = true;
            }
        }
    }


    public DataItem LegacyThreshold
    {
        get { return legacy_threshold_; }
        set
        {
            if (value != legacy_threshold_)
            {
                legacy_threshold_ = value;
                IsModified = true;
            }
        }
    }


    public int LegacyHystPct
    {
        get { return legacy_hystPct_; }
        set
        {
            if (value != legacy_hystPct_)
            {
                legacy_hystPct_ = value;
                IsModified = true;
            }
        }
    }


    public int LegacyChkRate
    {
        get { return legacy_chkRate_; }
        set
        {
            if (value != legacy_chkRate_)
            {
                legacy_chkRate_ = value;
                IsModified = true;
            }
        }
    }


    public int TrigID
    {
        get { return trigID_; }
        set
        {
            if (value != trigID_)
            {
                trigID_ = value;
                IsModified = true;
            }
        }
    }


    public override string ToString()
    {
        // Runs first so the written measurement rate is already corrected; as a result ToString
        // can change the object and set IsModified.
        ValidateRate();

        string s = SectionName + "\n" +
            ConfigFormat.FormatSysProcAddress(destinationSP_) + "\n" +
            ConfigFormat.FormatDataValueSingle(primaryTransmitRate_) + "," +
            ConfigFormat.FormatDataValueSingle(primaryMeasurementRate_) + "\n" +
            ConfigFormat.FormatDataValueSingle(secondaryTransmitRate_) + "," +
            ConfigFormat.FormatDataValueSingle(secondaryMeasurementRate_) + "\n" +
            validCondition_.ToString();

        // Condition 0 writes nothing after its digit, so a trailing comma that Parse accepted is
        // not reproduced; for condition 2 with TrigID 5 the last line reads 2,5.
        if (validCondition_ == 1)
        {
            s += "," + ConfigFormat.FormatSysProcAddress(legacy_spa_) + "," +
                legacy_condOp_.ToString() + "," +
                ConfigFormat.FormatDataItem(legacy_threshold_) + "," +
                legacy_hystPct_.ToString() + "," +
                legacy_chkRate_.ToString();
        }
        else if (validCondition_ == 2)
        {
            s += "," + trigID_.ToString();
        }

        s += "\n";

        return s;
    }


    #region Implement IEquatable<SysProcSection_OUTPUT>


    /// <summary>
    /// Two null references are equal; otherwise every field, the section name included, must match,
    /// and IsModified is not part of equality. Address and data item fields are compared through
    /// their own == operators.
    /// </summary>
    public static bool operator == (SysProcSection_OUTPUT a, SysProcSection_OUTPUT b)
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
            (a.sectionName_ == b.sectionName_) &&
            (a.destinationSP_ == b.destinationSP_) &&
            (a.primaryTransmitRate_ == b.primaryTransmitRate_) &&
            (a.primaryMeasurementRate_ == b.primaryMeasurementRate_) &&
            (a.secondaryTransmitRate_ == b.secondaryTransmitRate_) &&
            (a.secondaryMeasurementRate_ == b.secondaryMeasurementRate_) &&
            (a.validCondition_ == b.validCondition_) &&
            (a.legacy_spa_ == b.legacy_spa_) &&
            (a.legacy_condOp_ == b.legacy_condOp_) &&
            (a.legacy_threshold_ == b.legacy_threshold_) &&
            (a.legacy_hystPct_ == b.legacy_hystPct_) &&
            (a.legacy_chkRate_ == b.legacy_chkRate_) &&
            (a.trigID_ == b.trigID_)
        );
    }


    public static bool operator != (SysProcSection_OUTPUT a, SysProcSection_OUTPUT b)
    {
        return !(a == b);
    }


    public override bool Equals(object obj)
    {
        // Any object of this type or a derived type passes the test, and the comparison uses only
        // the fields declared here.
        if (!(obj is SysProcSection_OUTPUT)) return false;

        return (this == (SysProcSection_OUTPUT)obj);
    }


    /// <summary>
    /// XOR of all thirteen field hashes; matching values cancel, e.g. transmit and measurement
    /// rates both 60 contribute nothing.
    /// </summary>
    public override int GetHashCode()
    {
        return
            sectionName_.GetHashCode() ^
            destinationSP_.GetHashCode() ^
            primaryTransmitRate_.GetHashCode() ^
            primaryMeasurementRate_.GetHashCode() ^
            secondaryTransmitRate_.GetHashCode() ^
            secondaryMeasurementRate_.GetHashCode() ^
            validCondition_.GetHashCode() ^
            legacy_spa_.GetHashCode() ^
            legacy_condOp_.GetHashCode() ^
            legacy_threshold_.GetHashCode() ^
            legacy_hystPct_.GetHashCode() ^
            legacy_chkRate_.GetHashCode() ^
            trigID_.GetHashCode();
    }
    #endregion
    #region Implementation


    /// <summary>
    /// Keeps the primary measurement rate from sitting above the transmit rate or at zero under a
    /// nonzero transmit rate: 120 with transmit 60 becomes 60, and 0 with transmit 300 becomes 300,
    /// while 0 with transmit 0 is kept. Each correction is logged and marks the section modified.
    /// </summary>
    void ValidateRate()
    {
        if (primaryMeasurementRate_ > primaryTransmitRate_)
        {
            Logger.LogDebug("The measurement value (" +
                primaryMeasurementRate_.ToString() + ") is" +
                " greater than the transmit value (" +
                primaryTransmitRate_.ToString() + ").");

            primaryMeasurementRate_ = primaryTransmitRate_;
            IsModified = true;
        }
        // 18-AUG-2014: If interval is non-zero, measurement rate cannot be zero
        else if ((primaryMeasurementRate_ == 0) && (primaryTransmitRate_ != 0))
        {
            Logger.LogDebug("The measurement value cannot be zero when" +
                " the transmit value (" +
                primaryTransmitRate_.ToString() + ") is not.");

            primaryMeasurementRate_ = primaryTransmitRate_;
            IsModified = true;
        }
    }
    #endregion
    #region Private


    string sectionName_;


    /// <summary>
    /// Protected so derived output sections can reach the fields directly; writing them that way
    /// skips the setters' checks and the IsModified tracking.
    /// </summary>
    protected SysProcAddress destinationSP_;

    protected int primaryTransmitRate_;
    protected int primaryMeasurementRate_;

    protected int secondaryTransmitRate_;
    protected int secondaryMeasurementRate_;


    /// <summary>
    /// 0 means no tail, 1 selects the legacy_ fields and 2 selects trigID_, as Parse and ToString
    /// both treat it.
    /// </summary>
    protected int validCondition_;

    protected SysProcAddress legacy_spa_;
    protected int legacy_condOp_;
    protected DataItem legacy_threshold_;
    protected int legacy_hystPct_;
    protected int legacy_chkRate_;

    protected int trigID_;
    #endregion
}
}
