using System;
using System.Collections.Generic;
using LorsaNor;
using DataTypeLib;

namespace ExportLib
{
    public class Converter
    {
        /// <summary>
        /// Keyed by data type; nothing in this class fills it.
        /// </summary>
        private Dictionary<DataTypeID, MDataType> _dataConversions = new Dictionary<DataTypeID, MDataType>();
    }
}
