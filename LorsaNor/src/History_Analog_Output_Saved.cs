using System;
using System.Linq;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// Class for History_Analog_output_Saved which inherits from History_Entry_Base.
    /// </summary>
    public class History_Analog_Output_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Private string for High Units.
        /// </summary>
        private readonly string HighUnits;

        /// <summary>
        /// Private string for Low Units.
        /// </summary>
        private readonly string LowUnits;

        /// <summary>
        /// Gets the high limit.
        /// </summary>
        public double HighLimit { get; private set; }

        /// <summary>
        /// Gets the low limit.
        /// </summary>
        public double LowLimit { get; private set; }

        /// <summary>
        /// Gets the channel name.
        /// </summary>
        public string ChannelName { get; private set; }

        /// <summary>
        /// Construct a History_Analog_Output_Saved event.
        /// </summary>
        /// <param name="timeStamp">Timestamp of the event</param>
        /// <param name="lowLimit">low limit of the event</param>
        /// <param name="highLimit">high limit of the event</param>
        /// <param name="channelName">channel name</param>
        /// <param name="units">channel units</param>
        public History_Analog_Output_Saved( DateTime timeStamp, double lowLimit, double highLimit, string channelName, string[] units ) : base( timeStamp )
        {
            HighLimit = highLimit;
            LowLimit = lowLimit;
            // Index 0 of the units array is the high-limit unit and index 1 the low-limit unit.
            // This is the reverse of the argument order of the limits.
            HighUnits = units[0];
            LowUnits = units[1];
            ChannelName = channelName;
        }

        /// <summary>
        /// Translates the event to a string.
        /// </summary>
        /// <returns>Translated event</returns>
        public override String ToString()
        {
            // The format takes the low limit first, so the units are given to it in low-then-high
            // order as well.
            return FLStrings.CM_AnalogOutputSavedFormat(LowLimit, HighLimit, ChannelName, LowUnits, HighUnits);
        }
    }
}
