using System;
using System.Collections.Generic;
using System.IO;
using LorsaNor;
using Utility;

namespace ImportLib
{
    /// <summary>
    /// Reads a data dump (DDP) file into Devices. Layout, little-endian, strings as a 7-bit encoded
    /// length then UTF-8 (BinaryWriter.Write(string)):
    ///   site name, module name, model number, model name, serial number,
    ///   firmware major (byte), minor (byte), micro (uint16), hardware revision (string),
    ///   boot code major (byte), minor (byte), micro (uint16),
    ///   measurement count (int32), then per measurement: channel (int32), type (byte), label;
    /// then records to the end of the file, each opened by a field indicator byte:
    ///   'D' reading: channel (int32), 'T' time field indicator, time (int64 ticks), reading (double), status (int32)
    ///   'F' file: type (byte), file time (int64 ticks), file name, length (int32), contents;
    ///       a file named after the one before it plus ".ath" is that event file's digest
    ///   'S' section: SPID (int32), file type (int32), contents (string)
    /// Types are data type numbers, or sub-qualifiers for a model 4300.
    /// </summary>
    public partial class DDPImport2
    {
        private static T Read<T>(Func<T> read, ImportError error)
        {
            try
            {
                return read();
            }
            catch (Exception ex) when (ex is IOException || ex is FormatException || ex is ArgumentException)
            {
                throw new ImportException(error);
            }
        }

        public void Read(string fileName)
        {
            if (!File.Exists(fileName))
                throw new ImportException(ImportError.IE_FILE_NOT_FOUND, new object[] { fileName });
            using (BinaryReader br = new BinaryReader(File.OpenRead(fileName)))
            {
                string siteName = Read(br.ReadString, ImportError.IE_DPP_CANNOT_READ_SITE_NAME);
                string moduleName = Read(br.ReadString, ImportError.IE_DPP_CANNOT_READ_MODULE_NAME);
                string modelNumber = Read(br.ReadString, ImportError.IE_DPP_CANNOT_READ_MODEL_NUMBER);
                string modelName = Read(br.ReadString, ImportError.IE_DPP_CANNOT_READ_MODEL_NAME);
                string serialNumber = Read(br.ReadString, ImportError.IE_DPP_CANNOT_READ_SERIAL_NUMBER);
                byte firmwareMajor = Read(br.ReadByte, ImportError.IE_DPP_CANNOT_READ_FIRMWARE_REV_MAJOR);
                byte firmwareMinor = Read(br.ReadByte, ImportError.IE_DPP_CANNOT_READ_FIRMWARE_REV_MINOR);
                ushort firmwareMicro = Read(br.ReadUInt16, ImportError.IE_DPP_CANNOT_READ_FIRMWARE_REV_MICRO);
                string hardwareRev = Read(br.ReadString, ImportError.IE_DPP_CANNOT_READ_HARDWARE_REV);
                byte bootcodeMajor = Read(br.ReadByte, ImportError.IE_DPP_CANNOT_READ_BOOTCODE_REV_MAJOR);
                byte bootcodeMinor = Read(br.ReadByte, ImportError.IE_DPP_CANNOT_READ_BOOTCODE_REV_MINOR);
                ushort bootcodeMicro = Read(br.ReadUInt16, ImportError.IE_DPP_CANNOT_READ_BOOTCODE_REV_MICRO);
                bool is4300 = modelNumber == "4300";

                int count = Read(br.ReadInt32, ImportError.IE_DPP_CANNOT_READ_MEASUREMENT_COUNT);
                List<DataTypeInfo2> measurements = new List<DataTypeInfo2>();
                for (int i = 0; i < count; ++i)
                {
                    int channel = Read(br.ReadInt32, ImportError.IE_DPP_CANNOT_READ_CHANNEL_NUMBER);
                    byte type = Read(br.ReadByte, ImportError.IE_DPP_CANNOT_READ_MEASUREMENT_TYPE);
                    string label = Read(br.ReadString, ImportError.IE_DPP_CANNOT_READ_MEASUREMENT_LABEL);
                    measurements.Add(new DataTypeInfo2(channel, is4300 ? ConvertDataTypeIDFromSubQual(type) : ConvertDataTypeID(type), label));
                }
                DDPDevice device = new DDPDevice(siteName, moduleName, modelName, modelNumber, serialNumber,
                    firmwareMajor, firmwareMinor, firmwareMicro, hardwareRev, bootcodeMajor, bootcodeMinor, bootcodeMicro, measurements);

                string lastFileName = null;
                List<DDPEvent> lastEvents = new List<DDPEvent>();
                while (br.BaseStream.Position < br.BaseStream.Length)
                {
                    char field = (char)Read(br.ReadByte, ImportError.IE_DPP_CANNOT_READ_FIELD_INDICATOR);
                    if (field == 'D')
                    {
                        int channel = Read(br.ReadInt32, ImportError.IE_DPP_CANNOT_READ_CHANNEL_NUMBER);
                        if (Read(br.ReadByte, ImportError.IE_DPP_EXPECTED_TIME_FIELD) != 'T')
                            throw new ImportException(ImportError.IE_DPP_EXPECTED_TIME_FIELD);
                        DateTime time = new DateTime(Read(br.ReadInt64, ImportError.IE_DPP_CANNOT_READ_DATA_READING_TIME));
                        double reading = Read(br.ReadDouble, ImportError.IE_DPP_CANNOT_READ_DATA_READING);
                        int status = Read(br.ReadInt32, ImportError.IE_DPP_CANNOT_READ_DATA_READING);
                        device.addDataSample(channel, time, reading, status);
                    }
                    else if (field == 'F')
                    {
                        byte type = Read(br.ReadByte, ImportError.IE_DPP_CANNOT_READ_MEASUREMENT_TYPE);
                        DateTime fileTime = new DateTime(Read(br.ReadInt64, ImportError.IE_DPP_CANNOT_READ_FILE_TIME));
                        string name = Read(br.ReadString, ImportError.IE_DPP_CANNOT_READ_FILE_NAME);
                        int length = Read(br.ReadInt32, ImportError.IE_DPP_CANNOT_READ_FILE_CONTENTS);
                        byte[] contents = Read(() => br.ReadBytes(length), ImportError.IE_DPP_CANNOT_READ_FILE_CONTENTS);
                        if (contents.Length != length)
                            throw new ImportException(ImportError.IE_DPP_CANNOT_READ_FILE_CONTENTS);
                        if (lastFileName != null && name == lastFileName + ".ath")
                        {
                            foreach (DDPEvent ev in lastEvents)
                                ev.addDigest(fileTime, name, contents);
                        }
                        else
                        {
                            lastFileName = name;
                            lastEvents = device.addEvent(firmwareMajor, firmwareMinor, firmwareMicro, ConvertDataTypeID(type), fileTime, name, contents);
                        }
                    }
                    else if (field == 'S')
                    {
                        int spid = Read(br.ReadInt32, ImportError.IE_DPP_UNEXPECTED_DATA_RECORD);
                        int ftype = Read(br.ReadInt32, ImportError.IE_DPP_UNEXPECTED_DATA_RECORD);
                        device.addSection(spid, ftype, Read(br.ReadString, ImportError.IE_DPP_CANNOT_READ_FILE_CONTENTS));
                    }
                    else
                    {
                        throw new ImportException(ImportError.IE_DPP_UNEXPECTED_DATA_RECORD);
                    }
                }
                if (_importLogEnabled)
                    Logger.LogDebug(String.Format("ImportLib::DDPImport2::Read(): {0}: site {1}, module {2}, {3} data sets",
                        fileName, siteName, moduleName, device.DataSets.Count));
                _devices.Add(device);
            }
        }
    }
}
