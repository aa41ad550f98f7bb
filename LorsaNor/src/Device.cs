/*
 * Maps the Devices table to DeviceDef records. Create inserts a row with only a unit and
 * placeholder serial and model strings, and returns the generated ID. Read fills a DeviceDef from
 * each row. The PhoneNumber column holds a phone number together with an encoded TCP address and
 * port: Read splits it apart and Update joins it back. Every create, update and delete first
 * invalidates the cached devices. GetAllDevices finds a site's devices through the Units table.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace LorsaNor
{
	// Device
	public class Device : CRUDBase
	{
		public Device(IDatabaseConnection conn) : base(conn, "Devices")
		{
		}
		
		/// <summary>
		/// The ID comes from Execute on the identity command. The placeholders %ID% and %% are left
		/// in the text for that command to handle.
		/// </summary>
		public DeviceID Create(IDatabaseTransaction trans, UnitID unitID)
		{
			conn.Cache.Invalidate_Devices();

			return new DeviceID(conn.CreateIdentityCommand("INSERT INTO Devices (%ID%, UnitID, SerialNumber, ModelNumber) VALUES (%%, " + unitID + ", 'NOSERIAL', 'NOMODEL')").Execute(trans));
		}

		/// <summary>
		/// Devices can be filtered only by ID, unit, serial number or model number, each compared
		/// for equality.
		/// </summary>
		protected override QueryAttr[] Attrs
		{
			get
			{
				return new QueryAttr[] {new QueryAttr(QueryProperty.ID,			"ID",		" = %"),
										new QueryAttr(QueryProperty.UNITID, 	"UnitID",		" = %"),
										new QueryAttr(QueryProperty.SERIAL,		"SerialNumber",	" = %"),
										new QueryAttr(QueryProperty.MODEL,		"ModelNumber",	" = %")
                                        };
			}
		}
		
        /// <summary>
        /// Battery percentage, battery type, power voltage and device time are not read. They keep
        /// their default values in every returned record.
        /// </summary>
        private DeviceDef[] Read(IDataReader r)
		{
            List<DeviceDef> result = new List<DeviceDef>();
            while (r.Read())
            {
                DeviceDef d = new DeviceDef();

				d.m_strSerialNumber		= Convert.ToString(r["SerialNumber"]);
				d.m_strModelNumber		= Convert.ToString(r["ModelNumber"]);
				d.m_nTotalMemory		= Convert.ToInt32(r["TotalMemory"]);
				d.m_nAvailableMemory	= Convert.ToInt32(r["AvailableMemory"]);
				d.m_sMajorSoftwareRev	= Convert.ToInt16(r["MajorSoftwareRevision"]);
				d.m_sMinorSoftwareRev	= Convert.ToInt16(r["MinorSoftwareRevision"]);
				d.m_sMicroSoftwareRev	= Convert.ToInt16(r["MicroSoftwareRevision"]);
				d.m_sNumberOfPartitions = Convert.ToInt16(r["NumberOfPartitions"]);
				d.m_sMaxNumPartitions	= Convert.ToInt16(r["MaxNumPartitions"]);
				d.m_eDeviceStatus		= (ENUM_DEVSTAT_EX)Convert.ToInt16(r["DeviceStatus"]);
				d.m_eProbeType			= (ENUM_PROBE_TYPE_EX)Convert.ToInt16(r["ProbeType"]);
				d.m_nDevicePassword		= Convert.ToInt32(r["DevicePassword"]);
				d.m_nDeviceID			= new DeviceID(Convert.ToInt64(r["ID"]));
				d.m_strModemName		= Convert.ToString(r["ModemName"]);
				d.m_nCommPort			= Convert.ToInt32(r["Commport"]);
				d.m_eCommPortType		= (ENUM_COMM_PORT_TYPE_EX)Convert.ToInt16(r["CommPortType"]);
				d.m_nBaudRate			= Convert.ToInt32(r["BaudRate"]);
				d.m_UnitID				= new UnitID(Convert.ToInt64(r["UnitID"]));
				// TCP fields start empty and zero, so a PhoneNumber with no address part leaves
				// them that way.
				d.m_strTCPAddress		= "";
				d.m_strPhoneNumber		= "";
				d.m_TCPPort				= 0;

                // Field PhoneNumber is being used to store a general modem string.
                string tempPhoneNumberRecord;
                // Decode splits the raw column into the phone number, the remaining record and a
                // flag for the old general-string format.
                PhoneNumberFieldParser.Decode(Convert.ToString(r["PhoneNumber"]), out d.m_strPhoneNumber, out tempPhoneNumberRecord, out d.m_oldStylePhoneNumberField);

				// The TCP address and port are decoded only when a remainder exists.
				if ( !string.IsNullOrEmpty(tempPhoneNumberRecord) )
					IPAddressParser.Decode(tempPhoneNumberRecord, out d.m_strTCPAddress, out d.m_TCPPort);

                result.Add(d);
            }
            return result.ToArray();
		}

		
		public DeviceDef[] Read(IDatabaseTransaction trans, QueryProperties qp)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			ISQLCommand cmd = conn.CreateSQLCommand("SELECT * FROM Devices" + GetWhere(qp, ref values) + " ORDER BY ID");
			AddParameters(cmd, values);
			using (IDataReader r = cmd.ExecuteReader(trans))
			{
				return Read(r);
			}
		}
		
		/// <summary>
		/// Joins Units so that devices are selected by the site their unit belongs to, ordered by
		/// device ID.
		/// </summary>
		public DeviceDef[] GetAllDevices(IDatabaseTransaction trans, SiteID siteID)
		{
			using (IDataReader r = conn.CreateSQLCommand("SELECT Devices.* FROM Devices, Units WHERE Devices.UnitID = Units.ID AND Units.SiteID = " + siteID + " ORDER BY ID").ExecuteReader(trans))
			{
				return Read(r);
			}
		}
			
		/// <summary>
		/// Every column is rewritten from d, with the row chosen by m_nDeviceID. Fields that Read
		/// does not load are not written either.
		/// </summary>
		public void Update(IDatabaseTransaction trans, DeviceDef d)
		{
            conn.Cache.Invalidate_Devices();

            string serialNumberParam    = conn.FormatParameter("serialNumberParam");
            string modelNumberParam     = conn.FormatParameter("modelNumberParam");
            string modemNameParam       = conn.FormatParameter("modemNameParam");
            string phoneNumberParam     = conn.FormatParameter("phoneNumberParam");
            string comPortParam         = conn.FormatParameter("comPortParam");

			ISQLCommand cmd = conn.CreateSQLCommand("UPDATE Devices SET " +
					"UnitID = " + d.m_UnitID +
					", SerialNumber = " + serialNumberParam +
					", ModelNumber = " + modelNumberParam +
					", TotalMemory = " + d.m_nTotalMemory +
					", AvailableMemory = " + d.m_nAvailableMemory +
					", MajorSoftwareRevision = " + d.m_sMajorSoftwareRev +
					", MinorSoftwareRevision = " + d.m_sMinorSoftwareRev +
					", MicroSoftwareRevision = " + d.m_sMicroSoftwareRev +
					", NumberOfPartitions = " + d.m_sNumberOfPartitions +
					", MaxNumPartitions = " + d.m_sMaxNumPartitions +
					", DeviceStatus = " + Convert.ToInt16(d.m_eDeviceStatus) +
					", ProbeType = " + Convert.ToInt16(d.m_eProbeType) +
                    ", DevicePassword = " + d.m_nDevicePassword +
					", ModemName = " + modemNameParam +
					", PhoneNumber = " + phoneNumberParam +
					", Commport= " + comPortParam +
					", CommPortType = " + Convert.ToInt16(d.m_eCommPortType) +
					", BaudRate = " + d.m_nBaudRate +
					" WHERE ID = " + d.m_nDeviceID);

			// Skip performing special parameter serialization for NULLs,
			// because it won't work in Oracle 10g.
			if ( d.m_strSerialNumber == null )
				d.m_strSerialNumber = "";
			// Null strings are replaced with empty strings before binding, as the comment above
			// explains.
			if ( d.m_strModelNumber == null )
				d.m_strModelNumber = "";
			if ( d.m_strModemName == null )
				d.m_strModemName = "";
			if ( d.m_strPhoneNumber == null )
				d.m_strPhoneNumber = "";

			cmd.AddString(serialNumberParam,	d.m_strSerialNumber);
			cmd.AddString(modelNumberParam,		d.m_strModelNumber);
			cmd.AddString(modemNameParam,		d.m_strModemName);

            // An old-format value with no TCP address is written back unchanged. Otherwise the
            // phone number and the encoded address and port are combined. For example, an
            // old-format row that gets a TCP address is saved in the combined format.
            if (d.m_oldStylePhoneNumberField && string.IsNullOrEmpty(d.m_strTCPAddress))
            {
                cmd.AddString(phoneNumberParam, d.m_strPhoneNumber);
            }
            else
            {
                cmd.AddString(phoneNumberParam,  PhoneNumberFieldParser.Encode(d.m_strPhoneNumber,IPAddressParser.Encode(d.m_strTCPAddress,d.m_TCPPort)));
            }
			// The COM port number is bound as a string parameter.
			cmd.AddString(comPortParam,		d.m_nCommPort.ToString());

            cmd.ExecuteNonQuery(trans);
		}
		
		public override void Delete(IDatabaseTransaction trans, QueryProperties qp)
		{
			conn.Cache.Invalidate_Devices();

			base.Delete(trans, qp);
		}
		
		/// <summary>
		/// If several devices share the unit, ExecuteScalar returns the ID from the first row.
		/// </summary>
		public DeviceID GetDeviceIDFromUnitID(IDatabaseTransaction trans, UnitID unitID)
		{		
			return new DeviceID(Convert.ToInt64(conn.CreateSQLCommand("SELECT ID FROM Devices WHERE UnitID = " + unitID).ExecuteScalar(trans)));
		}		
	}
}
