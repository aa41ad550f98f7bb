using System;
using System.Collections.Generic;
using System.Globalization;
using LorsaNor;

namespace ImportLib
{
    /// <summary>
    /// Reads the values of one CSV header row (the cells after its label) into a list.
    /// </summary>
    internal static class Module1
    {
        internal static void AddStringFields(string[] fields, List<string> list)
        {
            for (int i = 1; i < fields.Length; ++i)
                list.Add(fields[i].Trim());
        }

        // Resolutions and significant digits are written with "." whatever the culture.
        internal static void AddDoubleFields(string[] fields, List<double> list)
        {
            for (int i = 1; i < fields.Length; ++i)
                list.Add(Convert.ToDouble(fields[i].Trim(), CultureInfo.InvariantCulture));
        }

        internal static void AddDataTypeIDFields(string[] fields, List<DataTypeID> list)
        {
            for (int i = 1; i < fields.Length; ++i)
                list.Add(new DataTypeID(Convert.ToInt64(fields[i].Trim(), CultureInfo.InvariantCulture)));
        }
    }
}
