/*
 * Describes one dataset chosen for plotting, identified both by names and by site, module and
 * dataset IDs. It carries the statistical function and data type to apply, a time shift given
 * either as direction, amount and unit or as an absolute date and time, and a data time range that
 * is meaningful only when m_bHaveMinMax is set.
 */
using System;
using CMLib;
using Utility;

namespace LorsaNor
{
    public struct CPlotDataSetEX
    {
        public string m_strConcatenatedName;		// The SiteName - ModuleName - spData - dsData.m_strDataSetName
        public string m_strSiteName;			// char[50]
        public string m_strModuleName;			// char[50]
        public string m_strDataset;				// char[50]
        public SiteID m_nSiteID;
        public ModuleID m_nModuleID;
        public DataSetID m_nDatasetID;
        public ENUM_FUNCTION_EX m_eStatisticalFunction;
        public ENUM_TIME_SHIFT_EX m_eTimeShift;
        public ENUM_DATATYPE_EX m_eDataType;
        public bool m_bZeroErrorData;
        public ENUM_SHIFT_DIRECTION_EX m_eDirection;
        public int m_nShiftBy;
        public ENUM_TIMEUNIT_EX m_eShiftUnit;
        public DateTime m_dtAbsoluteDate;
        public DateTime m_dtAbsoluteTime;
        public bool m_bHaveMinMax;
        public DateTime m_dtDataMinTime;
        public DateTime m_dtDataMaxTime;
        public bool m_bJustAdded;
    }
}
