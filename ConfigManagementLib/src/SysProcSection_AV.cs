using System;
using System.Linq;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    /// <summary>
    /// Area Velocity (SYS File !AV Section)
    /// </summary>
    public class SysProcSection_AV : SysProcSectionBase
    {
        /// <summary>
        /// Selects which shape fields Parse reads and ToString writes. Fields for the other shapes
        /// are kept but never written.
        /// </summary>
        private EnumAVType avType_;
        private DataItem siltLevel_;
        private DataItem roundData_;
        private DataItem uChanData_;
        private DataItem rectData_;
        private DataItem trapTopWidth_;
        private DataItem trapBottomWidth_;
        private DataItem trapHeight_;
        private DataItem ellipWidth_;
        private DataItem ellipHeight_;

        /// <summary>
        /// Default Constructor (Clears members)
        /// </summary>
        public SysProcSection_AV()
        {
            // Clear sets the type to ROUND and gives every DataItem field a fresh instance, so a
            // new section compares and hashes without a null field.
            Clear();
        }
        /// <summary>
        /// Overloaded Constructor
        /// </summary>
        /// <param name="avType">AV Type</param>
        /// <param name="siltLevel">Silt Level</param>
        /// <param name="roundData">Round Data</param>
        /// <param name="uChanData">U-Chan Data</param>
        /// <param name="rectData">Rect Data</param>
        /// <param name="trapTopWidth">Trap Top Width</param>
        /// <param name="trapBottomWidth">Trap Bottom Width</param>
        /// <param name="trapHeight">Trap Height</param>
        /// <param name="ellipWidth">Ellip Width</param>
        /// <param name="ellipHeight">Ellip Height</param>
        public SysProcSection_AV(EnumAVType avType, DataItem siltLevel, DataItem roundData, DataItem uChanData, DataItem rectData, DataItem trapTopWidth,
                                 DataItem trapBottomWidth, DataItem trapHeight, DataItem ellipWidth, DataItem ellipHeight)
        {
            // Stores every argument as given, including fields the chosen type does not use. Clone
            // relies on this so its copy compares equal to the source.
            avType_ = avType;
            siltLevel_ = siltLevel;
            roundData_ = roundData;
            uChanData_ = uChanData;
            rectData_ = rectData;
            trapTopWidth_ = trapTopWidth;
            trapBottomWidth_ = trapBottomWidth;
            trapHeight_ = trapHeight;
            ellipWidth_ = ellipWidth;
            ellipHeight_ = ellipHeight;
        }
        /// <summary>
        /// Section name: !AV
        /// </summary>
        public override string SectionName
        {
            get { return "!AV"; }
        }
        /// <summary>
        /// Parse contents of an !AV section from SYS file text
        /// </summary>
        /// <param name="file">SYS file text</param>
        /// <param name="offset">Start and finish offset in file text</param>
        internal override void Parse(string file, ref int offset)
        {
            //Section Name
            ParseSectionName(file, ref offset);

            //NL
            ParseNL(file, ref offset);

            //AV Type
            string avType = ParseQStr(file, ref offset);
            // The final else below maps to ELLIP, so it depends on this check having rejected any
            // other string. Matching is exact, so "round" is not "ROUND".
            Validate.CheckRange(avType, new String[] { "ROUND", "U-CHAN", "RECT", "TRAP", "ELLIP" });
            if (avType == "ROUND")
                avType_ = EnumAVType.ROUND;                                 //Round has 1 parameter
            else if (avType == "U-CHAN")
                avType_ = EnumAVType.UCHAN;                                 //U-Chan also has 1 parameter
            else if (avType == "RECT")
                avType_ = EnumAVType.RECT;                                  //Rectangle also has 1 parameter
            else if (avType == "TRAP")
                avType_ = EnumAVType.TRAP;                                  //Trap has 3 parameters
            else
                avType_ = EnumAVType.ELLIP;                                 //Ellipse has 2 parameters

            //Comma
            ParseComma(file, ref offset);

            //Silt Level
            siltLevel_ = ParseDataItem(file,ref offset);

            //Comma
            ParseComma(file, ref offset);

            // Only the fields of the chosen shape are read. Parse does not call Clear, so fields
            // of other shapes keep whatever they held before and still take part in ==.
            if(avType_==EnumAVType.ROUND)
            {
                roundData_ = ParseDataItem(file, ref offset);
            }
            else if(avType_==EnumAVType.UCHAN)
            {
                uChanData_ = ParseDataItem(file, ref offset);
            }
            else if (avType_ == EnumAVType.RECT)
            {
                rectData_ = ParseDataItem(file, ref offset);
            }
            else if (avType_ == EnumAVType.TRAP)
            {
                // Order is top width, bottom width, height. ToString writes the same order, and
                // swapping either side breaks the round trip.
                trapTopWidth_ = ParseDataItem(file, ref offset);
                //Comma
                ParseComma(file, ref offset);

                trapBottomWidth_ = ParseDataItem(file, ref offset);
                //Comma
                ParseComma(file, ref offset);

                trapHeight_ = ParseDataItem(file, ref offset);
            }
            else if (avType_ == EnumAVType.ELLIP)
            {
                // Width comes before height, matching the order ToString writes.
                ellipWidth_ = ParseDataItem(file, ref offset);
                //Comma
                ParseComma(file, ref offset);

                ellipHeight_ = ParseDataItem(file, ref offset);
            }

            //NL
            ParseNL(file, ref offset);
        }
        /// <summary>
        /// Clone contents of this object
        /// </summary>
        /// <returns>Clone object</returns>
        public override SysProcSectionBase Clone()
        {
            // Passes all ten fields, not just the ones for the current type, so the clone is == to
            // this section.
            return new SysProcSection_AV(avType_, siltLevel_, roundData_, uChanData_, rectData_, trapTopWidth_, trapBottomWidth_, trapHeight_, ellipWidth_, ellipHeight_);
        }
        /// <summary>
        /// Reset all values in data members to defaults
        /// </summary>
        public sealed override void Clear()
        {
            // ROUND is the default type, so a cleared section writes one shape value, taken from
            // the round data.
            avType_ = EnumAVType.ROUND;
            siltLevel_ = new DataItem();
            roundData_ = new DataItem();
            uChanData_ = new DataItem();
            rectData_ = new DataItem();
            trapTopWidth_ = new DataItem();
            trapBottomWidth_ = new DataItem();
            trapHeight_ = new DataItem();
            ellipWidth_ = new DataItem();
            ellipHeight_ = new DataItem();
        }
        /// <summary>
        /// AV Type
        /// </summary>
        public EnumAVType AVType
        {
            get { return avType_; }
            set
            {
                // IsModified is raised only when the value actually changes. Assigning the current
                // value leaves the flag as it was.
                if (value != avType_)
                {
                    avType_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Silt Level
        /// </summary>
        public DataItem SiltLevel
        {
            get { return siltLevel_; }
            set
            {
                // Uses DataItem's own != to decide whether this is a change.
                if (value != siltLevel_)
                {
                    siltLevel_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Round Data
        /// </summary>
        public DataItem RoundData
        {
            get { return roundData_; }
            set
            {
                if (value != roundData_)
                {
                    roundData_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// U-Chan Data
        /// </summary>
        public DataItem UChanData
        {
            get { return uChanData_; }
            set
            {
                if (value != uChanData_)
                {
                    uChanData_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Rect Data
        /// </summary>
        public DataItem RectData
        {
            get { return rectData_; }
            set
            {
                if (value != rectData_)
                {
                    rectData_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Trap Top Width
        /// </summary>
        public DataItem TrapTopWidth
        {
            get { return trapTopWidth_; }
            set
            {
                if (value != trapTopWidth_)
                {
                    trapTopWidth_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Trap Bottom Width
        /// </summary>
        public DataItem TrapBottomWidth
        {
            get { return trapBottomWidth_; }
            set
            {
                if (value != trapBottomWidth_)
                {
                    trapBottomWidth_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Trap Height
        /// </summary>
        public DataItem TrapHeight
        {
            get { return trapHeight_; }
            set
            {
                if (value != trapHeight_)
                {
                    trapHeight_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Ellipse Width
        /// </summary>
        public DataItem EllipWidth
        {
            get { return ellipWidth_; }
            set
            {
                if (value != ellipWidth_)
                {
                    ellipWidth_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// Ellipse Height
        /// </summary>
        public DataItem EllipHeight
        {
            get { return ellipHeight_; }
            set
            {
                if (value != ellipHeight_)
                {
                    ellipHeight_ = value;
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Get Section as string suitable for output to a SYS file
        /// </summary>
        /// <returns>Section as formatted string</returns>
        public override string ToString()
        {
            // Layout is the section name and a newline, then the quoted type, silt level and shape
            // values separated by commas, then a newline. For TRAP that is five values after the
            // name: type, silt, top width, bottom width, height.
            String s = SectionName + "\n";

            if (avType_ == EnumAVType.ROUND)
                s+=ConfigFormat.FormatQStr("ROUND");
            else if (avType_ == EnumAVType.UCHAN)
                s += ConfigFormat.FormatQStr("U-CHAN");
            else if (avType_ == EnumAVType.RECT)
                s += ConfigFormat.FormatQStr("RECT");
            else if (avType_ == EnumAVType.TRAP)
                s += ConfigFormat.FormatQStr("TRAP");
            else
                s += ConfigFormat.FormatQStr("ELLIP");

            // Silt level always sits between the type and the shape values, whatever the type.
            // Parse expects it there.
            s += ","+ConfigFormat.FormatDataItem(siltLevel_) + ",";

            // Writes only the current type's fields. Values stored for other shapes are dropped
            // from the output.
            if (avType_ == EnumAVType.ROUND)
                s += ConfigFormat.FormatDataItem(roundData_);
            else if (avType_ == EnumAVType.UCHAN)
                s += ConfigFormat.FormatDataItem(uChanData_);
            else if (avType_ == EnumAVType.RECT)
                s += ConfigFormat.FormatDataItem(rectData_);
            else if (avType_ == EnumAVType.TRAP)
            {
                s += ConfigFormat.FormatDataItem(trapTopWidth_) + "," + ConfigFormat.FormatDataItem(trapBottomWidth_)+ "," + ConfigFormat.FormatDataItem(trapHeight_);
            }
            else if (avType_ == EnumAVType.ELLIP)
            {
                s += ConfigFormat.FormatDataItem(ellipWidth_) + "," + ConfigFormat.FormatDataItem(ellipHeight_);
            }

            s += "\n";
            return s;
        }

        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if equal, else false</returns>
        public static bool operator ==(SysProcSection_AV a, SysProcSection_AV b)
        {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, null) && (System.Object.ReferenceEquals(b, null)))
            {
                // Two null references are equal. The same instance passed twice falls through to
                // the field check and also compares equal.
                return (true);
            }

            // If one is null, but not both, return false.
            if ((System.Object.ReferenceEquals(a, null)) || (System.Object.ReferenceEquals(b, null)))
            {
                return false;
            }

            // Return true if the fields match:
            return a.avType_ == b.avType_ && a.siltLevel_ == b.siltLevel_ && a.roundData_ == b.roundData_ && a.uChanData_ == b.uChanData_ && a.rectData_ == b.rectData_ && a.trapTopWidth_ == b.trapTopWidth_ && a.trapBottomWidth_ == b.trapBottomWidth_ && a.trapHeight_ == b.trapHeight_ && 
                   a.ellipWidth_ == b.ellipWidth_ && a.ellipHeight_ == b.ellipHeight_;
        }
        /// <summary>
        /// Not Equal
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns>true if not equal, else false</returns>
        public static bool operator !=(SysProcSection_AV a, SysProcSection_AV b)
        {
            return !(a == b);
        }
        /// <summary>
        /// Equal
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>true if equal, else false</returns>
        public override bool Equals(object obj)
        {
            // The is test is false for null, so Equals(null) returns false rather than reaching
            // ==.
            if (!(obj is SysProcSection_AV))
                return false;
            // Defers to ==, which compares all ten fields. Two sections that write identical text
            // can still differ if their unused shape fields differ.
            return (this == ((SysProcSection_AV)obj));
        }
        /// <summary>
        /// Hash function
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // XORs the same ten fields that == compares, so sections equal under == produce the
            // same hash.
            return avType_.GetHashCode() ^ siltLevel_.GetHashCode() ^ roundData_.GetHashCode() ^ uChanData_.GetHashCode() ^rectData_.GetHashCode() ^ trapTopWidth_.GetHashCode() ^ trapBottomWidth_.GetHashCode() ^ trapHeight_.GetHashCode() ^ ellipWidth_.GetHashCode()
                   ^ ellipHeight_.GetHashCode();
        }
    }
}
