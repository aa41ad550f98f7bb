using System;
using System.Collections.Generic;
using LorsaNor;
using DataTypeLib;

namespace ExportLib
{
    public class Converter
    {
        /// <summary>
        /// Keyed by data type; GetConversion fills it, one conversion per type for the whole export.
        /// </summary>
        private Dictionary<DataTypeID, MDataType> _dataConversions = new Dictionary<DataTypeID, MDataType>();

        /// <summary>
        /// Conversion from the type's stored units to the units the user chose for its quantity
        /// (registry "DefaultUnitsFor" + quantity, as the other tools read it), else to the stored
        /// units. Null when the conversion cannot be set up: readings then go out as stored.
        /// </summary>
        public MDataType GetConversion(IDatabaseConnection conn, IDatabaseTransaction trans, DataTypeID dataTypeID)
        {
            MDataType conversion;
            if (_dataConversions.TryGetValue(dataTypeID, out conversion))
                return conversion;

            var dataType = conn.Cache.GetDataTypeByDataTypeID(trans, dataTypeID);
            var quantity = conn.Cache.GetElnonoQuantityByElnonoQuantityID(trans, dataType.elnonoQuantityID_);
            string units = Utility.Registry.GetSettingsString("DefaultUnitsFor" + quantity.m_strDescription, dataType.unitsLabel);

            conversion = new MDataType(conn);
            if (!conversion.bSetConversionType(trans, dataTypeID, dataType.unitsLabel, units, ""))
                conversion = null;
            _dataConversions.Add(dataTypeID, conversion);
            return conversion;
        }
    }
}
