using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    ///  This class tracks instances when a sensor is replaced by another.
    /// </summary>
    public class History_Replaced_Sensor : HistoryEntryBase
    {
        /// <summary>
        /// Gets the name of the new sensor.
        /// </summary>
        /// <value>The name of the sensor.</value>
        public string SensorName { get; private set; }

        /// <summary>
        /// Builds an entry naming the sensor that took the place of another.
        /// </summary>
        public History_Replaced_Sensor(DateTime timeStamp, string sensorName)
            : base(timeStamp)
        {
            SensorName = sensorName;
        }

        public override string ToString()
        {
            return FLStrings.CM_ReplacedSensorFormat(SensorName);
        }
    }
}
