/*
 * Collects the per-data-type header columns of a CSV import into parallel lists and checks that
 * the lists agree in length before any data is stored. It also finds or creates the device record
 * that each data type is written under. Header rows go through ReadStrings, ReadDoubles or
 * ReadDataTypeIDs, and only until haveDataSampleLine_ is set. ValidateHeader then fixes the data
 * type count and fills in defaults for site names, device names and serials. GetDevice looks a
 * device up by site and name inside the caller's transaction and falls back to CreateDevice, which
 * writes the device and its tree node in that same transaction.
 */
using System;
using System.IO;
using LorsaNor;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DataTypeLib;

namespace ImportLib
{
    public partial class CSVImport2 : ImportBase
    {
        /// <summary>
        /// Header values are kept as parallel lists, so entry i of labels_, units_, resolutions_,
        /// significantDigits_, siteNames_ and deviceNames_ belongs to data type i; ValidateHeader
        /// enforces this by requiring equal counts.
        /// </summary>
        private readonly List<uint> dataPointCount_ = new List <uint> (0);
        private readonly List<string> siteNames_ = new List<string>();
        private readonly List<string> elnonoQuantities_ = new List<string>();
        private readonly List<string> labels_ = new List<string>();
        private readonly List<string> units_ = new List<string>();
        private readonly List<double> resolutions_ = new List<double>();
        private readonly List<double> significantDigits_ = new List<double>();
        private readonly List<string> deviceNames_ = new List<string>();
        private readonly List<string> deviceSerialNumbers_ = new List<string>();
        /// <summary>
        /// When this list is non-empty, its count sets the data type count in ValidateHeader,
        /// taking precedence over elnonoQuantities_.
        /// </summary>
        private readonly List<DataTypeID> elnonoDataTypeIDs_ = new List<DataTypeID>();
        private readonly List<string> flowCon_ = new List<string>();
        private readonly List<string> flowConDetails_ = new List<string>();

        private readonly List<SiteID> siteIDs_ = new List<SiteID> ();
        private readonly List<NodeID> siteNodeIDs_ = new List<NodeID> ();
        private readonly List<UnitID> unitIDs_ = new List<UnitID>();
        private readonly List<DataSetID> dataSetIDs_ = new List<DataSetID>();
        private readonly List<MDataType> conversions_ = new List<MDataType>();
        private readonly List<DataTypeID> dataTypeIDs_ = new List<DataTypeID>();
        private readonly List<string> dataTypeLabels_ = new List<string>();
        /// <summary>
        /// Set once a data sample line has been seen; after that, any further header row makes the
        /// Read* methods throw IE_CSV_IMPORT_NOT_IN_HEADER.
        /// </summary>
        private bool haveDataSampleLine_ = false;
        /// <summary>
        /// Its name without directory or extension becomes the default site name in ValidateHeader;
        /// for example, a path ending in flow.csv yields flow.
        /// </summary>
        private string fileName_;
        private DateTime importTime_ = new DateTime();

        /// <summary>
        /// Header rows must all come before the first data sample line. The check runs before the
        /// fields are handed to Module1, so a late header row adds nothing to the list.
        /// </summary>
        private void ReadStrings(string[] fields, List<string> list)
        {
            if (haveDataSampleLine_)
            {
                throw new ImportException(ImportError.IE_CSV_IMPORT_NOT_IN_HEADER);
            }
            Module1.AddStringFields(fields, list);
        }
        /// <summary>
        /// Same header-only rule as ReadStrings, checked before the fields reach
        /// Module1.AddDoubleFields.
        /// </summary>
        private void ReadDoubles(string[] fields, List<double> list)
        {
            if (haveDataSampleLine_)
            {
                throw new ImportException(ImportError.IE_CSV_IMPORT_NOT_IN_HEADER);
            }
            Module1.AddDoubleFields(fields, list);
        }
        private void ReadDataTypeIDs(string[] fields, List<DataTypeID> list)
        {
            if (haveDataSampleLine_)
            {
                throw new ImportException(ImportError.IE_CSV_IMPORT_NOT_IN_HEADER);
            }
            Module1.AddDataTypeIDFields(fields, list);
        }

        /// <summary>
        /// Does nothing once the import is cancelled. The data type count comes from
        /// elnonoDataTypeIDs_ if any were read, otherwise from elnonoQuantities_; with neither, the
        /// header is rejected. Labels, units, resolutions and significant digits must each match
        /// that count exactly, and each exception carries the actual and expected counts. Site
        /// names, device names and serials are optional and get defaults, but when they are given
        /// their counts must match.
        /// </summary>
        private void ValidateHeader()
        {
            if (!cancelled_)
            {
                int dataTypeCount;
                if (elnonoDataTypeIDs_.Count > 0)
                {
                    dataTypeCount = elnonoDataTypeIDs_.Count;
                }
                else if (elnonoQuantities_.Count > 0)
                {
                    dataTypeCount = elnonoQuantities_.Count;
                }
                else
                {
                    throw new ImportException(ImportError.IE_CSV_NO_DATA_TYPES);
                }
                // C# widens both the int Count and this uint to long in the comparisons below, so
                // each comparison is exact.
                uint dtc = (uint)dataTypeCount;

                if (labels_.Count != dtc)
                {
                    // Example: two labels for three data types throws with args {2, 3}.
                    object[] args = { labels_.Count, dataTypeCount };
                    throw new ImportException(ImportError.IE_CSV_BAD_LABEL_COUNT, args);
                }
                if (units_.Count != dtc)
                {
                    object[] args = { units_.Count, dataTypeCount };
                    throw new ImportException(ImportError.IE_CSV_BAD_UNIT_COUNT, args);
                }
                if (resolutions_.Count != dtc)
                {
                    object[] args = { resolutions_.Count, dataTypeCount };
                    throw new ImportException(ImportError.IE_CSV_BAD_RESOLUTION_COUNT, args);
                }
                if (significantDigits_.Count != dtc)
                {
                    object[] args = { significantDigits_.Count, dataTypeCount };
                    throw new ImportException(ImportError.IE_CSV_BAD_SIGDIG_COUNT, args);
                }
                // With no site-name row, every data type gets the file's base name; for example,
                // three data types from flow.csv give flow, flow, flow.
                if (siteNames_.Count == 0)
                {
                    string siteName = Path.GetFileNameWithoutExtension(fileName_);
                    for (int i = 0; i < dataTypeCount; ++i)
                    {
                        siteNames_.Add(siteName);
                    }
                }
                else if (siteNames_.Count != dtc)
                {
                    object[] args = { siteNames_.Count, dataTypeCount };
                    throw new ImportException(ImportError.IE_CSV_BAD_SITE_NAMES_COUNT, args);
                }
                // When no device-name row was read, each data type gets the device name Imported.
                if (deviceNames_.Count == 0)
                {
                    string deviceName = "Imported";
                    for (int i = 0; i < dataTypeCount; ++i)
                    {
                        deviceNames_.Add(deviceName);
                    }
                }
                else if (deviceNames_.Count != dtc)
                {
                    object[] args = { deviceNames_.Count, dataTypeCount };
                    throw new ImportException(ImportError.IE_CSV_BAD_DEVICE_NAMES_COUNT, args);
                }
                // Serials are checked against deviceNames_ rather than against the data type
                // count. By this point deviceNames_ holds exactly dataTypeCount entries, so both
                // give the same requirement.
                if (deviceSerialNumbers_.Count == 0)
                {
                    string deviceSerialNumber = "Imported";
                    for (int i = 0; i < dataTypeCount; ++i)
                    {
                        deviceSerialNumbers_.Add(deviceSerialNumber);
                    }
                }
                else if (deviceSerialNumbers_.Count != deviceNames_.Count)
                {
                    object[] args = { deviceSerialNumbers_.Count, deviceNames_.Count };
                    throw new ImportException(ImportError.IE_CSV_BAD_DEVICE_SERIAL_COUNT, args);
                }
             }
        }
        /// <summary>
        /// Case-insensitive match of fileText against each string returned by
        /// GetAllStrings(matchText), returning true on the first hit. The return value is
        /// marshalled as a one-byte boolean for interop callers.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool Compare(string fileText, string matchText)
        {
            foreach (string s in GetAllStrings(matchText))
            {
                if (String.Compare(fileText, s, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Works in a fixed order inside trans. CreateDevice fills deviceDef through the ref, and
        /// its m_nDeviceID and m_UnitID are read afterwards. SetDevice then saves the model number
        /// and serial set on it. Only after that is a node named after the device added under
        /// siteNodeID, pointing to m_nDeviceID.
        /// </summary>
        private UnitID CreateDevice(IDatabaseTransaction trans, string deviceName, string deviceSerial, SiteID siteID, NodeID siteNodeID)
        {
            NodeDef device = null;
            CModules compModule = new CModules(conn_);
            COmegaNode compONode = new COmegaNode(conn_);
            DeviceDef deviceDef = new DeviceDef();
            compModule.CreateDevice(trans, siteID, ref deviceDef);
            // deviceName is used both as the stored model number and as the node name.
            deviceDef.m_strModelNumber = deviceName;
            deviceDef.m_strSerialNumber = deviceSerial;
            compModule.SetDevice(trans, deviceDef);

            device = new NodeDef();
            device.Name = deviceName;
            device.Pointer = (INodeIDPointer)deviceDef.m_nDeviceID;
            compONode.AddNode(trans, siteNodeID, ref device);

            return deviceDef.m_UnitID;
        }
        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <param name="trans">The database transaction.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="siteID">The site ID.</param>
        /// <param name="unitID">The unit ID.</param>
        /// <param name="created">true if this function created the device; otherwise false.</param>
        private unsafe void GetDevice(IDatabaseTransaction trans, string deviceName, string deviceSerial, SiteID siteID, NodeID siteNodeID, UnitID* unitID, bool *created)
        {
            try
            {
                UnitOp compUnit = new UnitOp(conn_);
                // An ArgumentException from this lookup is taken to mean there is no such device
                // and leads to creation; any other exception propagates. Both outputs are written
                // through the pointers, which must point to writable storage.
                UnitID uid = compUnit.GetUnitIDFromSiteAndName(trans, siteID, deviceName);
                *unitID = uid;
                *created = false;
            }
            catch (ArgumentException)
            {
                UnitID uid = CreateDevice(trans, deviceName, deviceSerial, siteID, siteNodeID);
                *unitID = uid;
                *created = true;
            }
        }

       /// <summary>
       /// Passes every setting through to ImportBase; the header lists start empty and are filled
       /// by the Read* methods.
       /// </summary>
       public CSVImport2(IDatabaseTransaction trans, IDatabaseConnection conn, [MarshalAs(UnmanagedType.U1)]bool overwrite, [MarshalAs(UnmanagedType.U1)]bool getDataSampleID)
            : base(trans, conn, overwrite, getDataSampleID)
       {
       }
    }
}
