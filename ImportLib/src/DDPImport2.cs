/*
 * Holds the device list and a data mapping for an import, with helpers that turn raw bytes into
 * ENUM_DATA_TYPE values, using LAST to mean no match.
 */
using System;
using System.Collections.Generic;
using LorsaNor;
using Utility;

namespace ImportLib
{
    public partial class DDPImport2
    {
        readonly DataMapping _dataMapping = new DataMapping ();
        readonly List<DDPDevice> _devices = new List<DDPDevice>();
        readonly bool _importLogEnabled;

        /// <summary>
        /// Looks the byte up as a sub-qualifier in the data mapping; a failed lookup returns LAST.
        /// </summary>
        private ENUM_DATA_TYPE ConvertDataTypeIDFromSubQual(byte id)
        {
            DataMappingDef def = new DataMappingDef();
            if (_dataMapping.GetDataMappingBySubQual((ENUM_SUB_QUAL)id, ref def))
            {
                return def.dataTypeID;
            }

            return ENUM_DATA_TYPE.LAST;
        }
        
                
        /// <summary>
        /// Accepts ids from 1 up to one below LAST; 0, or anything at or above LAST, returns LAST.
        /// </summary>
        private ENUM_DATA_TYPE ConvertDataTypeID(byte id)
        {
            if (id > 0 && id < Convert.ToInt16(ENUM_DATA_TYPE.LAST))
                return (ENUM_DATA_TYPE)id;
            return ENUM_DATA_TYPE.LAST;
        }

        public DDPImport2()
        {
            _importLogEnabled = Registry.GetLogEnabled("Import");
            _dataMapping.Initialize(null, ENUM_RAINFALL_UNITS_EX.RAINFALL_UNITS_P01_INCHES);
        }

        public List<DDPDevice> Devices
        {
            get { return _devices; }
        }
    }
}
