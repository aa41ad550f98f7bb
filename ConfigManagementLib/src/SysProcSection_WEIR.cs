/*
 * Holds one weir configuration block: a weir type plus the one detail that type needs, which is a
 * V-notch angle, a crest-length data item or a Thelmar size. Parse reads the quoted type name,
 * then branches on it to read the matching value. ToString writes the same layout back with the
 * same branches, so the two must change together. Setters mark IsModified only on a real change.
 * ==, Equals and GetHashCode compare every field, including the ones the current type does not
 * use.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class SysProcSection_WEIR: SysProcSectionBase
    {
        public SysProcSection_WEIR()
        {
            Clear();
        }

        /// <summary>
        /// Stores the values without validation and leaves IsModified false; Clone relies on this
        /// constructor.
        /// </summary>
        public SysProcSection_WEIR(EnumWeirType weirType, EnumWeirVNotchData vNotchData, DataItem crestLength, EnumWeirThelmarData thelmarData)
        {
            weirType_ = weirType;
            vNotchData_ = vNotchData;
            crestLength_ = crestLength;
            thelmarData_ = thelmarData;
        }

        public override string SectionName
        {
            get { return "!WEIR"; }
        }

        /// <summary>
        /// Layout is the name, a newline, the quoted type, a comma, the type-specific value, then a
        /// newline or end of text. Fields that belong to other types keep their previous values, so
        /// parsing a THELMAR block leaves vNotchData_ and crestLength_ as they were.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            string weirType = ParseQStr(file, ref offset);
            ParseComma(file, ref offset);
            Validate.CheckRange(weirType, "VNOTCH", "RECT_W", "RECT_WO", "CIPPO", "THELMAR");
            // The else branch maps any name not matched above to THELMAR.
            if (weirType == "VNOTCH")
                weirType_ = EnumWeirType.VNOTCH;
            else if (weirType == "RECT_W")
                weirType_ = EnumWeirType.RECT_W;
            else if (weirType == "RECT_WO")
                weirType_ = EnumWeirType.RECT_WO;
            else if (weirType == "CIPPO")
                weirType_ = EnumWeirType.CIPPO;
            else
                weirType_ = EnumWeirType.THELMAR;

            if (WeirType == EnumWeirType.VNOTCH)
            {
                string vNotchData = ParseQStr(file, ref offset);
                // Angles are matched as exact strings, so "22.5" needs its decimal point. A string
                // matched by none of the earlier tests falls to VND120 in the final else.
                Validate.CheckRange(vNotchData, "22.5", "30", "45", "60", "90", "120");
                if (vNotchData == "22.5")
                    vNotchData_ = EnumWeirVNotchData.VND22_5;
                else if (vNotchData == "30")
                    vNotchData_ = EnumWeirVNotchData.VND30;
                else if (vNotchData == "45")
                    vNotchData_ = EnumWeirVNotchData.VND45;
                else if (vNotchData == "60")
                    vNotchData_ = EnumWeirVNotchData.VND60;
                else if (vNotchData == "90")
                    vNotchData_ = EnumWeirVNotchData.VND90;
                else
                    vNotchData_ = EnumWeirVNotchData.VND120;
            }
            else if (weirType_ == EnumWeirType.RECT_W || weirType_ == EnumWeirType.RECT_WO || weirType_ == EnumWeirType.CIPPO)
            {
                // Unlike the other values this one is not a quoted string but a full seven-field
                // DataItem.
                crestLength_ = ParseDataItem(file, ref offset);
            }
            else if (weirType_ == EnumWeirType.THELMAR)
            {
                string thelmarData = ParseQStr(file, ref offset);
                Validate.CheckRange(thelmarData, "6in", "8in", "10in", "12in", "15in");
                if (thelmarData == "6in")
                    thelmarData_ = EnumWeirThelmarData.TD6IN;
                else if (thelmarData == "8in")
                    thelmarData_ = EnumWeirThelmarData.TD8IN;
                else if (thelmarData == "10in")
                    thelmarData_ = EnumWeirThelmarData.TD10IN;
                else if (thelmarData == "12in")
                    thelmarData_ = EnumWeirThelmarData.TD12IN;
                else
                    thelmarData_ = EnumWeirThelmarData.TD15IN;
            }

            ParseNL(file, ref offset);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_WEIR(weirType_, vNotchData_, crestLength_, thelmarData_);
        }

        /// <summary>
        /// Defaults are VNOTCH, the 22.5 angle, a default-constructed DataItem and the 6in size;
        /// IsModified is not touched. Sealed, so the constructor's call cannot reach a further
        /// override.
        /// </summary>
        public sealed override void Clear()
        {
            weirType_ = EnumWeirType.VNOTCH;
            vNotchData_ = EnumWeirVNotchData.VND22_5;
            crestLength_ = new DataItem();
            thelmarData_ = EnumWeirThelmarData.TD6IN;
        }

        /// <summary>
        /// Each setter compares before assigning, so writing back the current value does not mark
        /// the section modified.
        /// </summary>
        public EnumWeirType WeirType
        {
            get { return weirType_; }
            set
            {
                if (value != weirType_)
                {
                    weirType_ = value;
                    IsModified = true;
                }
            }
        }

        public EnumWeirVNotchData VNotchData
        {
            get { return vNotchData_; }
            set
            {
                if (value != vNotchData_)
                {
                    vNotchData_ = value;
                    IsModified = true;
                }
            }
        }


        public DataItem CrestLength
        {
            get { return crestLength_; }
            set
            {
                if (value != crestLength_)
                {
                    crestLength_ = value;
                    IsModified = true;
                }
            }
        }

        public EnumWeirThelmarData ThelmarData
        {
            get { return thelmarData_; }
            set
            {
                if (value != thelmarData_)
                {
                    thelmarData_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Mirrors Parse branch for branch. A VNOTCH section with VND90 produces the name line,
        /// then the quoted VNOTCH, a comma and the quoted 90, followed by a newline.
        /// </summary>
        public override string ToString()
        {
            string s = SectionName + "\n";
            if (WeirType == EnumWeirType.VNOTCH)
                s += ConfigFormat.FormatQStr("VNOTCH");
            else if (weirType_ == EnumWeirType.RECT_W)
                s += ConfigFormat.FormatQStr("RECT_W");
            else if (weirType_ == EnumWeirType.RECT_WO)
                s += ConfigFormat.FormatQStr("RECT_WO");
            else if (weirType_ == EnumWeirType.CIPPO)
                s += ConfigFormat.FormatQStr("CIPPO");
            else
                s += ConfigFormat.FormatQStr("THELMAR");
            s += ",";

            if (WeirType == EnumWeirType.VNOTCH)
            {
                if (vNotchData_ == EnumWeirVNotchData.VND22_5)
                    s += ConfigFormat.FormatQStr("22.5");
                else if (vNotchData_ == EnumWeirVNotchData.VND30)
                    s += ConfigFormat.FormatQStr("30");
                else if (vNotchData_ == EnumWeirVNotchData.VND45)
                    s += ConfigFormat.FormatQStr("45");
                else if (vNotchData_ == EnumWeirVNotchData.VND60)
                    s += ConfigFormat.FormatQStr("60");
                else if (vNotchData_ == EnumWeirVNotchData.VND90)
                    s += ConfigFormat.FormatQStr("90");
                else
                    s += ConfigFormat.FormatQStr("120");
            }
            else if (weirType_ == EnumWeirType.RECT_W || weirType_ == EnumWeirType.RECT_WO || weirType_ == EnumWeirType.CIPPO)
            {
                s += ConfigFormat.FormatDataItem(crestLength_);
            }
            else if (weirType_ == EnumWeirType.THELMAR)
            {
                if (thelmarData_ == EnumWeirThelmarData.TD6IN)
                    s += ConfigFormat.FormatQStr("6in");
                else if (thelmarData_ == EnumWeirThelmarData.TD8IN)
                    s += ConfigFormat.FormatQStr("8in");
                else if (thelmarData_ == EnumWeirThelmarData.TD10IN)
                    s += ConfigFormat.FormatQStr("10in");
                else if (thelmarData_ == EnumWeirThelmarData.TD12IN)
                    s += ConfigFormat.FormatQStr("12in");
                else
                    s += ConfigFormat.FormatQStr("15in");
            }
            s += "\n";
            return s;
        }

        /// <summary>
        /// All four fields are compared whatever the type, so two THELMAR sections that differ only
        /// in the unused vNotchData_ are unequal. The casts to Object make the null checks use
        /// reference comparison instead of recursing into this operator.
        /// </summary>
        public static bool operator ==(SysProcSection_WEIR a, SysProcSection_WEIR b)
        {
            if (a as Object == null && b as Object == null)
                return true;
            if (a as Object == null || b as Object == null)
                return false;
            return a.weirType_ == b.weirType_
                    && a.vNotchData_ == b.vNotchData_
                    && a.crestLength_ == b.crestLength_
                    && a.thelmarData_ == b.thelmarData_;
        }

        public static bool operator !=(SysProcSection_WEIR a, SysProcSection_WEIR b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_WEIR))
                return false;
            return this == (SysProcSection_WEIR)obj;
        }

        /// <summary>
        /// XOR of the same four fields that == compares, so equal sections get equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return weirType_.GetHashCode() ^ vNotchData_.GetHashCode()
                ^ crestLength_.GetHashCode() ^ thelmarData_.GetHashCode();
        }

        private EnumWeirType weirType_;
        private EnumWeirVNotchData vNotchData_;
        private DataItem crestLength_;
        private EnumWeirThelmarData thelmarData_;

    }
}
