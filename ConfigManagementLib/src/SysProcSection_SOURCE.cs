/*
 * Holds a source description: a link number, a SysProcAddress, and a source kind that is either
 * "SP" or "DEVICE". A device ID and device index appear in the text only for the "DEVICE" kind.
 * Parse reads the header and one comma-separated line, reading the two device fields only after
 * "DEVICE", and ToString writes the same layout back. Setters range-check their values and set
 * IsModified only on a real change. Equality and hashing cover all five fields.
 */
namespace ConfigManagementLib
{
    using ConfigManagementSPALib;
    using ConfigManagementValidateLib;

    public class SysProcSection_SOURCE : SysProcSectionBase
    {
        private int srcLink_;
        private SysProcAddress spa_;
        private string srcInfo_;
        private int deviceID_;
        private int deviceIndex_;
        public SysProcSection_SOURCE()
        {
            Clear();
        }
        /// <summary>
        /// Checks only the link number (0..9) and the kind. The device fields are stored as given.
        /// </summary>
        public SysProcSection_SOURCE(int srcLink, SysProcAddress spa, string srcInfo,
            int deviceID, int deviceIndex)
        {
            srcLink_ = srcLink;
            spa_ = spa;
            srcInfo_ = srcInfo;
            deviceID_ = deviceID;
            deviceIndex_ = deviceIndex;

            Validate.CheckRange<int>(srcLink_, 0, 9);
            Validate.CheckRange<string>(srcInfo_, new string[] {"SP", "DEVICE"});
        }
        public override string SectionName { get {return "!SOURCE";} }

        /// <summary>
        /// With "SP" the line ends after the quoted kind. With "DEVICE", two more comma-separated
        /// integers follow: the device ID (0..9) and the device index (0..15). Parse does not reset
        /// the device fields, so after an "SP" line they keep their earlier values.
        /// </summary>
        internal override void Parse(string file, ref int offset)
        {

            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);
            
            srcLink_ = ParseInt(file, ref offset);
            Validate.CheckRange<int>(srcLink_, 0, 9);
            ParseComma(file, ref offset);

            spa_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);

            srcInfo_ = ParseQStr(file, ref offset);
            Validate.CheckRange<string>(srcInfo_, new string[] {"SP", "DEVICE"});

            if(srcInfo_ == "DEVICE")
            {
                ParseComma(file, ref offset);
                deviceID_ = ParseInt(file, ref offset);
                Validate.CheckRange<int>(deviceID_, 0, 9);
                ParseComma(file, ref offset);
                deviceIndex_ = ParseInt(file, ref offset);
                Validate.CheckRange<int>(deviceIndex_, 0, 15);
            }

            ParseNL(file, ref offset);
        }
        /// <summary>
        /// Rebuilds the section through the checking constructor, so the copy goes through the same
        /// link and kind checks.
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_SOURCE(srcLink_, spa_, srcInfo_, deviceID_, deviceIndex_);
        }
        /// <summary>
        /// The defaults describe an "SP" source on link 0 with a new SysProcAddress and zero device
        /// fields.
        /// </summary>
        public sealed override void Clear()
		{
            srcLink_ = 0;
            spa_ = new SysProcAddress();
            srcInfo_ = "SP";
            deviceID_ = 0;
            deviceIndex_ = 0;
        }
        public int SrcLink
        {
            get { return srcLink_; }
            set
            {
                Validate.CheckRange<int>(value, 0, 9);
                if (value != srcLink_)
                {
                    srcLink_ = value;
                    IsModified = true;
                }
            }
        }

        public SysProcAddress SPA
        {
            get { return spa_; }
            set
            {
                // Uses SysProcAddress's own != operator to decide whether the assignment counts as
                // a change.
                if (value != spa_)
                {
                    spa_ = value;
                    IsModified = true;
                }
            }
        }
        public string SrcInfo
        {
            get { return srcInfo_; }
            set
            {
                Validate.CheckRange<string>(value, new string[] {"SP", "DEVICE"});
                if (value != srcInfo_)
                {
                    srcInfo_ = value;
                    IsModified = true;
                }
            }
        }
        public int DeviceID
        {
            get { return deviceID_; }
            set
            {
                Validate.CheckRange<int>(value, 0, 9);
                if (value != deviceID_)
                {
                    deviceID_ = value;
                    IsModified = true;
                }
            }
        }
        public int DeviceIndex
        {
            get { return deviceIndex_; }
            set
            {
                Validate.CheckRange<int>(value, 0, 15);
                if (value != deviceIndex_)
                {
                    deviceIndex_ = value;
                    IsModified = true;
                }
            }
        }
        /// <summary>
        /// For example, link 2, kind "DEVICE", device ID 1 and index 5 give the header line, then
        /// 2, the formatted address and the quoted kind joined by commas, followed by ",1,5" and a
        /// line break. With "SP" the ",1,5" part is left out.
        /// </summary>
        public override string ToString()
        {
            string sec = SectionName + "\n" +
                        srcLink_.ToString() + "," +
                        ConfigFormat.FormatSysProcAddress(spa_) + "," +
                        ConfigFormat.FormatQStr(srcInfo_);
            if(srcInfo_ == "DEVICE")
            {
                sec += "," + deviceID_.ToString() + "," + deviceIndex_.ToString();
            }
            sec += "\n";
            return sec;
        }
        /// <summary>
        /// Two nulls are equal and one null is not. Otherwise all five fields must match, so two
        /// "SP" sections that differ only in the unwritten device fields are unequal.
        /// </summary>
        public static bool operator ==(SysProcSection_SOURCE a, SysProcSection_SOURCE b)
        {
            if (ReferenceEquals(a, null) && ReferenceEquals(b, null))
                return true;
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return false;
            return (a.srcLink_ == b.srcLink_) && (a.spa_ == b.spa_) && (a.srcInfo_ == b.srcInfo_)
                && (a.deviceID_ == b.deviceID_) && (a.deviceIndex_ == b.deviceIndex_);
        }
        public static bool operator !=(SysProcSection_SOURCE a, SysProcSection_SOURCE b) { return !(a == b); }
        public override bool Equals(object obj) { if (!(obj is SysProcSection_SOURCE)) return false; return this == (SysProcSection_SOURCE)obj; }
        /// <summary>
        /// XORs the same fields that == compares, keeping equal sections at equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return (srcLink_.GetHashCode() ^ spa_.GetHashCode() ^
                srcInfo_.GetHashCode() ^ deviceID_.GetHashCode() ^ deviceIndex_.GetHashCode());
        }
    }
}
