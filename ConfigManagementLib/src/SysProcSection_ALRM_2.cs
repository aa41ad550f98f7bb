using ConfigManagementSPALib;

namespace ConfigManagementLib
{
    /// <summary>
    /// The sysproc section that handles the alarm 2
    /// trigger.
    ///
    /// Any trigger that has an event set for a particular
    /// alarm index (I.E. Alarm1) will give an alarm trigger
    /// condition that references alarm index 2.
    /// </summary>
    public class SysProcSection_ALRM_2 : SysProcSection_ALRM
    {
        /// <summary>
        /// Constructor that takes no parameters.  All
        /// member variables will be set to "invalid" 
        /// states.
        /// </summary>
        public SysProcSection_ALRM_2()
            : base("!ALRM_2")
        {
        }

        /// <summary>
        /// Constructor that takes all the parameters.
        /// </summary>
        /// <param name="triggerQualifier">The trigger qualifier object.</param>
        /// <param name="trigID">The unique id of the trigger.</param>
        /// <param name="notifyID">The index of the notify.</param>
        /// <param name="alarmMsg">The alarm message.</param>
        public SysProcSection_ALRM_2(SysProcAddress triggerQualifier, 
                                     int trigID, 
                                     int notifyID, 
                                     string alarmMsg)
            : base("!ALRM_2", triggerQualifier, trigID, notifyID, alarmMsg)
        {
        }

        /// <summary>
        /// Member function that will create a deep
        /// copy that is not bound to member variables.
        /// </summary>
        /// <returns>A deep copy of this object.</returns>
        public override SysProcSectionBase Clone()
        {
            // The copy is built through the full-parameter constructor, so it carries this entry's
            // current trigger address, trigger id, notify index and alarm message rather than the
            // "invalid" defaults of the parameterless constructor. Creating this same subclass
            // keeps the section name fixed at "!ALRM_2". Any field added to the base alarm section
            // must also be passed here, or clones will silently drop it.
            return new SysProcSection_ALRM_2(this.triggerQualifier_, this.trigID_, this.notifyID_, this.alarmMsg_);
        }
    }
}
