/*
 * Holds the !PDID section, a single integer on the line after the section name. Parse reads it at
 * the shared offset, ToString writes it back in the same two-line form, Clone copies it, and
 * equality and hashing depend on that integer alone.
 */
using System;

using ConfigManagementValidateLib;

namespace ConfigManagementLib
{


public class SysProcSection_PDID : SysProcSectionBase
{
    /// <summary>
    /// Constructor, default
    /// </summary>
    public SysProcSection_PDID()
    {
        Clear();
    }


    /// <summary>
    /// Composite constructor
    /// </summary>
    public SysProcSection_PDID(int primaryDeviceID)
    {
        // Stores the ID with no range check and does not touch IsModified.
        primaryDeviceID_ = primaryDeviceID;
    }


    public override string SectionName
    {
        get { return "!PDID"; }
    }


    internal override void Parse
    (
        string file,
        ref int offset
    )
    {
        ParseSectionName(file, ref offset);
        ParseNL(file, ref offset);

        // Any integer ParseInt accepts is kept; this section has no range check.
        primaryDeviceID_ = ParseInt(file, ref offset);		ParseNL(file, ref offset);
    }


    public override SysProcSectionBase Clone()
    {
        // IsModified is not carried over to the copy.
        return new SysProcSection_PDID(primaryDeviceID_);
    }


    public sealed override void Clear()
    {
        primaryDeviceID_ = 0;
    }


    public int PrimaryDeviceID
    {
        get { return primaryDeviceID_; }
        set
        {
            if (value != primaryDeviceID_)
            {
                primaryDeviceID_ = value;
                IsModified = true;
            }
        }
    }


    public override string ToString()
    {
        return SectionName + "\n" +
            primaryDeviceID_.ToString() + "\n";
    }


    #region Implement IEquatable<SysProcSection_PDID>


    /// <summary>
    /// Two null references are equal; otherwise only primaryDeviceID_ decides, and IsModified is
    /// ignored.
    /// </summary>
    public static bool operator == (SysProcSection_PDID a, SysProcSection_PDID b)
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
            (a.primaryDeviceID_ == b.primaryDeviceID_)
        );
    }


    public static bool operator != (SysProcSection_PDID a, SysProcSection_PDID b)
    {
        return !(a == b);
    }


    public override bool Equals(object obj)
    {
        if (!(obj is SysProcSection_PDID)) return false;

        return (this == (SysProcSection_PDID)obj);
    }


    public override int GetHashCode()
    {
        // Hash of the ID alone, so sections with the same ID hash alike.
        return primaryDeviceID_.GetHashCode();
    }
    #endregion
    #region Implementation
    #endregion
    #region Private


    int primaryDeviceID_;
    #endregion
}
}
