/*
 * Keeps rows of the MGDDevices table in step with MGDDeviceDef objects, using a connection and
 * transaction that the caller supplies. Create inserts a bare row for a unit and returns its new
 * ID. Update then writes every setting column of a def back to that row. Both Read overloads and
 * GetAllMGDDevices build a SELECT and pass the open reader to one private mapper that turns each
 * row into a def. Create, Update and Delete first invalidate the connection cache's device
 * entries. Every database step logs any exception and rethrows it unchanged, so callers still see
 * the failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Utility;

namespace LorsaNor
{
    /// <summary>
    /// Table gateway for MGDDevices, built on CRUDBase. The table name is fixed in the constructor,
    /// and the inherited conn field gives access to SQL commands, value formatting and the shared
    /// cache. Adding a column means matching edits to the private Read mapper, to one of the two
    /// SET lists in Update, and to MGDDeviceDef.
    /// </summary>
    public class MGDDevice : CRUDBase
    {
        /// <summary>
        /// Lists the query properties this table accepts. Only ID and UNITID appear, each paired
        /// with its column name and a " = %" pattern. A new array is built on every get, so callers
        /// cannot change a shared copy.
        /// </summary>
        protected override QueryAttr[] Attrs
        {
            get
            {
                return new QueryAttr[]
                {
                new QueryAttr( QueryProperty.ID, "ID", " = %" ),
                new QueryAttr( QueryProperty.UNITID, "UnitID", " = %" ),
                };
            }
        }

        /// <summary>
        /// Passes the table name "MGDDevices" to the base class, which the inherited Delete and
        /// query helpers work against.
        /// </summary>
        public MGDDevice( IDatabaseConnection conn )
            : base( conn, "MGDDevices" )
        {
        }
        /// <summary>
        /// Inserts a row that holds only the identity column and UnitID, and returns the generated
        /// key as an MGDDeviceID. The other columns are not set here, so they take whatever the
        /// table defines until Update writes them.
        /// </summary>
        public MGDDeviceID Create( IDatabaseTransaction trans, UnitID unitID )
        {
            // Invalidation comes before the insert and outside the try, so the cached device
            // entries are dropped even when the insert later fails.
            this.conn.Cache.Invalidate_MGDDevices();

            try
            {
                // The %ID% and %% markers are left for CreateIdentityCommand to handle, and
                // Execute's result becomes the new ID. unitID is joined straight into the SQL text
                // through its string form.
                return new MGDDeviceID( this.conn.CreateIdentityCommand( "INSERT INTO MGDDevices (%ID%, UnitID) VALUES (%%, " + unitID + ")" ).Execute( trans ) );
            }
            catch( Exception e )
            {
                Logger.LogError( e );
                throw;
            }
        }

        /// <summary>
        /// Reads the reader to its end and turns each row into one MGDDeviceDef, keeping the rows
        /// in reader order. An empty result set gives an empty list, not null. Columns are looked
        /// up by name, so their order in the SELECT does not matter, but every named column must be
        /// in the result or the indexer throws.
        /// </summary>
        private List<MGDDeviceDef> Read( IDataReader r )
        {
            try
            {
            	// The list is built in full before it is returned, which lets callers close the
            	// reader as soon as this method returns.
            	List<MGDDeviceDef> list = new List<MGDDeviceDef>(  );

            	while( r.Read(  ) )
            	{
            		MGDDeviceDef d = new MGDDeviceDef(  );
            		// Convert.ToInt64 throws on DBNull, so a NULL in any numeric or ID column
            		// stops the whole read. Convert.ToString instead turns DBNull into an empty
            		// string.
            		d.m_nID = new MGDDeviceID( Convert.ToInt64( r[ "ID" ] ) );
            		d.m_UnitID = new UnitID( Convert.ToInt64( r[ "UnitID" ] ) );
		    		d.m_szFirmwareRevision = Convert.ToString( r[ "FirmwareRevision" ] );
		    		d.m_szSerialNumber = Convert.ToString( r[ "SerialNumber" ] );
		    		// Convert.ToByte throws OverflowException outside 0 to 255. A stored MeterType
		    		// of 300 fails the read instead of being cut short, and the same holds for
		    		// every byte-typed column below.
		    		d.m_nMeterType = Convert.ToByte( r[ "MeterType" ] );
		    		d.m_szSiteID = Convert.ToString( r[ "SiteID" ] );
		    		d.m_nConnectType = Convert.ToByte( r[ "ConnectType" ] );
		    		d.m_nSerialPort = Convert.ToInt32( r[ "SerialPort" ] );
		    		d.m_nSerialBaud = Convert.ToInt32( r[ "SerialBaud" ] );
		    		d.m_nModemPort = Convert.ToInt32( r[ "ModemPort" ] );
		    		d.m_nModemBaud = Convert.ToInt32( r[ "ModemBaud" ] );
		    		d.m_szPhoneNumber = Convert.ToString( r[ "PhoneNumber" ] );
		    		d.m_nExternalDevice = Convert.ToByte( r[ "ExternalDevice" ] );
		    		d.m_szExternalAddress = Convert.ToString( r[ "ExternalAddress" ] );
		    		// Convert.ToBoolean on a numeric column gives true for any value other than
		    		// zero, so a stored 1 or 2 both read as true.
		    		d.m_bFixedBaud = Convert.ToBoolean( r[ "FixedBaud" ] );
		    		d.m_bSoftBreak = Convert.ToBoolean( r[ "SoftBreak" ] );
		    		d.m_nFlowRateUnits = new DataUnitID( Convert.ToInt64( r[ "FlowRateUnits" ] ) );
		    		d.m_nVelocityUnits = new DataUnitID( Convert.ToInt64( r[ "VelocityUnits" ] ) );
		    		d.m_nLevelUnits = new DataUnitID( Convert.ToInt64( r[ "LevelUnits" ] ) );
		    		d.m_nTemperatureUnits = new DataUnitID( Convert.ToInt64( r[ "TemperatureUnits" ] ) );
		    		d.m_nVolumeUnits = new DataUnitID( Convert.ToInt64( r[ "VolumeUnits" ] ) );
		    		d.m_nDataFormat = Convert.ToByte( r[ "DataFormat" ] );
		    		d.m_bDataQVD = Convert.ToBoolean( r[ "DataQVD" ] );
		    		d.m_bDataVelocity = Convert.ToBoolean( r[ "DataVelocity" ] );
		    		d.m_bDataCorrelation = Convert.ToBoolean( r[ "DataCorrelation" ] );
		    		d.m_bDataAmplitude = Convert.ToBoolean( r[ "DataAmplitude" ] );
		    		d.m_bDataPercentGood = Convert.ToBoolean( r[ "DataPercentGood" ] );
		    		d.m_bDataHRW = Convert.ToBoolean( r[ "DataHRW" ] );
		    		d.m_bDataShape = Convert.ToBoolean( r[ "DataShape" ] );
		    		d.m_bRecordInternal = Convert.ToBoolean( r[ "RecordInternal" ] );
		    		d.m_bOutputSerial = Convert.ToBoolean( r[ "OutputSerial" ] );
		    		d.m_nReducedInterval = Convert.ToByte( r[ "ReducedInterval" ] );
		    		// Int16 columns such as SampleInterval, NPings and the burst counts overflow
		    		// above 32767, so a stored 40000 throws here.
		    		d.m_nSampleInterval = Convert.ToInt16( r[ "SampleInterval" ] );
		    		d.m_bMode12 = Convert.ToBoolean( r[ "Mode12" ] );
		    		d.m_nLastDownload = Convert.ToByte( r[ "LastDownload" ] );
		    		d.m_nForcedDepth = Convert.ToDouble( r[ "ForcedDepth" ] );
		    		// The column NPings fills m_nPings. Several column names differ from their
		    		// field names: HADFMFreq fills m_nHADFMFrequency, HADFMOffset fills
		    		// m_nHADFMXOffset and MultiPointCount fills m_nMultipoints. Keep these pairs
		    		// in step with Update.
		    		d.m_nPings = Convert.ToInt16( r[ "NPings" ] );
		    		d.m_nMinDepth = Convert.ToDouble( r[ "MinDepth" ] );
		    		d.m_nMaxVelocity = Convert.ToDouble( r[ "MaxVelocity" ] );
		    		d.m_nBatteryType = Convert.ToByte( r[ "BatteryType" ] );
		    		d.m_nSecSensor = Convert.ToByte( r[ "SecSensor" ] );
		    		d.m_nSecSpan = Convert.ToDouble( r[ "SecSpan" ] );
		    		d.m_nSecOffset = Convert.ToDouble( r[ "SecOffset" ] );
		    		d.m_bModeShallow = Convert.ToBoolean( r[ "ModeShallow" ] );
		    		d.m_bReverseInstall = Convert.ToBoolean( r[ "ReverseInstall" ] );
		    		d.m_bFishScreen = Convert.ToBoolean( r[ "FishScreen" ] );
		    		d.m_nFishMaxAmp = Convert.ToByte( r[ "FishMaxAmp" ] );
		    		d.m_nFishMinAmp = Convert.ToByte( r[ "FishMinAmp" ] );
		    		d.m_nQSampleAvg = Convert.ToInt32( r[ "QSampleAvg" ] );
		    		d.m_bQDataGrid = Convert.ToBoolean( r[ "QDataGrid" ] );
		    		d.m_bQDataConfig = Convert.ToBoolean( r[ "QDataConfig" ] );
		    		d.m_nQFCPThickness = Convert.ToDouble( r[ "QFCPThickness" ] );
		    		d.m_nQRecordMode = Convert.ToByte( r[ "QRecordMode" ] );
		    		d.m_nHADFMInstallation = Convert.ToByte( r[ "HADFMInstallation" ] );
		    		d.m_nHADFMFrequency = Convert.ToByte( r[ "HADFMFreq" ] );
		    		d.m_nHADFMXOffset = Convert.ToDouble( r[ "HADFMOffset" ] );
		    		d.m_nHADFMProfiling = Convert.ToByte( r[ "HADFMProfiling" ] );
		    		d.m_nVelocityRangeStart = Convert.ToByte( r[ "VelocityRangeStart" ] );
		    		d.m_nVelocityRangeStop = Convert.ToByte( r[ "VelocityRangeStop" ] );
		    		d.m_nVelocityModelA = Convert.ToDouble( r[ "VelocityModelA" ] );
		    		d.m_nVelocityModelB = Convert.ToDouble( r[ "VelocityModelB" ] );
		    		d.m_nVelocityModelC = Convert.ToDouble( r[ "VelocityModelC" ] );
		    		d.m_bBurstEnable = Convert.ToBoolean( r[ "BurstEnable" ] );
		    		d.m_nBurstSampleAvg = Convert.ToInt16( r[ "BurstSampleAvg" ] );
		    		d.m_nBurstSampleInterval = Convert.ToInt16( r[ "BurstSampleInterval" ] );
		    		d.m_nBurstFlowEnter = Convert.ToDouble( r[ "BurstFlowEnter" ] );
		    		d.m_nBurstFlowExit = Convert.ToDouble( r[ "BurstFlowExit" ] );
		    		d.m_nBurstDepthEnter = Convert.ToDouble( r[ "BurstDepthEnter" ] );
		    		d.m_nBurstDepthExit = Convert.ToDouble( r[ "BurstDepthExit" ] );
		    		d.m_nBurstVelocityEnter = Convert.ToDouble( r[ "BurstVelocityEnter" ] );
		    		d.m_nBurstVelocityExit = Convert.ToDouble( r[ "BurstVelocityExit" ] );
		    		d.m_nChannelType = Convert.ToByte( r[ "ChannelType" ] );
		    		d.m_nBedLevel = Convert.ToDouble( r[ "BedLevel" ] );
		    		d.m_nZeroOffset = Convert.ToDouble( r[ "ZeroOffset" ] );
		    		d.m_nCircDiameter = Convert.ToDouble( r[ "CircDiameter" ] );
		    		d.m_nRectWidth = Convert.ToDouble( r[ "RectWidth" ] );
		    		d.m_nRectHeight = Convert.ToDouble( r[ "RectHeight" ] );
		    		d.m_nTrapW1 = Convert.ToDouble( r[ "TrapW1" ] );
		    		d.m_nTrapW2 = Convert.ToDouble( r[ "TrapW2" ] );
		    		d.m_nTrapH2 = Convert.ToDouble( r[ "TrapH2" ] );
		    		d.m_nTrapW3 = Convert.ToDouble( r[ "TrapW3" ] );
		    		d.m_nTrapH3 = Convert.ToDouble( r[ "TrapH3" ] );
		    		d.m_nEllipseR1 = Convert.ToDouble( r[ "EllipseR1" ] );
		    		d.m_nEllipseE1 = Convert.ToDouble( r[ "EllipseE1" ] );
		    		d.m_nEllipseR2 = Convert.ToDouble( r[ "EllipseR2" ] );
		    		d.m_nEllipseE2 = Convert.ToDouble( r[ "EllipseE2" ] );
		    		d.m_nEllipseR3 = Convert.ToDouble( r[ "EllipseR3" ] );
		    		d.m_nEllipseE3 = Convert.ToDouble( r[ "EllipseE3" ] );
		    		// Twenty X/Y pairs, X1..X20 and Y1..Y20, are always read as fixed columns,
		    		// whatever value MultiPointCount holds.
		    		d.m_pX1 = Convert.ToDouble( r[ "X1" ] );
		    		d.m_pY1 = Convert.ToDouble( r[ "Y1" ] );
		    		d.m_pX2 = Convert.ToDouble( r[ "X2" ] );
		    		d.m_pY2 = Convert.ToDouble( r[ "Y2" ] );
		    		d.m_pX3 = Convert.ToDouble( r[ "X3" ] );
		    		d.m_pY3 = Convert.ToDouble( r[ "Y3" ] );
		    		d.m_pX4 = Convert.ToDouble( r[ "X4" ] );
		    		d.m_pY4 = Convert.ToDouble( r[ "Y4" ] );
		    		d.m_pX5 = Convert.ToDouble( r[ "X5" ] );
		    		d.m_pY5 = Convert.ToDouble( r[ "Y5" ] );
		    		d.m_pX6 = Convert.ToDouble( r[ "X6" ] );
		    		d.m_pY6 = Convert.ToDouble( r[ "Y6" ] );
		    		d.m_pX7 = Convert.ToDouble( r[ "X7" ] );
		    		d.m_pY7 = Convert.ToDouble( r[ "Y7" ] );
		    		d.m_pX8 = Convert.ToDouble( r[ "X8" ] );
		    		d.m_pY8 = Convert.ToDouble( r[ "Y8" ] );
		    		d.m_pX9 = Convert.ToDouble( r[ "X9" ] );
		    		d.m_pY9 = Convert.ToDouble( r[ "Y9" ] );
		    		d.m_pX10 = Convert.ToDouble( r[ "X10" ] );
		    		d.m_pY10 = Convert.ToDouble( r[ "Y10" ] );
		    		d.m_pX11 = Convert.ToDouble( r[ "X11" ] );
		    		d.m_pY11 = Convert.ToDouble( r[ "Y11" ] );
		    		d.m_pX12 = Convert.ToDouble( r[ "X12" ] );
		    		d.m_pY12 = Convert.ToDouble( r[ "Y12" ] );
		    		d.m_pX13 = Convert.ToDouble( r[ "X13" ] );
		    		d.m_pY13 = Convert.ToDouble( r[ "Y13" ] );
		    		d.m_pX14 = Convert.ToDouble( r[ "X14" ] );
		    		d.m_pY14 = Convert.ToDouble( r[ "Y14" ] );
		    		d.m_pX15 = Convert.ToDouble( r[ "X15" ] );
		    		d.m_pY15 = Convert.ToDouble( r[ "Y15" ] );
		    		d.m_pX16 = Convert.ToDouble( r[ "X16" ] );
		    		d.m_pY16 = Convert.ToDouble( r[ "Y16" ] );
		    		d.m_pX17 = Convert.ToDouble( r[ "X17" ] );
		    		d.m_pY17 = Convert.ToDouble( r[ "Y17" ] );
		    		d.m_pX18 = Convert.ToDouble( r[ "X18" ] );
		    		d.m_pY18 = Convert.ToDouble( r[ "Y18" ] );
		    		d.m_pX19 = Convert.ToDouble( r[ "X19" ] );
		    		d.m_pY19 = Convert.ToDouble( r[ "Y19" ] );
		    		d.m_pX20 = Convert.ToDouble( r[ "X20" ] );
		    		d.m_pY20 = Convert.ToDouble( r[ "Y20" ] );
		    		d.m_nMultipoints = Convert.ToInt32( r[ "MultiPointCount" ] );
				    d.m_AdvancedCommands = Convert.ToString( r[ "AdvancedCommands" ] );

            		list.Add( d );
            	}

            	return list;
            }
            catch( Exception e )
            {
                Logger.LogError( e );
                throw;
            }
        }

        /// <summary>
        /// Returns the devices that match the given query properties, ordered by ID.
        /// </summary>
        public List<MGDDeviceDef> Read( IDatabaseTransaction trans, QueryProperties qp )
        {
            try
            {
                // GetWhere fills colMap while it builds the WHERE text, and AddParameters then
                // binds those entries to the command. GetWhere must therefore run before
                // AddParameters, or no parameters would be bound.
                Dictionary<string, string> colMap = new Dictionary<string, string>();
                ISQLCommand cmd = conn.CreateSQLCommand( "SELECT * FROM MGDDevices" + GetWhere( qp, ref colMap ) + " ORDER BY ID" );
                AddParameters( cmd, colMap );

                // The using block disposes the reader after the mapper has read every row. This is
                // sound only because the mapper returns a finished list and not a lazy sequence.
                using( IDataReader r = cmd.ExecuteReader( trans ) )
                {
                    return Read( r );
                }
            }
            catch( Exception e )
            {
                Logger.LogError( e );
                throw;
            }
        }

        /// <summary>
        /// Returns the devices whose owning unit belongs to the given site, found by joining
        /// through Units.
        /// </summary>
        public List<MGDDeviceDef> GetAllMGDDevices( IDatabaseTransaction trans, SiteID siteID )
        {
            try
            {
                // Filters on Units.SiteID and not on the string SiteID column of MGDDevices, so a
                // device's own SiteID text has no effect here. The results are ordered by unit ID,
                // not device ID. Only MGDDevices.* is selected, so the result has exactly the
                // column names the mapper expects. siteID is joined into the SQL text through its
                // string form.
                using( IDataReader r = conn.CreateSQLCommand( "SELECT MGDDevices.* FROM MGDDevices, Units WHERE MGDDevices.UnitID = Units.ID AND Units.SiteID = " + siteID + " ORDER BY Units.ID" ).ExecuteReader( trans ) )
                {
                    return Read( r );
                }
            }
            catch( Exception e )
            {
                Logger.LogError( e );
                throw;
            }
        }

        /// <summary>
        /// Overwrites every setting column of the row whose ID is d.m_nID with the values in d. The
        /// ID itself is never changed. ExecuteNonQuery's result is discarded, so an ID that matches
        /// no row gives no error in this code.
        /// </summary>
        public void Update( IDatabaseTransaction trans, MGDDeviceDef d )
        {
            // As in Create, the cache is invalidated before the try, so this happens even if the
            // update fails.
            this.conn.Cache.Invalidate_MGDDevices();

            try
            {
                // Only the six string fields go in as bound parameters. FormatParameter gives the
                // driver-specific placeholder, and the same name is passed to AddString below.
                // Numbers and IDs are joined into the text directly.
                string firmwareRevisionParam = conn.FormatParameter( "firmwareRevisionParam" );
                string serialNumberParam = conn.FormatParameter( "serialNumberParam" );
                string siteIDParam = conn.FormatParameter( "siteIDParam" );
                string phoneNumberParam = conn.FormatParameter( "phoneNumberParam" );
                string externalAddressParam = conn.FormatParameter( "externalAddressParam" );
                string advancedCommandsParam = conn.FormatParameter( "advancedCommandsParam" );

                // First SET list: unit, communication, unit-of-measure, data-selection, sampling,
                // fish-screen, HADFM, velocity-model and burst settings. Booleans go through
                // conn.FormatBoolean and doubles through conn.FormatDouble, so the connection
                // decides their literal form. Bytes, ints and ID types use their default string
                // form.
                string query =
                "UnitID = " + d.m_UnitID +
                ", FirmwareRevision = " + firmwareRevisionParam + 
                ", SerialNumber = " + serialNumberParam + 
                ", MeterType = " + d.m_nMeterType +
                ", SiteID = " + siteIDParam +
                ", ConnectType = " + d.m_nConnectType +
                ", SerialPort = " + d.m_nSerialPort +
                ", SerialBaud = " + d.m_nSerialBaud +
                ", ModemPort = " + d.m_nModemPort +
                ", ModemBaud = " + d.m_nModemBaud +
                ", PhoneNumber = " + phoneNumberParam +
                ", ExternalDevice = " + d.m_nExternalDevice +
                ", ExternalAddress = " + externalAddressParam + 
                ", FixedBaud = " + conn.FormatBoolean( d.m_bFixedBaud ) +
                ", SoftBreak = " + conn.FormatBoolean( d.m_bSoftBreak ) +
                ", FlowRateUnits = " + d.m_nFlowRateUnits +
                ", VelocityUnits = " + d.m_nVelocityUnits +
                ", LevelUnits = " + d.m_nLevelUnits +
                ", TemperatureUnits = " + d.m_nTemperatureUnits +
                ", VolumeUnits = " + d.m_nVolumeUnits +
                ", DataFormat = " + d.m_nDataFormat +
                ", DataQVD = " + conn.FormatBoolean( d.m_bDataQVD ) +
                ", DataVelocity = " + conn.FormatBoolean( d.m_bDataVelocity ) +
                ", DataCorrelation = " + conn.FormatBoolean( d.m_bDataCorrelation ) +
                ", DataAmplitude = " + conn.FormatBoolean( d.m_bDataAmplitude ) +
                ", DataPercentGood = " + conn.FormatBoolean( d.m_bDataPercentGood ) +
                ", DataHRW = " + conn.FormatBoolean( d.m_bDataHRW ) +
                ", DataShape = " + conn.FormatBoolean( d.m_bDataShape ) +
                ", RecordInternal = " + conn.FormatBoolean( d.m_bRecordInternal ) +
                ", OutputSerial = " + conn.FormatBoolean( d.m_bOutputSerial ) +
                ", ReducedInterval = " + d.m_nReducedInterval +
                ", SampleInterval = " + d.m_nSampleInterval +
                ", Mode12 = " + conn.FormatBoolean( d.m_bMode12 ) +
                ", LastDownload = " + d.m_nLastDownload +
                ", ForcedDepth = " + conn.FormatDouble( d.m_nForcedDepth ) +
                ", NPings = " + d.m_nPings +
                ", MinDepth = " + conn.FormatDouble( d.m_nMinDepth ) +
                ", MaxVelocity = " + conn.FormatDouble( d.m_nMaxVelocity ) +
                ", BatteryType = " + d.m_nBatteryType +
                ", SecSensor = " + d.m_nSecSensor +
                ", SecSpan = " + conn.FormatDouble( d.m_nSecSpan ) +
                ", SecOffset = " + conn.FormatDouble( d.m_nSecOffset ) +
                ", ModeShallow = " + conn.FormatBoolean( d.m_bModeShallow ) +
                ", ReverseInstall = " + conn.FormatBoolean( d.m_bReverseInstall ) +
                ", FishScreen = " + conn.FormatBoolean( d.m_bFishScreen ) +
                ", FishMaxAmp = " + d.m_nFishMaxAmp +
                ", FishMinAmp = " + d.m_nFishMinAmp +
                ", QSampleAvg = " + d.m_nQSampleAvg +
                ", QDataGrid = " + conn.FormatBoolean( d.m_bQDataGrid ) +
                ", QDataConfig = " + conn.FormatBoolean( d.m_bQDataConfig ) +
                ", QFCPThickness = " + conn.FormatDouble( d.m_nQFCPThickness ) +
                ", QRecordMode = " + d.m_nQRecordMode +
                ", HADFMInstallation = " + d.m_nHADFMInstallation +
                ", HADFMFreq = " + d.m_nHADFMFrequency +
                ", HADFMOffset = " + conn.FormatDouble( d.m_nHADFMXOffset ) +
                ", HADFMProfiling = " + d.m_nHADFMProfiling +
                ", VelocityRangeStart = " + d.m_nVelocityRangeStart +
                ", VelocityRangeStop = " + d.m_nVelocityRangeStop +
                ", VelocityModelA = " + conn.FormatDouble( d.m_nVelocityModelA ) +
                ", VelocityModelB = " + conn.FormatDouble( d.m_nVelocityModelB ) +
                ", VelocityModelC = " + conn.FormatDouble( d.m_nVelocityModelC ) +
                ", BurstEnable = " + conn.FormatBoolean( d.m_bBurstEnable ) +
                ", BurstSampleAvg = " + d.m_nBurstSampleAvg +
                ", BurstSampleInterval = " + d.m_nBurstSampleInterval +
                ", BurstFlowEnter = " + conn.FormatDouble( d.m_nBurstFlowEnter ) +
                ", BurstFlowExit = " + conn.FormatDouble( d.m_nBurstFlowExit ) +
                ", BurstDepthEnter = " + conn.FormatDouble( d.m_nBurstDepthEnter ) +
                ", BurstDepthExit = " + conn.FormatDouble( d.m_nBurstDepthExit ) +
                ", BurstVelocityEnter = " + conn.FormatDouble( d.m_nBurstVelocityEnter ) +
                ", BurstVelocityExit = " + conn.FormatDouble( d.m_nBurstVelocityExit );

                // Second SET list: channel type and geometry, the 20 X/Y points, MultiPointCount
                // and AdvancedCommands. No leading comma, because this text is either sent as its
                // own statement or joined to the first list with ", ".
                string query2 =
                "ChannelType = " + d.m_nChannelType +
                ", BedLevel = " + conn.FormatDouble( d.m_nBedLevel ) +
                ", ZeroOffset = " + conn.FormatDouble( d.m_nZeroOffset ) +
                ", CircDiameter = " + conn.FormatDouble( d.m_nCircDiameter ) +
                ", RectWidth = " + conn.FormatDouble( d.m_nRectWidth ) +
                ", RectHeight = " + conn.FormatDouble( d.m_nRectHeight ) +
                ", TrapW1 = " + conn.FormatDouble( d.m_nTrapW1 ) +
                ", TrapW2 = " + conn.FormatDouble( d.m_nTrapW2 ) +
                ", TrapH2 = " + conn.FormatDouble( d.m_nTrapH2 ) +
                ", TrapW3 = " + conn.FormatDouble( d.m_nTrapW3 ) +
                ", TrapH3 = " + conn.FormatDouble( d.m_nTrapH3 ) +
                ", EllipseR1 = " + conn.FormatDouble( d.m_nEllipseR1 ) +
                ", EllipseE1 = " + conn.FormatDouble( d.m_nEllipseE1 ) +
                ", EllipseR2 = " + conn.FormatDouble( d.m_nEllipseR2 ) +
                ", EllipseE2 = " + conn.FormatDouble( d.m_nEllipseE2 ) +
                ", EllipseR3 = " + conn.FormatDouble( d.m_nEllipseR3 ) +
                ", EllipseE3 = " + conn.FormatDouble( d.m_nEllipseE3 ) +
                ", X1 = " + conn.FormatDouble( d.m_pX1 ) +
                ", Y1 = " + conn.FormatDouble( d.m_pY1 ) +
                ", X2 = " + conn.FormatDouble( d.m_pX2 ) +
                ", Y2 = " + conn.FormatDouble( d.m_pY2 ) +
                ", X3 = " + conn.FormatDouble( d.m_pX3 ) +
                ", Y3 = " + conn.FormatDouble( d.m_pY3 ) +
                ", X4 = " + conn.FormatDouble( d.m_pX4 ) +
                ", Y4 = " + conn.FormatDouble( d.m_pY4 ) +
                ", X5 = " + conn.FormatDouble( d.m_pX5 ) +
                ", Y5 = " + conn.FormatDouble( d.m_pY5 ) +
                ", X6 = " + conn.FormatDouble( d.m_pX6 ) +
                ", Y6 = " + conn.FormatDouble( d.m_pY6 ) +
                ", X7 = " + conn.FormatDouble( d.m_pX7 ) +
                ", Y7 = " + conn.FormatDouble( d.m_pY7 ) +
                ", X8 = " + conn.FormatDouble( d.m_pX8 ) +
                ", Y8 = " + conn.FormatDouble( d.m_pY8 ) +
                ", X9 = " + conn.FormatDouble( d.m_pX9 ) +
                ", Y9 = " + conn.FormatDouble( d.m_pY9 ) +
                ", X10 = " + conn.FormatDouble( d.m_pX10 ) +
                ", Y10 = " + conn.FormatDouble( d.m_pY10 ) +
                ", X11 = " + conn.FormatDouble( d.m_pX11 ) +
                ", Y11 = " + conn.FormatDouble( d.m_pY11 ) +
                ", X12 = " + conn.FormatDouble( d.m_pX12 ) +
                ", Y12 = " + conn.FormatDouble( d.m_pY12 ) +
                ", X13 = " + conn.FormatDouble( d.m_pX13 ) +
                ", Y13 = " + conn.FormatDouble( d.m_pY13 ) +
                ", X14 = " + conn.FormatDouble( d.m_pX14 ) +
                ", Y14 = " + conn.FormatDouble( d.m_pY14 ) +
                ", X15 = " + conn.FormatDouble( d.m_pX15 ) +
                ", Y15 = " + conn.FormatDouble( d.m_pY15 ) +
                ", X16 = " + conn.FormatDouble( d.m_pX16 ) +
                ", Y16 = " + conn.FormatDouble( d.m_pY16 ) +
                ", X17 = " + conn.FormatDouble( d.m_pX17 ) +
                ", Y17 = " + conn.FormatDouble( d.m_pY17 ) +
                ", X18 = " + conn.FormatDouble( d.m_pX18 ) +
                ", Y18 = " + conn.FormatDouble( d.m_pY18 ) +
                ", X19 = " + conn.FormatDouble( d.m_pX19 ) +
                ", Y19 = " + conn.FormatDouble( d.m_pY19 ) +
                ", X20 = " + conn.FormatDouble( d.m_pX20 ) +
                ", Y20 = " + conn.FormatDouble( d.m_pY20 ) +
                ", MultiPointCount = " + d.m_nMultipoints +
                ", AdvancedCommands = " + advancedCommandsParam;
                // Each of the two commands binds only the parameters that appear in its own text.
                // The first binds the five string fields of the first list, and the second binds
                // only AdvancedCommands. Moving a string column from one list to the other means
                // moving its AddString call as well.
                if (this.conn.HasFieldLimit)
                { 
                    //split the update into two stages.  This is to get around the problem of old ODBC 
                    //drivers not being to update "wide" tables and getting around the Oracle 1000 character
                    //limit
                    this.conn.CreateSQLCommand( "UPDATE MGDDevices SET " + query + " WHERE ID = " + d.m_nID ).AddString( firmwareRevisionParam, d.m_szFirmwareRevision )
                                                                                                .AddString( serialNumberParam, d.m_szSerialNumber )
                                                                                                .AddString( siteIDParam, d.m_szSiteID )
                                                                                                .AddString( phoneNumberParam, d.m_szPhoneNumber )
                                                                                                .AddString( externalAddressParam, d.m_szExternalAddress )
                                                                                                .ExecuteNonQuery(trans);
                    // Runs in the same transaction as the first statement, so a failure here can
                    // be rolled back together with the first half by the caller's transaction.
                    this.conn.CreateSQLCommand( "UPDATE MGDDevices SET " + query2 + " WHERE ID = " + d.m_nID ).AddString( advancedCommandsParam, d.m_AdvancedCommands ).ExecuteNonQuery( trans );
                }
                else
                {
                    // Without a field limit, both lists go into one UPDATE with all six string
                    // parameters bound on the same command.
                    this.conn.CreateSQLCommand( "UPDATE MGDDevices SET " + query + ", " + query2 + " WHERE ID = " + d.m_nID ).AddString( firmwareRevisionParam, d.m_szFirmwareRevision )
                                                                                                        .AddString( serialNumberParam, d.m_szSerialNumber )
                                                                                                        .AddString( siteIDParam, d.m_szSiteID )
                                                                                                        .AddString( phoneNumberParam, d.m_szPhoneNumber )
                                                                                                        .AddString( externalAddressParam, d.m_szExternalAddress )
                                                                                                        .AddString( advancedCommandsParam, d.m_AdvancedCommands )
                                                                                                        .ExecuteNonQuery(trans);
                }
            }
            catch (Exception e)
            {
                // The error is logged and rethrown. In the split path the first UPDATE may already
                // have run inside trans, so the caller decides whether to roll back.
                Logger.LogError(e);
                throw;
            }
        }
		/// <summary>
		/// Drops the cached device entries first, then leaves the row removal to the base class for
		/// whatever rows qp selects.
		/// </summary>
		public override void Delete( IDatabaseTransaction trans, QueryProperties qp )
		{
            this.conn.Cache.Invalidate_MGDDevices();

            base.Delete( trans, qp );
		}
    }
}
