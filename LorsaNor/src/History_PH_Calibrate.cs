using System;

using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks a pH calibration.
    /// </summary>
    public class History_Ph_Calibrate : HistoryEntryBase
    {
        private readonly bool OldFormat;
        private readonly bool UseCounts;

        /// <summary>
        /// Gets the calibration time.
        /// </summary>
        /// <value>The calibration time.</value>
        public DateTime CalibrationTime { get; private set; }
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <value>The value.</value>
        public double Value { get; private set; }
        /// <summary>
        /// Gets the name of the sysproc.
        /// </summary>
        /// <value>The name of the sysproc.</value>
        public string SysprocName { get; private set; }
        /// <summary>
        /// Gets the counts of the sensor.
        /// </summary>
        /// <value>The counts.</value>
        public ushort Counts { get; private set; }
        /// <summary>
        /// Gets the voltage in mV.
        /// </summary>
        /// <value>The mV.</value>
        public double mV { get; private set; }

        /// <summary>
        /// Old format: no reading is kept, so only the value and the calibration time are shown.
        /// </summary>
        public History_Ph_Calibrate(DateTime timeStamp, DateTime calibrationTime, double value,
            string sysprocName)
            : base(timeStamp)
        {
            CalibrationTime = calibrationTime;
            Value = value;
            SysprocName = sysprocName;
            OldFormat = true;
        }

        /// <summary>
        /// The counts form; UseCounts selects the counts text when the entry is printed.
        /// </summary>
        public History_Ph_Calibrate(DateTime timeStamp, DateTime calibrationTime, double value, ushort counts,
            string sysprocName)
            : base(timeStamp)
        {
            CalibrationTime = calibrationTime;
            Value = value;
            Counts = counts;
            SysprocName = sysprocName;
            UseCounts = true;
        }

        /// <summary>
        /// The millivolt form leaves both flags false, so it becomes the fallback in ToString.
        /// </summary>
        public History_Ph_Calibrate(DateTime timeStamp, DateTime calibrationTime, double value, double milV,
            string sysprocName)
            : base(timeStamp)
        {
            CalibrationTime = calibrationTime;
            Value = value;
            mV = milV;
            SysprocName = sysprocName;
        }

        public override string ToString()
        {
            // The flags are checked in order; at most one of them is ever set by a constructor.
            if (OldFormat)
                return FLStrings.CM_PHCalibrateFormat(SysprocName, Value, CalibrationTime);

            if (UseCounts)
                return FLStrings.CM_PHCalibrateCountsFormat(SysprocName, Value, Counts, CalibrationTime);

            return FLStrings.CM_PHCalibrateMVFormat(SysprocName, Value, mV, CalibrationTime);
        }
    }
}
