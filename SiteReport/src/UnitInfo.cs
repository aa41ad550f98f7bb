/*
 * Presents one unit's name, model, serial and revision fields in the same way across four unit
 * kinds. The constructor reads the unit's type and fetches the one matching definition from the
 * connection's cache. Each property switches on that same type again and reads only that
 * definition, so the other three, which stay null, are never touched. Unit types outside the four
 * known ones, and fields that a kind lacks, give an empty string.
 */
using System;
using LorsaNor;

namespace SiteReport
{
    class UnitInfo
    {
        private IDatabaseConnection _conn;
        private UnitDef _unitDef;
        /// <summary>
        /// The constructor sets at most one of these four fields, the one that matches the unit
        /// type; the rest stay null.
        /// </summary>
        private DeviceDef _deviceDef;
        private ModuleDef _moduleDef;
        private CMDeviceDef _cmDeviceDef;
        private MGDDeviceDef _mgdDeviceDef;

        /// <summary>
        /// Loads no definition and sets no connection, so properties work without touching a null
        /// definition only for unit types that reach their default branch.
        /// </summary>
        public UnitInfo()
        {
            _unitDef = new UnitDef();
            _conn = null;
        }

        public UnitInfo(IDatabaseConnection conn, UnitDef unitDef)
        {
            _unitDef = unitDef;
            _conn = conn;
            // An unlisted type leaves all four definitions null, and every property's default
            // branch returns an empty string for such a type, so none of them is dereferenced.
            switch (_unitDef.unitPointer.UnitType)
            {
                case UNIT_TYPE.DEVICE:
                    _deviceDef = conn.Cache.GetDeviceByUnitID(null, _unitDef.id);
                    break;
                case UNIT_TYPE.MODULE:
                    _moduleDef = conn.Cache.GetModuleByUnitID(null, _unitDef.id);
                    break;
                case UNIT_TYPE.MGD:
                    _mgdDeviceDef = conn.Cache.GetMGDDeviceByUnitID(null, _unitDef.id);
                    break;
                case UNIT_TYPE.CMDEVICE:
                    _cmDeviceDef = conn.Cache.GetCMDeviceByUnitID(null, _unitDef.id);
                    break;
            }
        }

        /// <summary>
        /// For a DEVICE this returns the model number field, the same value that ModelNumber and
        /// ModelName return; an MGD unit returns its site id field.
        /// </summary>
        public string DeviceName
        {
            get
            {
                switch (_unitDef.unitPointer.UnitType)
                {
                    case UNIT_TYPE.DEVICE:
                        return _deviceDef.m_strModelNumber;
                    case UNIT_TYPE.MODULE:
                        return _moduleDef.m_strModuleName;
                    case UNIT_TYPE.MGD:
                        return _mgdDeviceDef.m_szSiteID;
                    case UNIT_TYPE.CMDEVICE:
                        return _cmDeviceDef._moduleName;
                    default:
                        return "";
                }
            }
        }

        public string ModelNumber
        {
            get
            {
                switch (_unitDef.unitPointer.UnitType)
                {
                    case UNIT_TYPE.DEVICE:
                        return _deviceDef.m_strModelNumber;
                    case UNIT_TYPE.MODULE:
                        return _moduleDef.m_strModelNumber;
                    case UNIT_TYPE.MGD:
                        // The meter type code picks a fixed name: for example, code 2 gives
                        // "accQpulse", and codes other than 1, 2 or 3 give an empty string.
                        // ModelName uses the same mapping.
                        switch (_mgdDeviceDef.m_nMeterType)
                        {
                            case 1:
                                return "ADFM";
                            case 2:
                                return "accQpulse";
                            case 3:
                                return "HADFM";
                            default:
                                return "";
                        }
                    case UNIT_TYPE.CMDEVICE:
                        return _cmDeviceDef._modelNumber;
                    default:
                        return "";
                }
            }
        }

        public string ModelName
        {
            get
            {
                switch (_unitDef.unitPointer.UnitType)
                {
                    case UNIT_TYPE.DEVICE:
                        // For DEVICE the model number field is returned here as well, matching
                        // ModelNumber.
                        return _deviceDef.m_strModelNumber;
                    case UNIT_TYPE.MODULE:
                        return _moduleDef.m_strModelName;
                    case UNIT_TYPE.MGD:
                        switch (_mgdDeviceDef.m_nMeterType)
                        {
                            case 1:
                                return "ADFM";
                            case 2:
                                return "accQpulse";
                            case 3:
                                return "HADFM";
                            default:
                                return "";
                        }
                    case UNIT_TYPE.CMDEVICE:
                        return _cmDeviceDef._modelName;
                    default:
                        return "";
                }
            }
        }

        public string SerialNumber
        {
            get
            {
                switch (_unitDef.unitPointer.UnitType)
                {
                    case UNIT_TYPE.DEVICE:
                        return _deviceDef.m_strSerialNumber;
                    case UNIT_TYPE.MODULE:
                        // Modules give an empty serial number in this mapping.
                        return "";
                    case UNIT_TYPE.MGD:
                        return _mgdDeviceDef.m_szSerialNumber;
                    case UNIT_TYPE.CMDEVICE:
                        return _cmDeviceDef._serialNumber;
                    default:
                        return "";
                }
            }
        }

        public string FirmwareRevision
        {
            get
            {
                switch (_unitDef.unitPointer.UnitType)
                {
                    case UNIT_TYPE.DEVICE:
                        // Each part is zero-padded to at least three digits, so revisions 1, 2 and
                        // 15 give "001.002.015"; a part above 999 prints in full.
                        return String.Format("{0:D3}.{1:D3}.{2:D3}",
                                _deviceDef.m_sMajorSoftwareRev,
                                _deviceDef.m_sMinorSoftwareRev,
                                _deviceDef.m_sMicroSoftwareRev);
                    case UNIT_TYPE.MODULE:
                        return _moduleDef.m_strSoftwareVersion;
                    case UNIT_TYPE.MGD:
                        return _mgdDeviceDef.m_szFirmwareRevision;
                    case UNIT_TYPE.CMDEVICE:
                        // Same three-part padded format as for DEVICE, taken from the CM device's
                        // software revision fields.
                        return String.Format("{0:D3}.{1:D3}.{2:D3}",
                            _cmDeviceDef._majorSoftwareRev, 
                            _cmDeviceDef._minorSoftwareRev, 
                            _cmDeviceDef._microSoftwareRev);
                    default:
                        return "";
                }
            }
        }

        public string HardwareRevision
        {
            get
            {
                switch (_unitDef.unitPointer.UnitType)
                {
                    // Only modules and CM devices carry a hardware revision here; DEVICE and MGD
                    // units fall to the default and give an empty string.
                    case UNIT_TYPE.MODULE:
                        return _moduleDef.m_strHardwareVersion;
                    case UNIT_TYPE.CMDEVICE:
                        return _cmDeviceDef._hardwareRev;
                    default:
                        return "";
                }
            }
        }

        public string BootcodeRevision
        {
            get
            {
                // Only CM devices report a boot code revision, formatted like the firmware, so
                // parts 2, 10 and 0 give "002.010.000"; every other type gives an empty string.
                switch (_unitDef.unitPointer.UnitType)
                {
                    case UNIT_TYPE.CMDEVICE:
                        return String.Format("{0:D3}.{1:D3}.{2:D3}",
                            _cmDeviceDef._majorBootCodeRev,
                            _cmDeviceDef._minorBootCodeRev,
                            _cmDeviceDef._microBootCodeRev);
                    default:
                        return "";
                }
            }
        }
    }
}
