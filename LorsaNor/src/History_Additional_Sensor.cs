using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks instances when a new sesnor is added to the sysprocs already in use.
    /// </summary>
    public class History_Additional_Sensor : HistoryEntryBase
    {
        /// <summary>
        /// Gets the name of the sensor added.
        /// </summary>
        /// <value>The name of the sensor.</value>
        public string SensorName { get; private set; }

        /// <summary>
        /// Builds an entry for a sensor added to the sysprocs in use; the name is shown as given.
        /// </summary>
        public History_Additional_Sensor(DateTime timeStamp, string sensorName)
            : base(timeStamp)
        {
            SensorName = sensorName;
        }

        public override string ToString()
        {
            return FLStrings.CM_AdditionalSensorFormat(SensorName);
        }
    }
}
