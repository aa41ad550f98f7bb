/*
 * Holds a data type's label together with its DataTypeID.
 */
using CMLib;
using System;
using Utility;

namespace LorsaNor
{
    public struct CSiteDataTypeEx
    {
    
        public String m_strDataLabel;                   // char[50]
        public DataTypeID m_sDataTypeID;
    }
}
