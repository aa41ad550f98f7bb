using System;
using System.Collections.Generic;

namespace CMLib
{
    public partial class Diagnostic
    {
        public partial class Section_Time
        {
            public Section_Time(ushort sectionID, DateTime time) : base(sectionID)
            {
                _time = time;
            }
        }

        public partial class Section_SensorInfo
        {
            public Section_SensorInfo(ushort sectionID, string text) : base(sectionID)
            {
                _text = text;
            }
        }

        public partial class Section_Text
        {
            public Section_Text(ushort sectionID, string text) : base(sectionID)
            {
                _text = text;
            }
        }

        public partial class Section_Raw
        {
            public Section_Raw(ushort sectionID, byte[] bytes) : base(sectionID)
            {
                _bytes = bytes;
            }
        }

        public partial class Section_Tabular
        {
            /// <summary>
            /// Payload layout, little-endian: LocSubQual, Identity and DataType of the periodic
            /// axis (one byte each), its starting value and increment (4-byte IEEE floats), then
            /// data sets up to the end of the payload, each: LocSubQual, Identity, DataType (one
            /// byte each), Min and Max (floats), a two-byte count of values, and that many
            /// floats. A LocSubQual_Periodic of 0 means no periodic axis: DataSets[0] is X.
            /// </summary>
            public Section_Tabular(ushort sectionID, byte[] bytes) : base(sectionID)
            {
                int offset = 0;

                _locSubQual_Periodic = GetUINT8(bytes, ref offset);
                _identity_Periodic = GetUINT8(bytes, ref offset);
                _genericDataType_Periodic = GetUINT8(bytes, ref offset);
                _startingValue_Periodic = GetFloat(bytes, ref offset);
                _incrementValue_Periodic = GetFloat(bytes, ref offset);
                _dataSets = new List<DataSet>();

                while (offset < bytes.Length)
                {
                    DataSet dataSet = new DataSet(GetUINT8(bytes, ref offset), GetUINT8(bytes, ref offset), GetUINT8(bytes, ref offset));
                    double min = GetFloat(bytes, ref offset);
                    double max = GetFloat(bytes, ref offset);
                    dataSet.SetRange(min, max);

                    double[] data = new double[GetUINT16(bytes, ref offset)];
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] = GetFloat(bytes, ref offset);
                    }
                    dataSet.SetData(data);
                    _dataSets.Add(dataSet);
                }
            }

            private float GetFloat(byte[] bytes, ref int offset)
            {
                return BitConverter.ToSingle(BitConverter.GetBytes(GetUINT32(bytes, ref offset)), 0);
            }
        }
    }
}
