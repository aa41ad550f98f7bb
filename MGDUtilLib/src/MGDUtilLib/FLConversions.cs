/*
 * Converts device settings between a Telnovex.MGDIntegration.MGDConfiguration and a LorsaNor
 * MGDDeviceDef, in either direction, field by field. The two static methods mirror each other.
 * Scalar settings are assigned directly. Enum settings become bytes through Convert.ToByte going
 * into the device definition and become enums again through plain casts coming out. Multipoint
 * coordinates are reached by reflection on fields named m_pX1, m_pY1 and so on, and advanced
 * commands travel as one string. The methods share no state, so a field added to one needs its
 * counterpart in the other for a round trip to keep it.
 */
using System;
using System.Linq;
using LorsaNor;

namespace MGDUtilLib
{
    /// <summary>
    /// Stateless holder of the two conversion methods; nothing is cached or shared between calls.
    /// </summary>
    public class FLConversions
    {
        /// <summary>
        /// Converts from MGDIntegration.MGDConfiguration to LorsaNor.MGDDeviceDef
        /// </summary>       
        public static MGDDeviceDef ToMGDDeviceDef(Telnovex.MGDIntegration.MGDConfiguration configuration)
        {
            // Any MGDDeviceDef field not assigned below keeps whatever value a freshly constructed
            // MGDDeviceDef has.
            MGDDeviceDef deviceDef = new MGDDeviceDef();

            deviceDef.m_nID = configuration.DopplerID;
            deviceDef.m_UnitID = configuration.DopplerUnitID;
            deviceDef.m_szFirmwareRevision = configuration.FirmwareRevision;
            deviceDef.m_szSerialNumber = configuration.SerialNumber;
            // Convert.ToByte takes the enum's underlying numeric value and throws
            // OverflowException for anything outside 0 to 255 rather than wrapping. The same
            // applies to every other Convert.ToByte call in this method.
            deviceDef.m_nMeterType = Convert.ToByte(configuration.MeterType);
            deviceDef.m_szSiteID = configuration.SiteID;

            deviceDef.m_nConnectType = Convert.ToByte(configuration.ConnectionType);
            deviceDef.m_nSerialPort = configuration.SerialPort;
            deviceDef.m_nSerialBaud = configuration.SerialBaud;
            deviceDef.m_nModemPort = configuration.ModemPort;
            deviceDef.m_nModemBaud = configuration.ModemBaud;
            deviceDef.m_szPhoneNumber = configuration.PhoneNumber;
            deviceDef.m_nExternalDevice = Convert.ToByte(configuration.ExternalDevice);
            deviceDef.m_szExternalAddress = configuration.ExternalAddress;
            deviceDef.m_bFixedBaud = configuration.FixedBaud;
            deviceDef.m_bSoftBreak = configuration.SoftBreak;

            // Unit settings are assigned with no conversion, so a numeric unit code must mean the
            // same thing on both sides.
            deviceDef.m_nFlowRateUnits = configuration.FlowUnits;
            deviceDef.m_nVelocityUnits = configuration.VelocityUnits;
            deviceDef.m_nLevelUnits = configuration.LevelUnits;
            deviceDef.m_nTemperatureUnits = configuration.TemperatureUnits;
            deviceDef.m_nVolumeUnits = configuration.VolumeUnits;

            deviceDef.m_nDataFormat = Convert.ToByte(configuration.DataFormat);
            deviceDef.m_bDataQVD = configuration.DataQVD;
            deviceDef.m_bDataVelocity = configuration.DataVelocity;
            deviceDef.m_bDataCorrelation = configuration.DataCorrelation;
            deviceDef.m_bDataAmplitude = configuration.DataAmplitude;
            deviceDef.m_bDataPercentGood = configuration.DataPercentGood;
            deviceDef.m_bDataHRW = configuration.DataHRW;
            deviceDef.m_bDataShape = configuration.DataShape;
            deviceDef.m_bRecordInternal = configuration.RecordInternal;
            deviceDef.m_bOutputSerial = configuration.OutputSerial;

            deviceDef.m_nReducedInterval = configuration.ReducedInterval;
            deviceDef.m_nSampleInterval = configuration.SampleInterval;

            deviceDef.m_bMode12 = configuration.Mode12;
            deviceDef.m_nLastDownload = configuration.LastDownload;
            deviceDef.m_nForcedDepth = configuration.ForcedDepth;
            deviceDef.m_nPings = configuration.Pings;
            deviceDef.m_nMinDepth = configuration.MinDepth;
            deviceDef.m_nMaxVelocity = configuration.MaxVelocity;
            deviceDef.m_nBatteryType = Convert.ToByte(configuration.BatteryType);
            deviceDef.m_nSecSensor = Convert.ToByte(configuration.SecSensor);
            deviceDef.m_nSecSpan = configuration.SecSpan;
            deviceDef.m_nSecOffset = configuration.SecOffset;
            deviceDef.m_bModeShallow = configuration.ModeShallow;
            deviceDef.m_bReverseInstall = configuration.ReverseInstall;
            deviceDef.m_bFishScreen = configuration.FishScreen;
            deviceDef.m_nFishMaxAmp = configuration.FishMaxAmp;
            deviceDef.m_nFishMinAmp = configuration.FishMinAmp;
            deviceDef.m_nQSampleAvg = configuration.QSampleAvg;
            deviceDef.m_bQDataGrid = configuration.QDataGrid;
            deviceDef.m_bQDataConfig = configuration.QDataConfig;
            deviceDef.m_nQFCPThickness = configuration.QFCPThickness;
            deviceDef.m_nQRecordMode = Convert.ToByte(configuration.QRecordMode);
            deviceDef.m_nHADFMInstallation = Convert.ToByte(configuration.HADFMInstallation);
            deviceDef.m_nHADFMFrequency = Convert.ToByte(configuration.HADFMFrequency);
            deviceDef.m_nHADFMXOffset = configuration.HADFMXOffset;
            deviceDef.m_nHADFMProfiling = Convert.ToByte(configuration.HADFMProfiling);

            deviceDef.m_nVelocityRangeStart = configuration.VelocityRangeStart;
            deviceDef.m_nVelocityRangeStop = configuration.VelocityRangeStop;
            deviceDef.m_nVelocityModelA = configuration.VelocityModelA;
            deviceDef.m_nVelocityModelB = configuration.VelocityModelB;
            deviceDef.m_nVelocityModelC = configuration.VelocityModelC;

            deviceDef.m_bBurstEnable = configuration.BurstEnable;
            deviceDef.m_nBurstSampleAvg = configuration.BurstSampleAvg;
            deviceDef.m_nBurstSampleInterval = configuration.BurstSampleInterval;
            deviceDef.m_nBurstFlowEnter = configuration.BurstFlowEnter;
            deviceDef.m_nBurstFlowExit = configuration.BurstFlowExit;
            deviceDef.m_nBurstDepthEnter = configuration.BurstDepthEnter;
            deviceDef.m_nBurstDepthExit = configuration.BurstDepthExit;
            deviceDef.m_nBurstVelocityEnter = configuration.BurstVelocityEnter;
            deviceDef.m_nBurstVelocityExit = configuration.BurstVelocityExit;

            // Channel Type
            deviceDef.m_nChannelType = Convert.ToByte(configuration.ChannelType);
            // All shape dimensions below are copied whatever ChannelType holds, so values for
            // shapes other than the selected one also survive the conversion.
            deviceDef.m_nBedLevel = configuration.BedLevel;
            deviceDef.m_nZeroOffset = configuration.ZeroOffset;

            deviceDef.m_nCircDiameter = configuration.CircDiameter;

            deviceDef.m_nRectWidth = configuration.RectWidth;
            deviceDef.m_nRectHeight = configuration.RectHeight;

            deviceDef.m_nTrapW1 = configuration.TrapWidth1;
            deviceDef.m_nTrapW2 = configuration.TrapWidth2;
            deviceDef.m_nTrapH2 = configuration.TrapHeight2;
            deviceDef.m_nTrapW3 = configuration.TrapWidth4;
            deviceDef.m_nTrapH3 = configuration.TrapHeight3;

            deviceDef.m_nEllipseR1 = configuration.EllipseRadius1;
            deviceDef.m_nEllipseE1 = configuration.EllipseAngle1;
            deviceDef.m_nEllipseR2 = configuration.EllipseRadius2;
            deviceDef.m_nEllipseE2 = configuration.EllipseAngle2;
            deviceDef.m_nEllipseR3 = configuration.EllipseRadius3;
            deviceDef.m_nEllipseE3 = configuration.EllipseAngle3;

            // Multipoint
            Type type = deviceDef.GetType();
            // Boxing the definition once lets every FieldInfo.SetValue call write into the same
            // object. If MGDDeviceDef is a struct, passing deviceDef directly would box a new copy
            // on each call and the writes would be lost; the cast after the loop copies the
            // updated box back.
            object deviceDefObj = deviceDef;
            // Points are numbered from 1 to match the numeric suffix of the field names. With
            // MultipointCount 3, the loop fills m_pX1/m_pY1 through m_pX3/m_pY3 from GetPoint(1)
            // to GetPoint(3). A count of 0 or less skips the loop.
            for (int i = 1; i <= configuration.MultipointCount; i++)
            {
                String x = String.Format("m_pX{0}", i);
                String y = String.Format("m_pY{0}", i);

                Telnovex.MGDIntegration.Point p = configuration.GetPoint(i);
                // GetField returns null when no public field has that name, so a count above the
                // number of m_pX/m_pY fields ends in a NullReferenceException. SetValue throws
                // ArgumentException if the field's type cannot accept p.X.
                type.GetField(x).SetValue(deviceDefObj, p.X);
                type.GetField(y).SetValue(deviceDefObj, p.Y);
            }
            // For a struct this unboxes the copy that received the reflected writes; for a class
            // it is the same reference.
            deviceDef = (MGDDeviceDef)deviceDefObj;
            // The count is stored after the coordinates, and ToMGDConfiguration reads it to decide
            // how many point fields to read back.
            deviceDef.m_nMultipoints = configuration.MultipointCount;

            // Advanced Commands
            deviceDef.m_AdvancedCommands = configuration.GetAdvancedCommandsAsString();


            return deviceDef;
        }

        /// <summary>
        /// Converts from LorsaNor.MGDDeviceDef to MGDIntegration.MGDConfiguration
        /// </summary>      
        public static Telnovex.MGDIntegration.MGDConfiguration ToMGDConfiguration(MGDDeviceDef deviceDef)
        {
            // The meter type goes to the constructor and is also set again below, so whatever the
            // constructor prepares is based on the same value. Casting a byte to an enum never
            // checks that a named member exists, so an unknown code passes through as its raw
            // number.
            Telnovex.MGDIntegration.MGDConfiguration configuration
                = new Telnovex.MGDIntegration.MGDConfiguration((Telnovex.MGDIntegration.MGDMeterType)deviceDef.m_nMeterType);

            configuration.DopplerID = deviceDef.m_nID;
            configuration.DopplerUnitID = deviceDef.m_UnitID;
            configuration.FirmwareRevision = deviceDef.m_szFirmwareRevision;
            configuration.SerialNumber = deviceDef.m_szSerialNumber;
            configuration.MeterType = (Telnovex.MGDIntegration.MGDMeterType)deviceDef.m_nMeterType;
            configuration.SiteID = deviceDef.m_szSiteID;
            // This and the other byte-to-enum casts in this method cannot fail; they reverse the
            // Convert.ToByte calls in ToMGDDeviceDef.
            configuration.ConnectionType = (Telnovex.MGDIntegration.ConnectionType)deviceDef.m_nConnectType;
            configuration.SerialPort = deviceDef.m_nSerialPort;
            configuration.SerialBaud = deviceDef.m_nSerialBaud;
            configuration.ModemPort = deviceDef.m_nModemPort;
            configuration.ModemBaud = deviceDef.m_nModemBaud;
            configuration.PhoneNumber = deviceDef.m_szPhoneNumber;
            configuration.ExternalDevice = (Telnovex.MGDIntegration.ExternalDeviceType)deviceDef.m_nExternalDevice;
            configuration.ExternalAddress = deviceDef.m_szExternalAddress;
            configuration.FixedBaud = deviceDef.m_bFixedBaud;
            configuration.SoftBreak = deviceDef.m_bSoftBreak;

            configuration.FlowUnits = deviceDef.m_nFlowRateUnits;
            configuration.VelocityUnits = deviceDef.m_nVelocityUnits;
            configuration.LevelUnits = deviceDef.m_nLevelUnits;
            configuration.TemperatureUnits = deviceDef.m_nTemperatureUnits;
            configuration.VolumeUnits = deviceDef.m_nVolumeUnits;

            configuration.DataFormat = (Telnovex.MGDIntegration.DataFormat)deviceDef.m_nDataFormat;
            configuration.DataQVD = deviceDef.m_bDataQVD;
            configuration.DataVelocity = deviceDef.m_bDataVelocity;
            configuration.DataCorrelation = deviceDef.m_bDataCorrelation;
            configuration.DataAmplitude = deviceDef.m_bDataAmplitude;
            configuration.DataPercentGood = deviceDef.m_bDataPercentGood;
            configuration.DataHRW = deviceDef.m_bDataHRW;
            configuration.DataShape = deviceDef.m_bDataShape;
            configuration.RecordInternal = deviceDef.m_bRecordInternal;
            configuration.OutputSerial = deviceDef.m_bOutputSerial;

            configuration.ReducedInterval = deviceDef.m_nReducedInterval;
            configuration.SampleInterval = deviceDef.m_nSampleInterval;

            configuration.Mode12 = deviceDef.m_bMode12;
            configuration.LastDownload = deviceDef.m_nLastDownload;
            configuration.ForcedDepth = deviceDef.m_nForcedDepth;
            configuration.Pings = deviceDef.m_nPings;
            configuration.MinDepth = deviceDef.m_nMinDepth;
            configuration.MaxVelocity = deviceDef.m_nMaxVelocity;
            configuration.BatteryType = (Telnovex.MGDIntegration.BatteryType)deviceDef.m_nBatteryType;
            configuration.SecSensor = (Telnovex.MGDIntegration.SecondaryDepthSensor)deviceDef.m_nSecSensor;
            configuration.SecSpan = deviceDef.m_nSecSpan;
            configuration.SecOffset = deviceDef.m_nSecOffset;
            configuration.ModeShallow = deviceDef.m_bModeShallow;
            configuration.ReverseInstall = deviceDef.m_bReverseInstall;
            configuration.FishScreen = deviceDef.m_bFishScreen;
            configuration.FishMaxAmp = deviceDef.m_nFishMaxAmp;
            configuration.FishMinAmp = deviceDef.m_nFishMinAmp;
            // The explicit cast to short narrows the stored value. Unlike the checked
            // Convert.ToByte path in the other direction, an out-of-range value raises no
            // exception in an unchecked context.
            configuration.QSampleAvg = (short)deviceDef.m_nQSampleAvg;
            configuration.QDataGrid = deviceDef.m_bQDataGrid;
            configuration.QDataConfig = deviceDef.m_bQDataConfig;
            configuration.QFCPThickness = deviceDef.m_nQFCPThickness;
            configuration.QRecordMode = (Telnovex.MGDIntegration.AccQMinRecorderMode)deviceDef.m_nQRecordMode;
            configuration.HADFMInstallation = (Telnovex.MGDIntegration.HADFMInstallationOrientation)deviceDef.m_nHADFMInstallation;
            configuration.HADFMFrequency = (Telnovex.MGDIntegration.HADFMFrequency)deviceDef.m_nHADFMFrequency;
            configuration.HADFMXOffset = deviceDef.m_nHADFMXOffset;
            configuration.HADFMProfiling = (Telnovex.MGDIntegration.HADFMProfilingMode)deviceDef.m_nHADFMProfiling;

            configuration.VelocityRangeStart = deviceDef.m_nVelocityRangeStart;
            configuration.VelocityRangeStop = deviceDef.m_nVelocityRangeStop;
            configuration.VelocityModelA = deviceDef.m_nVelocityModelA;
            configuration.VelocityModelB = deviceDef.m_nVelocityModelB;
            configuration.VelocityModelC = deviceDef.m_nVelocityModelC;

            configuration.BurstEnable = deviceDef.m_bBurstEnable;
            configuration.BurstSampleAvg = deviceDef.m_nBurstSampleAvg;
            configuration.BurstSampleInterval = deviceDef.m_nBurstSampleInterval;
            configuration.BurstFlowEnter = deviceDef.m_nBurstFlowEnter;
            configuration.BurstFlowExit = deviceDef.m_nBurstFlowExit;
            configuration.BurstDepthEnter = deviceDef.m_nBurstDepthEnter;
            configuration.BurstDepthExit = deviceDef.m_nBurstDepthExit;
            configuration.BurstVelocityEnter = deviceDef.m_nBurstVelocityEnter;
            configuration.BurstVelocityExit = deviceDef.m_nBurstVelocityExit;

            // Channel Type
            configuration.ChannelType = (Telnovex.MGDIntegration.ChannelType)deviceDef.m_nChannelType;
            configuration.BedLevel = deviceDef.m_nBedLevel;
            configuration.ZeroOffset = deviceDef.m_nZeroOffset;

            configuration.CircDiameter = deviceDef.m_nCircDiameter;

            configuration.RectWidth = deviceDef.m_nRectWidth;
            configuration.RectHeight = deviceDef.m_nRectHeight;

            configuration.TrapWidth1 = deviceDef.m_nTrapW1;
            configuration.TrapWidth2 = deviceDef.m_nTrapW2;
            configuration.TrapHeight2 = deviceDef.m_nTrapH2;
            configuration.TrapWidth4 = deviceDef.m_nTrapW3;
            configuration.TrapHeight3 = deviceDef.m_nTrapH3;

            configuration.EllipseRadius1 = deviceDef.m_nEllipseR1;
            configuration.EllipseAngle1 = deviceDef.m_nEllipseE1;
            configuration.EllipseRadius2 = deviceDef.m_nEllipseR2;
            configuration.EllipseAngle2 = deviceDef.m_nEllipseE2;
            configuration.EllipseRadius3 = deviceDef.m_nEllipseR3;
            configuration.EllipseAngle3 = deviceDef.m_nEllipseE3;

            // Multipoint
            var type = deviceDef.GetType();
            // Exactly m_nMultipoints points are read back. With m_nMultipoints 2, it builds
            // Point(m_pX1, m_pY1) and then Point(m_pX2, m_pY2), appending them in that order with
            // AddPoint. A count of 0 or less adds none.
            for (int i = 1; i <= deviceDef.m_nMultipoints; i++)
            {
                String x = String.Format("m_pX{0}", i);
                String y = String.Format("m_pY{0}", i);

                // The (double) casts unbox the field values, which succeeds only if the fields
                // hold doubles; any other type throws InvalidCastException. No boxing copy is
                // needed here because GetValue only reads the definition.
                Telnovex.MGDIntegration.Point p = new Telnovex.MGDIntegration.Point((double)type.GetField(x).GetValue(deviceDef),
                    (double)type.GetField(y).GetValue(deviceDef));
                configuration.AddPoint(p);
            }

            // Advanced Commands
            configuration.SetAdvancedCommandsAsString(deviceDef.m_AdvancedCommands);

            return configuration;
        }

    }
}
