using System;
using LorsaNor;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Flow_Level_Rate.
    /// </summary>
    public class History_Flow_Level_Rate : HistoryEntryBase 
    {
        /// <summary>
        /// Private variable that tells whether or not it is extended or not.
        /// </summary>
        private readonly bool extended;

        /// <summary>
        /// Gets the rate in seconds.
        /// </summary>
        public int Rate { get; private set; }

        /// <summary>
        /// Gets the flow type.
        /// </summary>
        public FLType FlowType { get; private set; }

        /// <summary>
        /// Gets the sysProcName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the zeroFlow flag.
        /// </summary>
        public bool ZeroFlow { get; private set; }

        /// <summary>
        /// Gets the flow min.
        /// </summary>
        public double FlowMin { get; private set; }

        /// <summary>
        /// Gets the flow max.
        /// </summary>
        public double FlowMax { get; private set; }

        /// <summary>
        /// Gets the vlow max units.
        /// </summary>
        public string FlowMaxUnits { get; private set; }
        
        /// <summary>
        /// Constructs History_Flow_Level_Rate object.
        /// </summary>
        /// <param name="timeStamp">The timeStamp associated with the event.</param>
        /// <param name="rate">The rate in seconds associated with the event.</param>
        /// <param name="flowType">The flowType associated with the event.</param>
        /// <param name="sysprocName">The sysprocName associated with the event.</param>
        public History_Flow_Level_Rate( DateTime timeStamp, int rate, FLType flowType, string sysprocName  ) : base( timeStamp )
        {
            Rate = rate;
            FlowType = flowType;
            SysprocName = sysprocName;
            // The short form leaves ZeroFlow, FlowMin, FlowMax and FlowMaxUnits at their defaults,
            // and ToString does not read them.
            extended = false;
        }

        /// <summary>
        /// Constructs a History_Flow_Leve_Rate object.
        /// </summary>
        /// <param name="timeStamp">timestamp of the event</param>
        /// <param name="rate">rate in seconds of the event</param>
        /// <param name="flowType">flowType</param>
        /// <param name="sysprocName">sysprocName that the event occured under</param>
        /// <param name="zeroFlow">Flow will zero out below this, depending on the units</param>
        /// <param name="flowMin">The minimum flow associated with the event.</param>
        /// <param name="flowMax">The maximum flow associated with the event.</param>
        /// <param name="flowMaxUnits">Units for both flow minimum and maximum</param>
        public History_Flow_Level_Rate( DateTime timeStamp, int rate, FLType flowType, string sysprocName, bool zeroFlow, double flowMin, double flowMax, string flowMaxUnits )
            : base(timeStamp)
        {
            Rate = rate;
            FlowType = flowType;
            SysprocName = sysprocName;
            // This flag chooses the longer message in ToString, which reads all the extended
            // fields.
            extended = true;

            ZeroFlow = zeroFlow;
            FlowMin = flowMin;
            FlowMax = flowMax;
            FlowMaxUnits = flowMaxUnits;
        }

        /// <summary>
        /// Gets the string representation of this object.
        /// </summary>
        /// <returns>The localized string of the object</returns>
        public override string ToString()
        {
            if (extended)
            {
                // The sysproc name is split on '/'. For example "Site1/Pipe2" gives "Site1" as the
                // main name and "Pipe2" as the extra part. A name with no slash gives an empty
                // extra part, and any part after a second slash is dropped.
                string[] sysprocParts = SysprocName.Split('/');
                string DDUString = FLStrings.CM_DDUString_72007;
                // Zero or a negative minimum shows the placeholder string instead of a number, so
                // a limit of 0 cannot be shown as "0".
                string flowMin = (FlowMin > 0) ? FlowMin + " " + FlowMaxUnits : DDUString;
                // The maximum follows the same rule, and both limits use FlowMaxUnits as their
                // unit.
                string flowMax = (FlowMax > 0) ? FlowMax + " " + FlowMaxUnits : DDUString;
                return FLStrings.CM_FlowLevelRate2Format(
                    FormatSeconds(Rate),
                    FlowType,
                    sysprocParts[0],
                    ZeroFlow,
                    flowMin,
                    flowMax,
                    sysprocParts.Length > 1 ? sysprocParts[1] : "");
            }
            else
            {
                // The short form shows the full sysproc name, including any '/', because it is not
                // split.
                return FLStrings.CM_FlowLevelRateFormat(
                    FormatSeconds(Rate),
                    FlowType,
                    SysprocName);
            }
        }
    }
}
