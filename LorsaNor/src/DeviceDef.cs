/*
 * A plain value record for one device row. Device.Read fills it from the Devices table and
 * Device.Update writes it back. The phone number, TCP address and port share one stored column.
 * The copy constructor duplicates every field, including those that Read leaves at their defaults.
 */
using System;

namespace LorsaNor
{
	public struct DeviceDef
	{
		public DeviceID			m_nDeviceID;
		public string				m_strModelNumber;
		public string				m_strSerialNumber;
		public UnitID			m_UnitID;
		public int				m_nTotalMemory;
		public int				m_nAvailableMemory;
		public int				m_nDevicePassword;
		public short			m_sMajorSoftwareRev;
		public short			m_sMinorSoftwareRev;
		public short			m_sMicroSoftwareRev;
		public short			m_sBatteryPercentage;
		public short			m_sNumberOfPartitions;
		public short			m_sMaxNumPartitions;
        public double           m_dPowerVoltage;
		public DateTime	m_oledtDeviceTime;
		public ENUM_PROBE_TYPE_EX		m_eProbeType;
		public ENUM_BATTYPE_EX			m_eBatteryType;		
		public ENUM_DEVSTAT_EX			m_eDeviceStatus;
		public string				m_strModemName;
		public string				m_strPhoneNumber;
        /// <summary>
        /// Set by Read when the stored PhoneNumber value uses the old format. Update then writes
        /// the phone number back as is if no TCP address is set.
        /// </summary>
        public bool                 m_oldStylePhoneNumberField; // This field was used as a general string store.
		public ENUM_COMM_PORT_TYPE_EX		m_eCommPortType;
		public int				m_nCommPort;
		public int				m_nBaudRate;
		// TCP connection information:
		public string			m_strTCPAddress;
		/// <summary>
		/// Filled by decoding the PhoneNumber column. Its type limits it to 0–65535.
		/// </summary>
		public ushort			m_TCPPort;

		/// <summary>
		/// Copies all fields one by one, including the battery, voltage and device-time fields that
		/// the Devices table mapping does not fill.
		/// </summary>
		public DeviceDef(DeviceDef d)
		{
			m_nDeviceID = d.m_nDeviceID;
			m_strModelNumber = d.m_strModelNumber;
			m_strSerialNumber = d.m_strSerialNumber;
			m_UnitID = d.m_UnitID;
			m_nTotalMemory = d.m_nTotalMemory;
			m_nAvailableMemory = d.m_nAvailableMemory;
			m_nDevicePassword = d.m_nDevicePassword;
			m_sMajorSoftwareRev = d.m_sMajorSoftwareRev;
			m_sMinorSoftwareRev = d.m_sMinorSoftwareRev;
			m_sMicroSoftwareRev = d.m_sMicroSoftwareRev;
			m_sBatteryPercentage = d.m_sBatteryPercentage;
			m_sNumberOfPartitions = d.m_sNumberOfPartitions;
			m_sMaxNumPartitions = d.m_sMaxNumPartitions;
            m_dPowerVoltage     = d.m_dPowerVoltage;
			m_oledtDeviceTime = d.m_oledtDeviceTime;
			m_eProbeType = d.m_eProbeType;
			m_eBatteryType = d.m_eBatteryType;
			m_eDeviceStatus = d.m_eDeviceStatus;
			m_strModemName = d.m_strModemName;
			m_strPhoneNumber = d.m_strPhoneNumber;
            m_oldStylePhoneNumberField = d.m_oldStylePhoneNumberField;
			m_eCommPortType = d.m_eCommPortType;
			m_nCommPort = d.m_nCommPort;
			m_nBaudRate = d.m_nBaudRate;
			m_strTCPAddress = d.m_strTCPAddress;
			m_TCPPort = d.m_TCPPort;
		}
	}
}
