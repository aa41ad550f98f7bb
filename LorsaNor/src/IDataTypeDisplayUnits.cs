/*
 * Pairs a data type with settable display units and choices, editable through IEditableObject.
 */
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace LorsaNor
{
    public interface IDataTypeDisplayUnits : IEditableObject
    {
        ENUM_DATA_TYPE DataType { get; }
        IUnits Units { get; set; }
        IList AvailableUnits { get; }
    }
}
