using ConfigManagementSPALib; 

namespace ConfigManagementLib
{
    /// <summary>
    /// The sysproc section that handles the user set
    /// APN.
    ///
    /// User set APNs are entered on a screen, that also
    /// has a download set of permanent APNs.  The APNs
    /// are then written to a file. (-APNUpdate)
    ///
    /// Each 'line' of the APNs are sent to the Query
    /// Processor '!APN_1', '!APN_2', etc.  The line
    /// number increases as does the APN number.
    /// Each line must be unique.
    /// 
    /// The APN section is the same as the route as 
    /// neither can be rolled.  Unlike GPRS and WIFI
    /// that can be rolled.
    /// </summary>
    public class SysProcSection_APN_1 : SysProcSection_APN
    {
        /// <summary>
        /// Constructor that takes no parameters.  All
        /// member variables will be set to "invalid"
        /// states.
        /// </summary>
        public SysProcSection_APN_1()
            : base("!APN_1", "")
        {
        }

        /// <summary>
        /// Constructor that takes all the parameters.
        /// </summary>
        /// <param name="apnField">The apn field.</param>
        public SysProcSection_APN_1(string apnField)
            : base("!APN_1", apnField)
        {
        }
        /// <summary>
        /// Member function that will create a deep
        /// copy that is not bound to member variables.
        /// </summary>
        /// <returns>A deep copy of this object.</returns>
        public override SysProcSectionBase Clone()
        {
            // The copy is created as this same subclass so its section name stays "!APN_1",
            // keeping it on the same numbered line sent to the query processor. Passing the
            // current APN field through the one-argument constructor gives the copy this entry's
            // value instead of the empty default. Any field added to the base APN section must
            // also be passed here.
            return new SysProcSection_APN_1(this.apnField_);
        }
    }
}
