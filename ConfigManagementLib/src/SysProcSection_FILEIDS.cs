/*
 * Holds the "!FILEIDS" section: the address of the system processor that owns the files, a config
 * file ID and time, and a calibration file ID and time. Parse reads the address, then two 16-bit
 * IDs with their times, and builds both OmegaFileID values from the parsed address. ToString
 * writes only the numeric FileID of each ID, and == and GetHashCode also compare only FileID for
 * the IDs, alongside the address and times. IsModified also reports and resets the address
 * object's own flag.
 */
using System;

using ConfigManagementCommonCPPLib;
using ConfigManagementSPALib;

namespace ConfigManagementLib
{
    public class SysProcSection_FILEIDS : SysProcSectionBase
    {
        private SysProcAddress fileSysProcSPA_;
        private OmegaFileID configFileID_;
        private int configFileTime_;
        private OmegaFileID calibFileID_;
        private int calibFileTime_;

        public SysProcSection_FILEIDS()
        {
            Clear();
        }

        public SysProcSection_FILEIDS(
            OmegaFileID configFileID,
            int configFileTime,
            OmegaFileID calibFileID,
            int calibFileTime)
        {
            // The public constructor takes the address from the config file ID; the calibration
            // ID's address is not consulted.
            fileSysProcSPA_ = configFileID.SPA;
            configFileID_ = configFileID;
            configFileTime_ = configFileTime;
            calibFileID_ = calibFileID;
            calibFileTime_ = calibFileTime;
        }

        /// <summary>
        /// The protected constructor lets Clone pass the address separately, keeping it even if it
        /// differs from the one inside the config ID.
        /// </summary>
        protected SysProcSection_FILEIDS(
            SysProcAddress fileSysProcSPA,
            OmegaFileID configFileID,
            int configFileTime,
            OmegaFileID calibFileID,
            int calibFileTime)
        {
            fileSysProcSPA_ = fileSysProcSPA;
            configFileID_ = configFileID;
            configFileTime_ = configFileTime;
            calibFileID_ = calibFileID;
            calibFileTime_ = calibFileTime;
        }

        public override string SectionName
        {
            get { return "!FILEIDS"; }
        }

        internal override void Parse(String file, ref int offset)
        {
            ParseSectionName(file, ref offset);
            ParseNL(file, ref offset);

            fileSysProcSPA_ = ParseSysProcAddress(file, ref offset);
            ParseComma(file, ref offset);
            // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535, so an ID
            // such as -1 or 70000 aborts the parse.
            UInt16 configID = Convert.ToUInt16(ParseInt(file, ref offset));
            ParseComma(file, ref offset);
            configFileTime_ = ParseInt(file, ref offset);
            ParseComma(file, ref offset);
            UInt16 calibID = Convert.ToUInt16(ParseInt(file, ref offset));
            ParseComma(file, ref offset);
            calibFileTime_ = ParseInt(file, ref offset);
            ParseNL(file, ref offset);

            // Both IDs are built only after the whole line is read, each paired with the address
            // parsed from that line.
            configFileID_ = new OmegaFileID(fileSysProcSPA_, configID);
            calibFileID_ = new OmegaFileID(fileSysProcSPA_, calibID);
        }

        public override SysProcSectionBase Clone()
        {
            return new SysProcSection_FILEIDS(
                fileSysProcSPA_,
                configFileID_,
                configFileTime_,
                calibFileID_,
                calibFileTime_);
        }

        public sealed override void Clear()
        {
            fileSysProcSPA_ = new SysProcAddress();
            configFileID_ = new OmegaFileID();
            configFileTime_ = 0;
            calibFileID_ = new OmegaFileID();
            calibFileTime_ = 0;
        }

        public SysProcAddress FileSysProcSPA
        {
            get { return fileSysProcSPA_; }
            set
            {
                if (fileSysProcSPA_ != value)
                {
                    fileSysProcSPA_ = value;
                    // Goes to base.IsModified directly, so only the base flag is set and the
                    // override below does not touch the address object's flag.
                    base.IsModified = true;
                }
            }
        }

        public OmegaFileID ConfigFileID
        {
            get { return configFileID_; }
            set
            {
                if (configFileID_ != value)
                {
                    configFileID_ = value;
                    base.IsModified = true;
                }
            }
        }

        public int ConfigFileTime
        {
            get { return configFileTime_; }
            set
            {
                if (configFileTime_ != value)
                {
                    configFileTime_ = value;
                    base.IsModified = true;
                }
            }
        }

        public OmegaFileID CalibFileID
        {
            get { return calibFileID_; }
            set
            {
                if (calibFileID_ != value)
                {
                    calibFileID_ = value;
                    base.IsModified = true;
                }
            }
        }

        public int CalibFileTime
        {
            get { return calibFileTime_; }
            set
            {
                if (calibFileTime_ != value)
                {
                    calibFileTime_ = value;
                    base.IsModified = true;
                }
            }
        }

        public override bool IsModified
        {
            get
            {
                // Also reports the address object's own flag, so the section reads as modified
                // when that flag is set even if no setter here changed a value.
                return base.IsModified
                        || fileSysProcSPA_.IsModified;
            }
            set
            {
                base.IsModified = value;
                // Setting cascades to the address, so clearing after a save clears both flags.
                fileSysProcSPA_.IsModified = value;
            }
        }

        public override string ToString()
        {
            // Only the numeric FileID is written; the address inside each OmegaFileID is not.
            // Parse rebuilds it from the address field at the start of the line.
            return (SectionName + "\n"
                    + ConfigFormat.FormatSysProcAddress(fileSysProcSPA_) + ","
                    + configFileID_.FileID.ToString() + ","
                    + configFileTime_.ToString() + ","
                    + calibFileID_.FileID.ToString() + ","
                    + calibFileTime_.ToString() + "\n");
        }

        public static bool operator ==(SysProcSection_FILEIDS a, SysProcSection_FILEIDS b)
        {
            if (object.ReferenceEquals(a, null) && object.ReferenceEquals(b, null))
            {
                return true;
            }
            else if (object.ReferenceEquals(a, null) || object.ReferenceEquals(b, null))
            {
                return false;
            }

            // The file IDs are compared by their FileID numbers only, not by the addresses they
            // carry.
            return ((a.fileSysProcSPA_ == b.fileSysProcSPA_)
                    && (a.configFileID_.FileID == b.configFileID_.FileID)
                    && (a.fileSysProcSPA_ == b.fileSysProcSPA_)
                    && (a.configFileTime_ == b.configFileTime_)
                    && (a.calibFileID_.FileID == b.calibFileID_.FileID)
                    && (a.calibFileTime_ == b.calibFileTime_));
        }

        public static bool operator !=(SysProcSection_FILEIDS a, SysProcSection_FILEIDS b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is SysProcSection_FILEIDS))
            {
                return false;
            }
            return (this == (SysProcSection_FILEIDS)obj);
        }

        public override int GetHashCode()
        {
            return (fileSysProcSPA_.GetHashCode()
                    ^ configFileID_.FileID.GetHashCode()
                    ^ fileSysProcSPA_.GetHashCode()
                    ^ configFileTime_.GetHashCode()
                    ^ calibFileID_.FileID.GetHashCode()
                    ^ calibFileTime_.GetHashCode());
        }
    }
}
