using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using DataTypeLib;
using LorsaNor;

// What RecentMeasurementForm calls and its other files do not define: its GetConversion method
// and the two row comparers its sort uses.
namespace Telnovex.UI
{
    public partial class RecentMeasurementForm
    {
        /// <summary>
        /// Conversion from the data type's stored units to the units chosen for its quantity
        /// (registry "DefaultUnitsFor" + quantity), else to the stored units; one per data type,
        /// kept in dataConversions_.
        /// </summary>
        private MDataType GetConversion(IDatabaseConnection conn, DataTypeID dataTypeID)
        {
            MDataType conversion;
            if (dataConversions_.TryGetValue(dataTypeID, out conversion))
            {
                return conversion;
            }

            var dataType = conn.Cache.GetDataTypeByDataTypeID(null, dataTypeID);
            var quantity = conn.Cache.GetElnonoQuantityByElnonoQuantityID(null, dataType.elnonoQuantityID_);
            string units = Utility.Registry.GetSettingsString("DefaultUnitsFor" + quantity.m_strDescription, dataType.unitsLabel);

            conversion = new MDataType(conn);
            if (!conversion.bSetConversionType(null, dataTypeID, dataType.unitsLabel, units, ""))
            {
                throw new InvalidOperationException("No conversion for data type " + dataTypeID.IDValue + " to " + units);
            }
            dataConversions_.Add(dataTypeID, conversion);
            return conversion;
        }
    }

    /// <summary>Sorts grid rows by the number at the start of the Value column (index 3).</summary>
    internal class DataReadingComparer : IComparer
    {
        private ListSortDirection m_direction;

        public DataReadingComparer(ListSortDirection direction)
        {
            m_direction = direction;
        }

        private static double Reading(DataGridViewRow row)
        {
            string text = Convert.ToString(row.Cells[3].Value).Trim('<', '>', ' ');
            int end = text.IndexOf(' ');
            double value;
            return double.TryParse(end < 0 ? text : text.Substring(0, end), NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                ? value : double.MinValue;
        }

        public int Compare(object x, object y)
        {
            int result = Reading((DataGridViewRow)x).CompareTo(Reading((DataGridViewRow)y));
            return (m_direction == ListSortDirection.Ascending) ? result : -result;
        }
    }

    /// <summary>Sorts grid rows by the acquisition time in the TimeStamp column (index 4).</summary>
    internal class DataAcquisitionComparer : IComparer
    {
        private ListSortDirection m_direction;

        public DataAcquisitionComparer(ListSortDirection direction)
        {
            m_direction = direction;
        }

        public int Compare(object x, object y)
        {
            int result = Convert.ToDateTime(((DataGridViewRow)x).Cells[4].Value).CompareTo(Convert.ToDateTime(((DataGridViewRow)y).Cells[4].Value));
            return (m_direction == ListSortDirection.Ascending) ? result : -result;
        }
    }
}
