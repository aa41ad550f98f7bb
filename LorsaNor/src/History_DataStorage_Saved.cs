using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks saved data storage settings.
    /// </summary>
    public class History_DataStorage_Saved : HistoryEntryBase
    {
        /// <summary>
        /// Gets the primary rate.
        /// </summary>
        /// <value>The primary rate.</value>
        public int PrimaryRate { get; private set; }
        /// <summary>
        /// Gets the secondary rate.
        /// </summary>
        /// <value>The secondary rate.</value>
        public int SecondaryRate { get; private set; }
        /// <summary>
        /// Gets the name of the sensor.
        /// </summary>
        /// <value>The name of the sensor.</value>
        public string SensorName { get; private set; }
        /// <summary>
        /// Gets the name of the equation.
        /// </summary>
        /// <value>The name of the equation.</value>
        public string EquationName { get; private set; }

        /// <summary>
        /// Both rates are whole seconds, and the base class turns them into display text when the
        /// entry is printed.
        /// </summary>
        public History_DataStorage_Saved(DateTime timeStamp, int primaryRate, int secondaryRate,
            string sensorName, string equationName)
            : base(timeStamp)
        {
            PrimaryRate = primaryRate;
            SecondaryRate = secondaryRate;
            SensorName = sensorName;
            EquationName = equationName;
        }

        public override string ToString()
        {
            // Both rates go through FormatSeconds, so the format receives text, not raw numbers.
            return FLStrings.CM_DataStorageSavedFormat(FormatSeconds(PrimaryRate), FormatSeconds(SecondaryRate), SensorName, EquationName);
        }
    }
}
