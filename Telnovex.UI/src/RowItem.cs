/*
 * Turns one data reading into a row of display text, such as for a grid bound to these properties.
 * The constructor does all the work: each measured value equal to -32768 becomes an empty string.
 * Any other flow, velocity, level, secondary level or water temperature value is converted from
 * standard units through the given units map and then formatted. Voltage and BIT are formatted as
 * they are, with no conversion. After construction the properties just hold those strings and can
 * be overwritten freely.
 */
using System;

namespace Telnovex.UI
{
    class RowItem
    {
        private int m_readingNumber;
        private DateTime m_timeStamp;
        private string m_flow;
        private string m_velocity;
        private string m_level;
        private string m_seclevel;
        private string m_temperature;
        private string m_voltage;
        private string m_bit;
        /// <summary>
        /// Used only inside the constructor, so changing the map later does not update strings that
        /// were already built.
        /// </summary>
        private LorsaNor.DisplayUnitsMap m_unitsMap;

        public RowItem(Telnovex.NORVIVOIntegration.NORVIVODataReading dataReading,LorsaNor.DisplayUnitsMap unitsMap)
        {
            m_unitsMap = unitsMap;
            m_readingNumber = dataReading.ReadingNumber;
            m_timeStamp = dataReading.Timestamp;

            // The "0.###" format keeps at most three decimals and drops trailing zeros. A
            // converted 12.3456 shows as "12.346" and 5.0 as "5". string.Format uses the current
            // culture, so the decimal separator follows it.
            if (dataReading.Flow != -32768)
            {
                m_flow = string.Format("{0:0.###}", m_unitsMap.GetDisplayUnits(LorsaNor.ENUM_DATA_TYPE.FLOW_RATE).Units.ConvertFromStandardUnits(dataReading.Flow));
            }
            else
            {
                m_flow = "";
            }

            if (dataReading.Velocity != -32768)
            {
                m_velocity = string.Format("{0:0.###}", m_unitsMap.GetDisplayUnits(LorsaNor.ENUM_DATA_TYPE.VELOCITY).Units.ConvertFromStandardUnits(dataReading.Velocity));
            }
            else
            {
                m_velocity = "";
            }

            if (dataReading.Level != -32768)
            {
                m_level = string.Format("{0:0.###}", m_unitsMap.GetDisplayUnits(LorsaNor.ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(dataReading.Level));
            }
            else
            {
                m_level = "";
            }

            if (dataReading.SecondaryLevel != -32768)
            {
                // Secondary level is converted with the LEVEL display units, so it always shows in
                // the same unit as the primary level.
                m_seclevel = string.Format("{0:0.###}", m_unitsMap.GetDisplayUnits(LorsaNor.ENUM_DATA_TYPE.LEVEL).Units.ConvertFromStandardUnits(dataReading.SecondaryLevel));
            }
            else
            {
                m_seclevel = "";
            }

            if (dataReading.WaterTemperature != -32768)
            {
                m_temperature = string.Format("{0:0.###}", m_unitsMap.GetDisplayUnits(LorsaNor.ENUM_DATA_TYPE.TEMPERATURE).Units.ConvertFromStandardUnits(dataReading.WaterTemperature));
            }
            else
            {
                m_temperature = "";
            }

            if(dataReading.Voltage != -32768)
            {
                // No units-map conversion here or for BIT. The raw reading value is only
                // formatted.
                m_voltage = string.Format("{0:0.###}", dataReading.Voltage);
            }
            else
            {
                m_voltage = "";
            }

            if (dataReading.BIT != -32768)
            {
                m_bit = string.Format("{0:0.###}", dataReading.BIT);
            }
            else
            {
                m_bit = "";
            }
        }

        public int ReadingNumber
        {
            get { return m_readingNumber; }
            set { m_readingNumber = value; }
        }

        public DateTime TimeStamp
        {
            get { return m_timeStamp; }
            set { m_timeStamp = value; }
        }

        /// <summary>
        /// These string properties hold final display text. Assigning to them replaces that text
        /// without any conversion, and an empty string stands for a reading that was -32768.
        /// </summary>
        public string Flow
        {
            get { return m_flow; }
            set { m_flow = value; }
        }

        public string Velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        public string Level
        {
            get { return m_level; }
            set { m_level = value; }
        }

        public string SecondaryLevel
        {
            get { return m_seclevel; }
            set { m_seclevel = value; }
        }

        public string WaterTemperature
        {
            get { return m_temperature; }
            set { m_temperature = value; }
        }

        public string Voltage
        {
            get { return m_voltage; }
            set { m_voltage = value; }
        }

        public string Bit
        {
            get { return m_bit; }
            set { m_bit = value; }
        }
    }
}
