using System;

namespace LorsaNor
{
    /// <summary>
    /// Attribute used to annotate DataSource properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class DataTypeAttribute : Attribute
    {
        ENUM_DATA_TYPE m_dataType;
        Units m_defaultUnits;
        /// <summary>
        /// NaN means no minimum or maximum has been set.
        /// </summary>
        double m_minValue = double.NaN;
        double m_maxValue = double.NaN;

        public DataTypeAttribute(ENUM_DATA_TYPE dataType, Units defaultUnits)
        {
            m_dataType = dataType;
            m_defaultUnits = defaultUnits;
        }

        public ENUM_DATA_TYPE DataType
        {
            get { return m_dataType; }
        }

        public Units DefaultUnits
        {
            get { return m_defaultUnits; }
        }

        public double MinValue
        {
            get { return m_minValue; }
            set { m_minValue = value; }
        }

        public double MaxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; }
        }
    }

    /// <summary>
    /// Allow the layout writers to see the overridden DefaultUnits
    /// of this particular property without instantiating the DataSource.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class DefaultUnitsAttribute : Attribute
    {
        private Units m_units;

        // Constructor
        public DefaultUnitsAttribute(Units units)
        {
            m_units = units;
        }

        public Units Units
        {
            get
            {
                return m_units;
            }
        }
    }

    /// <summary>
    /// Allow the layout writers to see that this DataSource has a unit
    /// text property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class UnitTextAttribute : Attribute
    {
        public UnitTextAttribute() { }
    }}
