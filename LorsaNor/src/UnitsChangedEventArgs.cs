/*
 * Carries the data type whose display unit changed and the new unit to UnitsChanged handlers; both
 * are fixed at construction. Units can be null when a view's Units is set to null outside an edit.
 */
using System;
using CMLib;

namespace LorsaNor
{
    public class UnitsChangedEventArgs : EventArgs
    {
        ENUM_DATA_TYPE m_dataType;
        IUnits m_units;

        public UnitsChangedEventArgs(ENUM_DATA_TYPE dataType, IUnits units)
        {
            this.m_dataType = dataType;
            this.m_units = units;
        }

        public ENUM_DATA_TYPE DataType
        {
            get
            {
                return this.m_dataType;
            }
        }

        public IUnits Units
        {
            get
            {
                return this.m_units;
            }
        }
    }
}
