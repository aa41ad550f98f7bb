/*
 * Records a firmware update event with the sensor name and a three-part version number, which
 * ToString formats into localized text.
 */
using System;
using BrasaVia;

namespace LorsaNor
{
    /// <summary>
    /// This class tracks when the firmware is updated.
    /// </summary>
    public class History_Firmware_Updated : HistoryEntryBase
    {
        public string Sensor { get; set; }
        public int Major { get; set; }
        public int Minor { get; set; }
        public int Micro { get; set; }

        public History_Firmware_Updated(DateTime timeStamp, int major, int minor, int micro, string sensor)
            : base(timeStamp)
        {
            Major = major;
            Minor = minor;
            Micro = micro;
            Sensor = sensor;
        }

        public override string ToString()
        {
            // Minor is zero-padded to two digits and Micro to three, so 2, 5, 7 renders as
            // "2.05.007".
            return FLStrings.CM_FirmwareUpdatedFormat(Major + "." + Minor.ToString("D2") + "." + Micro.ToString("D3"), Sensor);
        }
    }
}
