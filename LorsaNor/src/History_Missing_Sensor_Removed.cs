using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks instances when a sensor is removed.
    /// </summary>
    public class History_Missing_Sensor_Removed : HistoryEntryBase
    {
        /// <summary>
        /// Gets the name of the sensor.
        /// </summary>
        /// <value>The name of the sensor.</value>
        public string SensorName { get; private set; }

        /// <summary>
        /// Builds an entry for a missing sensor that was removed; the name is shown as given.
        /// </summary>
        public History_Missing_Sensor_Removed(DateTime timeStamp, string sensorName)
            : base(timeStamp)
        {
            SensorName = sensorName;
        }

        public override string ToString()
        {
            return FLStrings.CM_MissingSensorRemovedFormat(SensorName);
        }
    }
}
