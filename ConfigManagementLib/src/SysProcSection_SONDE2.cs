/*
 * Defines the sonde 2 counterpart of the sonde 1 section, fixing the tag "!SONDE2" for every
 * instance. Both constructors pass that tag to the base, with or without the connection, address,
 * manufacturer, model, serial number and parameter count settings. Clone copies those base fields
 * into a fresh instance through the full constructor.
 */
namespace ConfigManagementLib
{
    /// <summary>
    /// 
    /// Sonde 2 System Processing Section class
    /// Derived from SysProcSection_SONDE 
    /// 
    /// </summary>
    public class SysProcSection_SONDE2 : SysProcSection_SONDE
    {
        /// <summary>
        /// 
        /// Constructor
        /// 
        /// </summary>
        public SysProcSection_SONDE2() : base("!SONDE2") { }
        /// <summary>
        /// The base always receives "!SONDE2" first, followed by the caller's settings unchanged,
        /// so the tag cannot be set per instance.
        /// </summary>
        public SysProcSection_SONDE2(EnumSondeConnect sondeConnect,
                                    int sdi12addr,
                                    int rs232addr,
                                    string sondeMfg,
                                    string sondeModel,
                                    string sondeSNum,
                                    int sondeParamCount)
            : base("!SONDE2", sondeConnect, sdi12addr, rs232addr, sondeMfg, sondeModel, sondeSNum, sondeParamCount) { }

        /// <summary>
        /// 
        /// Clone a deep copy of this object instance, including all its referenced objects
        /// 
        /// </summary>
        public override SysProcSectionBase Clone()
        {
            // The result is typed as SysProcSectionBase, so a caller needs a cast to treat the
            // copy as SONDE2. It gets the same tag and the same field values as this object.
            return new SysProcSection_SONDE2(sondeConnect_,
                                            sdi12addr_,
                                            rs232addr_,
                                            sondeMfg_,
                                            sondeModel_,
                                            sondeSNum_,
                                            sondeParamCount_);
        }
    }
}
