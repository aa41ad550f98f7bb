using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Analog_Input_Scaling.
    /// </summary>
    public class History_Analog_Input_Scaling : HistoryEntryBase
    {
        /// <summary>
        /// Gets the sysprocName.
        /// </summary>
        public string SysprocName { get; private set; }

        /// <summary>
        /// Gets the Y scaling.
        /// </summary>
        public double ScalingY { get; private set; }

        /// <summary>
        /// Gets the X scaling.
        /// </summary>
        public double ScalingX { get; private set; }

        /// <summary>
        /// Constructs History_Analog_Input_Scaling object.
        /// </summary>
        /// <param name="timeStamp">Timestamp</param>
        /// <param name="scalingY">Y scaling</param>
        /// <param name="scalingX">X scaling</param>
        /// <param name="sysprocName">sysproc name</param>
        public History_Analog_Input_Scaling( DateTime timeStamp, double scalingY, double scalingX, string sysprocName ) 
            : base( timeStamp )
        {
            ScalingY = scalingY;
            ScalingX = scalingX;
            SysprocName = sysprocName;
        }

        /// <summary>
        /// Translates the saved event to a string.
        /// </summary>
        /// <returns>the localized string</returns>
        public override string ToString()
        {
            // The Y value is passed before the X value, in the same order as the constructor
            // arguments.
            return FLStrings.CM_AnalogInputScalingFormat(SysprocName, ScalingY, ScalingX);
        }
    }
}
