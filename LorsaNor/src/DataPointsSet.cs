using CMLib;
using System;
using Utility;
using System.Data;

namespace LorsaNor
{
    /// <summary>
    /// m_nCount goes with the array length.
    /// </summary>
    public struct CDataPointNumberArray
    {
        public int m_nCount;
        public Int16[] m_sDataPoint;
    }
    public struct CDataPointsSetEx
    {
        /// <summary>
        /// Fixed limit on the number of data points in one set.
        /// </summary>
        public const int iMAX_NUM_DATAPOINTS = 50;

        public PrimaryDeviceID m_nPrimaryDeviceID;		// DeviceID OR ModuleID.
        public DataUnitID m_nLevelUnitID;				// The UNIT's ID of the Danger Level.
        public DataUnitID m_nDataUnitID;				// The UNIT's ID of the Flow Logic converted data. 
        public Int16 m_sDataPointsSetNumber;			// Identifies this DataSet Set. Zero Based.
        /// <summary>
        /// Only this many entries of the arrays below are valid, up to iMAX_NUM_DATAPOINTS.
        /// </summary>
        public Int16 m_sNumberOfDataPoints;				// Valid number of DataPoints entered.
        public bool m_bIsLevelToFlow;					// True if converted data is Flow. False it is velocity.
        public double[] m_adLevel;			// Danger level values are saved CONVERTED TO THE BASE UNIT OF THE CATEGORY. i.e. Inches to Feet.
        public double[] m_adDataPoint;		// This is the converted from Level to Flow by the algorithm or used as is from the device.
    }
}
