/*
 * Holds one device's full configuration as a single mutable value type. It covers identity,
 * connection settings, measurement units, data and recording switches, sensor and burst settings,
 * channel geometry with twenty coordinate pairs, and a free-text command field. The only behavior
 * is a copy constructor that assigns every field from another instance. Nothing here checks
 * whether values are valid or agree with each other.
 */
using System;

namespace LorsaNor
{
  /// <summary>
  /// As a struct, `new MGDDeviceDef()` leaves every string null, every number zero and every bool
  /// false. Ordinary assignment copies all fields, so two variables never share one instance.
  /// </summary>
  public struct MGDDeviceDef
  {
    /// <summary>
    /// Identity group; these values are only stored and copied here, never interpreted.
    /// </summary>
    public MGDDeviceID	m_nID;
    public UnitID	m_UnitID;
    public string	m_szFirmwareRevision;
    public string	m_szSerialNumber;

    /// <summary>
    /// The Byte fields such as m_nMeterType hold small codes in the range 0 to 255. Their meanings
    /// are not defined in this struct.
    /// </summary>
    public Byte	m_nMeterType;
    public string	m_szSiteID;

    /// <summary>
    /// Serial and modem ports and bauds, phone number and external address are all kept side by
    /// side, whatever m_nConnectType holds. Nothing here clears the unused set.
    /// </summary>
    public Byte	m_nConnectType;
    public int		m_nSerialPort;
    public int		m_nSerialBaud;
    public int		m_nModemPort;
    public int		m_nModemBaud;
    public string	m_szPhoneNumber;
    public Byte	m_nExternalDevice;
    public string	m_szExternalAddress;

    public bool	m_bFixedBaud;
    public bool	m_bSoftBreak;

    /// <summary>
    /// One unit setting per measured quantity: flow rate, velocity, level, temperature and volume.
    /// </summary>
    public DataUnitID	m_nFlowRateUnits;
    public DataUnitID	m_nVelocityUnits;
    public DataUnitID	m_nLevelUnits;
    public DataUnitID	m_nTemperatureUnits;
    public DataUnitID	m_nVolumeUnits;

    /// <summary>
    /// Independent on/off switches for data content and output. Any combination can be stored,
    /// because no code here rejects one.
    /// </summary>
    public Byte	m_nDataFormat;
    public bool	m_bDataQVD;
    public bool	m_bDataVelocity;
    public bool	m_bDataCorrelation;
    public bool	m_bDataAmplitude;
    public bool	m_bDataPercentGood;
    public bool	m_bDataHRW;
    public bool	m_bDataShape;
    public bool	m_bRecordInternal;
    public bool	m_bOutputSerial;
    public Byte	m_nReducedInterval;
    /// <summary>
    /// m_nSampleInterval, like m_nPings and the burst counts, is Int16 and so holds only -32768 to
    /// 32767. An int such as 40000 needs an explicit cast and would not keep its value.
    /// </summary>
    public Int16	m_nSampleInterval;
    public bool	m_bMode12;
    public Byte	m_nLastDownload;

    public double	m_nForcedDepth;
    public Int16	m_nPings;
    public double	m_nMinDepth;
    public double	m_nMaxVelocity;
    public Byte	m_nBatteryType;

    public Byte	m_nSecSensor;
    public double	m_nSecSpan;
    public double	m_nSecOffset;

    public bool	m_bModeShallow;
    public bool	m_bReverseInstall;

    public bool	m_bFishScreen;
    public Byte	m_nFishMaxAmp;
    public Byte	m_nFishMinAmp;

    public int	m_nQSampleAvg;
    public bool	m_bQDataGrid;
    public bool	m_bQDataConfig;
    public double	m_nQFCPThickness;
    public Byte	m_nQRecordMode;

    public Byte	m_nHADFMInstallation;
    public Byte	m_nHADFMFrequency;
    public double	m_nHADFMXOffset;
    public Byte	m_nHADFMProfiling;

    /// <summary>
    /// The velocity range bounds and the three model coefficients are stored as given. No ordering
    /// between start and stop is enforced.
    /// </summary>
    public Byte	m_nVelocityRangeStart;
    public Byte	m_nVelocityRangeStop;
    public double	m_nVelocityModelA;
    public double	m_nVelocityModelB;
    public double	m_nVelocityModelC;

    /// <summary>
    /// Each Enter/Exit pair is stored separately. Nothing requires an Enter value to lie above or
    /// below its Exit value.
    /// </summary>
    public bool	m_bBurstEnable;
    public Int16	m_nBurstSampleAvg;
    public Int16	m_nBurstSampleInterval;
    public double	m_nBurstFlowEnter;
    public double	m_nBurstFlowExit;
    public double	m_nBurstDepthEnter;
    public double	m_nBurstDepthExit;
    public double	m_nBurstVelocityEnter;
    public double	m_nBurstVelocityExit;

    /// <summary>
    /// Dimensions for every channel shape are held at once, regardless of which shape
    /// m_nChannelType names. A copy therefore carries values for all shapes.
    /// </summary>
    public Byte	m_nChannelType;
    public double	m_nBedLevel;
    public double	m_nZeroOffset;
    public double	m_nCircDiameter;
    public double	m_nRectWidth;
    public double	m_nRectHeight;
    public double	m_nTrapW1;
    public double	m_nTrapW2;
    public double	m_nTrapH2;
    public double	m_nTrapW3;
    public double	m_nTrapH3;
    public double	m_nEllipseR1;
    public double	m_nEllipseE1;
    public double	m_nEllipseR2;
    public double	m_nEllipseE2;
    public double	m_nEllipseR3;
    public double	m_nEllipseE3;
    /// <summary>
    /// Twenty X/Y pairs are separate fields rather than an array, so they cannot be indexed in a
    /// loop. Copying the struct duplicates the numbers themselves instead of sharing an array.
    /// </summary>
    public double	m_pX1;
    public double	m_pY1;
    public double	m_pX2;
    public double	m_pY2;
    public double	m_pX3;
    public double	m_pY3;
    public double	m_pX4;
    public double	m_pY4;
    public double	m_pX5;
    public double	m_pY5;
    public double	m_pX6;
    public double	m_pY6;
    public double	m_pX7;
    public double	m_pY7;
    public double	m_pX8;
    public double	m_pY8;
    public double	m_pX9;
    public double	m_pY9;
    public double	m_pX10;
    public double	m_pY10;
    public double	m_pX11;
    public double	m_pY11;
    public double	m_pX12;
    public double	m_pY12;
    public double	m_pX13;
    public double	m_pY13;
    public double	m_pX14;
    public double	m_pY14;
    public double	m_pX15;
    public double	m_pY15;
    public double	m_pX16;
    public double	m_pY16;
    public double	m_pX17;
    public double	m_pY17;
    public double	m_pX18;
    public double	m_pY18;
    public double	m_pX19;
    public double	m_pY19;
    public double	m_pX20;
    public double	m_pY20;

    /// <summary>
    /// m_nMultipoints is stored alongside the coordinate pairs. No code here limits it to 20 or
    /// ties it to them.
    /// </summary>
    public int		m_nMultipoints;
    /// <summary>
    /// Free text that is null in a default-constructed value.
    /// </summary>
    public string	m_AdvancedCommands;

    /// <summary>
    /// This has the same effect as plain assignment. Because d arrives by value, the source is
    /// already a copy before these assignments run. It must assign every field, since a struct
    /// constructor that leaves one out is rejected or silently leaves it at its default, depending
    /// on the language version.
    /// </summary>
    public MGDDeviceDef( MGDDeviceDef d )
    {
      m_nID	= d.m_nID;
      m_UnitID	= d.m_UnitID;
      // Strings are copied as references. Because string is immutable, giving the copy a new
      // string never changes the source.
      m_szFirmwareRevision	= d.m_szFirmwareRevision;
      m_szSerialNumber	= d.m_szSerialNumber;

      m_nMeterType	= d.m_nMeterType;
      m_szSiteID	= d.m_szSiteID;

      m_nConnectType	= d.m_nConnectType;
      m_nSerialPort	= d.m_nSerialPort;
      m_nSerialBaud	= d.m_nSerialBaud;
      m_nModemPort	= d.m_nModemPort;
      m_nModemBaud	= d.m_nModemBaud;
      m_szPhoneNumber	= d.m_szPhoneNumber;
      m_nExternalDevice	= d.m_nExternalDevice;
      m_szExternalAddress	= d.m_szExternalAddress;

      m_bFixedBaud	= d.m_bFixedBaud;
      m_bSoftBreak	= d.m_bSoftBreak;

      // The unit fields are copied just like the numbers, so whether they are value or reference
      // types decides whether anything is shared.
      m_nFlowRateUnits	= d.m_nFlowRateUnits;
      m_nVelocityUnits	= d.m_nVelocityUnits;
      m_nLevelUnits	= d.m_nLevelUnits;
      m_nTemperatureUnits	= d.m_nTemperatureUnits;
      m_nVolumeUnits	= d.m_nVolumeUnits;

      m_nDataFormat	= d.m_nDataFormat;
      m_bDataQVD	= d.m_bDataQVD;
      m_bDataVelocity	= d.m_bDataVelocity;
      m_bDataCorrelation	= d.m_bDataCorrelation;
      m_bDataAmplitude	= d.m_bDataAmplitude;
      m_bDataPercentGood	= d.m_bDataPercentGood;
      m_bDataHRW	= d.m_bDataHRW;
      m_bDataShape	= d.m_bDataShape;
      m_bRecordInternal	= d.m_bRecordInternal;
      m_bOutputSerial	= d.m_bOutputSerial;
      m_nReducedInterval	= d.m_nReducedInterval;
      m_nSampleInterval	= d.m_nSampleInterval;
      m_bMode12	= d.m_bMode12;
      m_nLastDownload	= d.m_nLastDownload;
 
      m_nForcedDepth	= d.m_nForcedDepth;
      m_nPings	= d.m_nPings;
      m_nMinDepth	= d.m_nMinDepth;
      m_nMaxVelocity	= d.m_nMaxVelocity;
      m_nBatteryType	= d.m_nBatteryType;

      m_nSecSensor	= d.m_nSecSensor;
      m_nSecSpan	= d.m_nSecSpan;
      m_nSecOffset	= d.m_nSecOffset;

      m_bModeShallow	= d.m_bModeShallow;
      m_bReverseInstall	= d.m_bReverseInstall;

      m_bFishScreen	= d.m_bFishScreen;
      m_nFishMaxAmp	= d.m_nFishMaxAmp;
      m_nFishMinAmp	= d.m_nFishMinAmp;

      m_nQSampleAvg	= d.m_nQSampleAvg;
      m_bQDataGrid	= d.m_bQDataGrid;
      m_bQDataConfig	= d.m_bQDataConfig;
      m_nQFCPThickness	= d.m_nQFCPThickness;
      m_nQRecordMode	= d.m_nQRecordMode;

      m_nHADFMInstallation	= d.m_nHADFMInstallation;
      m_nHADFMFrequency	= d.m_nHADFMFrequency;
      m_nHADFMXOffset	= d.m_nHADFMXOffset;
      m_nHADFMProfiling	= d.m_nHADFMProfiling;

      m_nVelocityRangeStart	= d.m_nVelocityRangeStart;
      m_nVelocityRangeStop	= d.m_nVelocityRangeStop;
      m_nVelocityModelA	= d.m_nVelocityModelA;
      m_nVelocityModelB	= d.m_nVelocityModelB;
      m_nVelocityModelC	= d.m_nVelocityModelC;

      m_bBurstEnable	= d.m_bBurstEnable;
      m_nBurstSampleAvg	= d.m_nBurstSampleAvg;
      m_nBurstSampleInterval	= d.m_nBurstSampleInterval;
      m_nBurstFlowEnter	= d.m_nBurstFlowEnter;
      m_nBurstFlowExit	= d.m_nBurstFlowExit;
      m_nBurstDepthEnter	= d.m_nBurstDepthEnter;
      m_nBurstDepthExit	= d.m_nBurstDepthExit;
      m_nBurstVelocityEnter	= d.m_nBurstVelocityEnter;
      m_nBurstVelocityExit	= d.m_nBurstVelocityExit;

      m_nChannelType	= d.m_nChannelType;
      m_nBedLevel	= d.m_nBedLevel;
      m_nZeroOffset	= d.m_nZeroOffset;
      m_nCircDiameter	= d.m_nCircDiameter;
      m_nRectWidth	= d.m_nRectWidth;
      m_nRectHeight	= d.m_nRectHeight;
      m_nTrapW1	= d.m_nTrapW1;
      m_nTrapW2	= d.m_nTrapW2;
      m_nTrapH2	= d.m_nTrapH2;
      m_nTrapW3	= d.m_nTrapW3;
      m_nTrapH3	= d.m_nTrapH3;
      m_nEllipseR1	= d.m_nEllipseR1;
      m_nEllipseE1	= d.m_nEllipseE1;
      m_nEllipseR2	= d.m_nEllipseR2;
      m_nEllipseE2	= d.m_nEllipseE2;
      m_nEllipseR3	= d.m_nEllipseR3;
      m_nEllipseE3	= d.m_nEllipseE3;
      // Each pair is copied field by field. A new coordinate field needs its own line here.
      m_pX1	= d.m_pX1;
      m_pY1	= d.m_pY1;
      m_pX2	= d.m_pX2;
      m_pY2	= d.m_pY2;
      m_pX3	= d.m_pX3;
      m_pY3	= d.m_pY3;
      m_pX4	= d.m_pX4;
      m_pY4	= d.m_pY4;
      m_pX5	= d.m_pX5;
      m_pY5	= d.m_pY5;
      m_pX6	= d.m_pX6;
      m_pY6	= d.m_pY6;
      m_pX7	= d.m_pX7;
      m_pY7	= d.m_pY7;
      m_pX8	= d.m_pX8;
      m_pY8	= d.m_pY8;
      m_pX9	= d.m_pX9;
      m_pY9	= d.m_pY9;
      m_pX10	= d.m_pX10;
      m_pY10	= d.m_pY10;
      m_pX11	= d.m_pX11;
      m_pY11	= d.m_pY11;
      m_pX12	= d.m_pX12;
      m_pY12	= d.m_pY12;
      m_pX13	= d.m_pX13;
      m_pY13	= d.m_pY13;
      m_pX14	= d.m_pX14;
      m_pY14	= d.m_pY14;
      m_pX15	= d.m_pX15;
      m_pY15	= d.m_pY15;
      m_pX16	= d.m_pX16;
      m_pY16	= d.m_pY16;
      m_pX17	= d.m_pX17;
      m_pY17	= d.m_pY17;
      m_pX18	= d.m_pX18;
      m_pY18	= d.m_pY18;
      m_pX19	= d.m_pX19;
      m_pY19	= d.m_pY19;
      m_pX20	= d.m_pX20;
      m_pY20	= d.m_pY20;

      // These are the last assignments; keep this list in step with the field declarations above
      // whenever a field is added or removed.
      m_nMultipoints	= d.m_nMultipoints;
      m_AdvancedCommands	= d.m_AdvancedCommands;
    }
  }
}
