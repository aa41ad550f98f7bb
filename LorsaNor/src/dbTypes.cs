/*
 * Declares four plain value records: one each for a system process, a primary device, a data set
 * and a data unit. Each is a struct of public fields with a copy constructor that assigns every
 * field one by one, giving the same result as plain struct assignment. The records link to one
 * another only through ID fields; m_nSysProcID, for instance, appears in the system-process,
 * primary-device and data-set records.
 */
using System;

namespace LorsaNor
{
    /// <summary>
    /// Default-constructing this struct leaves its strings null, its numbers 0 and its enums at
    /// their zero value, so readers should not assume any string is set.
    /// </summary>
    public struct CSysProcDataEx
    {
        public string m_strSysProcName;
        public string m_strConfigFile;
        public string m_strCalibFile;
        public string m_strAuxDataFile;
        public string m_strSoftwareRevision;
        public SysProcID m_nSysProcID;
        public UnitID m_UnitID;
        public Int16 m_sOmegaSPID;
        public Int16 m_sOmegaSPQueueID;
        /// <summary>
        /// SysProcUtil.Convert maps m_ePrimaryQualifier and m_eSubQualifier to a value of this
        /// type, but nothing in this struct keeps the three fields in step, so changing either
        /// qualifier does not update it.
        /// </summary>
        public ENUM_SYS_PROC_TYPE_EX m_eSysProcType;
        public bool m_bIsPresent;
        public bool m_bIsModified;
        public ENUM_PRIMARY_QUAL m_ePrimaryQualifier;
        public ENUM_SUB_QUAL m_eSubQualifier;

        /// <summary>
        /// Copies each field in turn; any field added to the struct must also be assigned here for
        /// this constructor to copy it.
        /// </summary>
        public CSysProcDataEx(CSysProcDataEx d)
        {
            m_strSysProcName = d.m_strSysProcName;
            m_strConfigFile = d.m_strConfigFile;
            m_strCalibFile = d.m_strCalibFile;
            m_strAuxDataFile = d.m_strAuxDataFile;
            m_strSoftwareRevision = d.m_strSoftwareRevision;

            m_nSysProcID = d.m_nSysProcID;
            m_UnitID = d.m_UnitID;
            m_sOmegaSPID = d.m_sOmegaSPID;
            m_sOmegaSPQueueID = d.m_sOmegaSPQueueID;
            m_eSysProcType = d.m_eSysProcType;
            m_bIsPresent = d.m_bIsPresent;
            m_bIsModified = d.m_bIsModified;
            m_ePrimaryQualifier = d.m_ePrimaryQualifier;
            m_eSubQualifier = d.m_eSubQualifier;
        }
    }

    /// <summary>
    /// Groups a device's dimension fields, coefficient and power pairs, and a unit choice for each
    /// measured quantity; m_nSysProcID ties the device to its system process.
    /// </summary>
    public struct CPrimaryDeviceDataEx
    {
        public string m_strPrimaryDeviceName;
        public PrimaryDeviceID m_nPrimaryDeviceID;
        public SysProcID m_nSysProcID;
        public Int32 m_nPrimaryDeviceType;
        public Int32 m_nPrimaryDeviceSize;
        public double m_dMaxLevel;
        public double m_dMaxFlowRate;
        public double m_dCrestLength;
        public double m_dPercentSlope;
        public double m_dPercentRoughness;
        public double m_dDiameter;
        public double m_dWidth;
        public double m_dTopWidth;
        public double m_dBottomWidth;
        public double m_dCoeff1;
        public double m_dPower1;
        public double m_dCoeff2;
        public double m_dPower2;
        public double m_dSiltLevel;
        public ENUM_PRIMARY_DEVICE_EX m_ePrimaryDevice;
        public ENUM_LEVEL_UNITS_EX m_eLevelUnits;
        public ENUM_FLOW_UNITS_EX m_eFlowUnits;
        public ENUM_VOLUME_UNITS_EX m_eVolumeUnits;
        public ENUM_RAINFALL_UNITS_EX m_eRainfallUnits;
        public ENUM_VELOCITY_UNITS_EX m_eVelocityUnits;
        public ENUM_TEMPERATURE_UNITS_EX m_eTemperatureUnits;
        public ENUM_DISSOLVED_OXYGEN_UNITS_EX m_eDissolvedOxygenUnits;
        public ENUM_CONDUCTIVITY_UNITS_EX m_eConductivityUnits;
        /// <summary>
        /// The user-equation level and flow units reuse the level and flow unit enums, so they take
        /// the same range of values as m_eLevelUnits and m_eFlowUnits but are stored separately.
        /// </summary>
        public ENUM_LEVEL_UNITS_EX m_eUserEqLevelUnits;
        public ENUM_FLOW_UNITS_EX m_eUserEqFlowUnits;
        public bool m_bDataPointSetFlag;
        public Int16 m_sDataPointSetNumber;

        /// <summary>
        /// Copies all 32 fields, and new fields must be added here in the same way as in the other
        /// copy constructors.
        /// </summary>
        public CPrimaryDeviceDataEx(CPrimaryDeviceDataEx d)
        {
            m_strPrimaryDeviceName = d.m_strPrimaryDeviceName;
            m_nPrimaryDeviceID = d.m_nPrimaryDeviceID;
            m_nSysProcID = d.m_nSysProcID;
            m_nPrimaryDeviceType = d.m_nPrimaryDeviceType;
            m_nPrimaryDeviceSize = d.m_nPrimaryDeviceSize;
            m_dMaxLevel = d.m_dMaxLevel;
            m_dMaxFlowRate = d.m_dMaxFlowRate;
            m_dCrestLength = d.m_dCrestLength;
            m_dPercentSlope = d.m_dPercentSlope;
            m_dPercentRoughness = d.m_dPercentRoughness;
            m_dDiameter = d.m_dDiameter;
            m_dWidth = d.m_dWidth;
            m_dTopWidth = d.m_dTopWidth;
            m_dBottomWidth = d.m_dBottomWidth;
            m_dCoeff1 = d.m_dCoeff1;
            m_dPower1 = d.m_dPower1;
            m_dCoeff2 = d.m_dCoeff2;
            m_dPower2 = d.m_dPower2;
            m_dSiltLevel = d.m_dSiltLevel;
            m_ePrimaryDevice = d.m_ePrimaryDevice;
            m_eLevelUnits = d.m_eLevelUnits;
            m_eFlowUnits = d.m_eFlowUnits;
            m_eVolumeUnits = d.m_eVolumeUnits;
            m_eRainfallUnits = d.m_eRainfallUnits;
            m_eVelocityUnits = d.m_eVelocityUnits;
            m_eTemperatureUnits = d.m_eTemperatureUnits;
            m_eDissolvedOxygenUnits = d.m_eDissolvedOxygenUnits;
            m_eConductivityUnits = d.m_eConductivityUnits;
            m_eUserEqLevelUnits = d.m_eUserEqLevelUnits;
            m_eUserEqFlowUnits = d.m_eUserEqFlowUnits;
            m_bDataPointSetFlag = d.m_bDataPointSetFlag;
            m_sDataPointSetNumber = d.m_sDataPointSetNumber;
        }
    }

    /// <summary>
    /// Holds the data set's own ID together with the unit, site, data type and system process IDs
    /// it belongs to, plus name strings for the set, its module and its site.
    /// </summary>
    public struct CDataSetEx
    {
        public string m_strDataSetName;
        public string m_strModuleName;
        public string m_strSiteName;

        public DataSetID m_nDataSetID;
        public UnitID m_UnitID;
        public SiteID m_nSiteID;
        public DataTypeID m_sDataTypeID;
        public SysProcID m_nSysProcID;
        public double m_dResolution;
        public Int16 m_sSignificantDigits;

        public CDataSetEx(CDataSetEx d)
        {
            m_strDataSetName = d.m_strDataSetName;
            m_strModuleName = d.m_strModuleName;
            m_strSiteName = d.m_strSiteName;
            m_nDataSetID = d.m_nDataSetID;
            m_UnitID = d.m_UnitID;
            m_nSiteID = d.m_nSiteID;
            m_sDataTypeID = d.m_sDataTypeID;
            m_nSysProcID = d.m_nSysProcID;
            m_dResolution = d.m_dResolution;
            m_sSignificantDigits = d.m_sSignificantDigits;
        }
    }

    /// <summary>
    /// Describes one unit of measure with the standard-unit multiplier and offset stored for it;
    /// m_bStandard and m_bIsPermanent are separate flags, and nothing here checks one against the
    /// other.
    /// </summary>
    public struct CDataUnitDataEx
    {
        public string m_strUnitsName;
        public string m_strAbbrUnitsName;
        public DataUnitID m_nDataUnitID;
        public GenericQuantityID m_nGenericQuantityID;
        public bool m_bStandard;
        public bool m_bIsPermanent;
        public double m_dStdUnitMultiplier;
        public double m_dStdUnitOffset;

        /// <summary>
        /// Copies all eight fields; a new field needs its own assignment here.
        /// </summary>
        public CDataUnitDataEx(CDataUnitDataEx d)
        {
            m_strUnitsName = d.m_strUnitsName;
            m_strAbbrUnitsName = d.m_strAbbrUnitsName;
            m_nDataUnitID = d.m_nDataUnitID;
            m_nGenericQuantityID = d.m_nGenericQuantityID;
            m_bStandard = d.m_bStandard;
            m_bIsPermanent = d.m_bIsPermanent;
            m_dStdUnitMultiplier = d.m_dStdUnitMultiplier;
            m_dStdUnitOffset = d.m_dStdUnitOffset;
        }
    }

}
