using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// History_Modbus_Device_Deleted.
    /// </summary>
    public class History_Modbus_Device_Deleted : HistoryEntryBase
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        public String Name { get; private set; }

        /// <summary>
        /// Construct new History_Modbus_Device_Deleted object.
        /// </summary>
        /// <param name="timeStamp">The timestamp</param>
        /// <param name="name">The name</param>
        public History_Modbus_Device_Deleted( DateTime timeStamp, String name ) : base( timeStamp )
        {
            Name = name;
        }
    
        /// <summary>
        /// Translates the object to a string.
        /// </summary>
        /// <returns>Device deleted localized message</returns>
        public override String ToString()
        {
            // Name is inserted into the format as given.
            return FLStrings.CM_ModbusDeviceDeletedFormat(Name);
        }
    }
}
