// ConfigManagementCommonCPPLib (the managed wrapper of the native COmegaFileID) is held by no part of
// the suite; the members its callers (ConfigManagementLib, ModuleResolutionLib, ConfigManagementNetLib) use
// are written here, in the namespace they name.
using ConfigManagementSPALib;

namespace ConfigManagementCommonCPPLib
{
    /// <summary>
    /// The data volume kept in the two low bits of a file ID word.
    /// </summary>
    public enum EnumDataVolume
    {
        ENUMDATAVOLUME_NULL = 0,
        ENUM_DATAVOL_ROMFS_CONFIG = 1
    }

    /// <summary>
    /// A file of a sysproc: its address and its ID word (index in bits 2 and up, volume in bits 0-1).
    /// </summary>
    public class OmegaFileID
    {
        private SysProcAddress spa_;
        private ushort fileID_;

        public OmegaFileID()
        {
            spa_ = new SysProcAddress();
        }

        public OmegaFileID(SysProcAddress spa, ushort fileID)
        {
            spa_ = spa;
            fileID_ = fileID;
        }

        public OmegaFileID(SysProcAddress spa, EnumDataVolume volume, ushort index)
            : this(spa, (ushort)((index << 2) | (int)volume))
        {
        }

        public SysProcAddress SPA { get { return spa_; } set { spa_ = value; } }

        public ushort FileID { get { return fileID_; } }

        public EnumDataVolume Volume { get { return (EnumDataVolume)(fileID_ & 3); } }
    }
}
