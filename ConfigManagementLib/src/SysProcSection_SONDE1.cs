/*
 * Defines the sonde 2 variant of the sonde processing section. Its only difference from the base
 * is the fixed tag "!SONDE1", which both constructors hand to the base. The parameterless
 * constructor supplies the tag alone, and the full one forwards every sonde setting. Clone builds
 * an equivalent object through the full constructor from the base's stored fields.
 */
namespace ConfigManagementLib
{
    /// <summary>
    /// 
    /// Sonde 1 System Processing Section class
    /// Derived from SysProcSection_SONDE 
    /// 
    /// </summary>
    public class SysProcSection_SONDE1 : SysProcSection_SONDE
    {
        /// <summary>
        /// 
        /// Constructor
        /// 
        /// </summary>
        public SysProcSection_SONDE1() : base("!SONDE1") { }
        /// <summary>
        /// The tag is passed ahead of the sonde settings, so a section built this way always
        /// carries "!SONDE1" whatever values it is given.
        /// </summary>
        public SysProcSection_SONDE1(EnumSondeConnect sondeConnect,
                                    int sdi12addr,
                                    int rs232addr,
                                    string sondeMfg,
                                    string sondeModel,
                                    string sondeSNum,
                                    int sondeParamCount)
            : base("!SONDE1", sondeConnect, sdi12addr, rs232addr, sondeMfg, sondeModel, sondeSNum, sondeParamCount) { }

        /// <summary>
        /// 
        /// Clone a deep copy of this object instance, including all its referenced objects
        /// 
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            // Each stored setting is copied into a new instance. The strings are shared
            // references, but .NET strings are immutable. The tag comes from the constructor, not
            // from this object.
            return new SysProcSection_SONDE1(sondeConnect_,
                                            sdi12addr_,
                                            rs232addr_,
                                            sondeMfg_,
                                            sondeModel_,
                                            sondeSNum_,
                                            sondeParamCount_);
        }
    }
}
