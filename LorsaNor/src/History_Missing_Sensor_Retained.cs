using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks instances when a sensor is missing but retained.
    /// </summary>
    public class History_Missing_Sensor_Retained : HistoryEntryBase
    {
        /// <summary>
        /// Gets the name of the sensor.
        /// </summary>
        /// <value>The name of the sensor.</value>
        public string SensorName { get; private set; }

        /// <summary>
        /// Builds an entry for a sensor that is missing but kept; the name is shown as given.
        /// </summary>
        public History_Missing_Sensor_Retained(DateTime timeStamp, string sensorName)
            : base(timeStamp)
        {
            SensorName = sensorName;
        }

        public override string ToString()
        {
            return FLStrings.CM_MissingSensorRetainedFormat(SensorName);
        }
    }
}
