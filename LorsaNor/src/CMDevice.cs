/*
 * Reads and writes rows of the CMDevices table for one database connection. Rows are loaded into
 * CMDeviceDef objects, either through the QueryProperties filter or by site. The clone file blob
 * is read and written by separate calls. Create, Update and Delete invalidate the connection's
 * CMDevices cache before they touch the table. Filtered reads and deletes map query properties to
 * columns through Attrs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using Utility;

namespace LorsaNor
{
	public class CMDevice : CRUDBase
	{
		public CMDevice( IDatabaseConnection conn ):base(conn, "CMDevices" )
		{
		}

		/// <summary>
		/// Inserts a placeholder row for the unit, with 'NOSERIAL', 'NOMODEL' and zeros for every
		/// revision and comm setting. CreateIdentityCommand handles the %ID% and %% tokens, and its
		/// result is wrapped as the new device ID. The cache is invalidated before the insert runs,
		/// so it is cleared even if the insert fails.
		/// </summary>
		public CMDeviceID Create(IDatabaseTransaction trans, UnitID unitID)
		{
            conn.Cache.Invalidate_CMDevices();

			CMDeviceID result = new CMDeviceID(conn.CreateIdentityCommand("INSERT INTO CMDevices (%ID%, UnitID, SerialNumber, ModelNumber, MajorSoftwareRevision, MinorSoftwareRevision, MicroSoftwareRevision, MajorBootcodeRevision, MinorBootcodeRevision, MicroBootcodeRevision, CommPort, CommPortType, BaudRate) VALUES (%%, "
				+ unitID + ", 'NOSERIAL', 'NOMODEL', 0,0,0, 0,0,0, 0,0,0)").Execute(trans));

			return result;
		}

		/// <summary>
		/// Only ID, UnitID, serial number and model number have a column mapping here, so these are
		/// the only properties this class can filter on.
		/// </summary>
		protected override QueryAttr[] Attrs
		{
			get
			{
				return new QueryAttr[]
				{
					new QueryAttr(QueryProperty.ID, "ID", " = %"),
					new QueryAttr(QueryProperty.UNITID, "UnitID", " = %"),
					new QueryAttr(QueryProperty.SERIAL, "SerialNumber", " = %"),
					new QueryAttr(QueryProperty.MODEL, "ModelNumber", " = %")
				};
			}
		}

        /// <summary>
        /// Drains the reader and builds one CMDeviceDef per row, expecting every column of
        /// CMDevices to be present. The clone file is left null because only GetCloneFile loads
        /// that blob.
        /// </summary>
        private CMDeviceDef[] Read(IDataReader r)
        {
            List<CMDeviceDef> list = new List<CMDeviceDef>();
            while (r.Read())
            {
                CMDeviceDef c = new CMDeviceDef();

                c._lastInterrogationTime = new DateTime(2011, 01, 01);

                c._id = new CMDeviceID(Convert.ToInt64(r["ID"]));
                // Convert.ToString turns a DBNull text column into an empty string, not null.
                c._moduleName = Convert.ToString(r["ModuleName"]);
                c._serialNumber = Convert.ToString(r["SerialNumber"]);
                c._modelNumber = Convert.ToString(r["ModelNumber"]);
                c._modelName = Convert.ToString(r["ModelName"]);
                // Byte conversions throw OverflowException for stored revisions above 255, and the
                // micro revisions must fit in 0–65535.
                c._majorSoftwareRev = Convert.ToByte(r["MajorSoftwareRevision"]);
                c._minorSoftwareRev = Convert.ToByte(r["MinorSoftwareRevision"]);
                c._microSoftwareRev = Convert.ToUInt16(r["MicroSoftwareRevision"]);
                c._majorBootCodeRev = Convert.ToByte(r["MajorBootCodeRevision"]);
                c._minorBootCodeRev = Convert.ToByte(r["MinorBootCodeRevision"]);
                c._microBootCodeRev = Convert.ToUInt16(r["MicroBootCodeRevision"]);
                c._hardwareRev = Convert.ToString(r["HardwareRev"]);
                c._lastInterrogationTime = Convert.ToDateTime(r["LastInterrogationTime"]);
                c._cloneFile = null;

                c._modemName = Convert.ToString(r["ModemName"]);
                c._commPort = Convert.ToInt32(r["Commport"]);
                // The stored Int16 is cast straight to the enum without checking that the value is
                // defined.
                c._commPortType = (ENUM_COMM_PORT_TYPE_EX)Convert.ToInt16(r["CommPortType"]);
                c._baudRate = Convert.ToInt32(r["BaudRate"]);
                c._unitID = new UnitID(Convert.ToInt64(r["UnitID"]));

                c._tcpAddress = Convert.ToString(r["TCPAddress"]);
                c._phoneNumber = Convert.ToString(r["PhoneNumber"]);
                c._tcpPort = Convert.ToUInt16(r["TCPPort"]);

                list.Add(c);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Applies the filter built from qp and orders results by ID. The rows become an array
        /// before the reader is disposed.
        /// </summary>
        public CMDeviceDef[] Read(IDatabaseTransaction trans, QueryProperties qp)
        {
            Dictionary<string, string> attrs = new Dictionary<string, string>(); // parameter name to data item
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT * FROM CMDevices" + GetWhere(qp, ref attrs) + " ORDER BY ID");
            AddParameters(cmd, attrs);
            using (IDataReader r = cmd.ExecuteReader(trans))
            {
                return Read(r);
            }
        }

		/// <summary>
		/// Uses the same filter as Read but returns only the blob of the first row in ID order. It
		/// returns null when no row matches or that row's CloneFile is NULL.
		/// </summary>
		public byte[] GetCloneFile(IDatabaseTransaction trans, QueryProperties qp)
		{
			Dictionary<string, string> attrs = new Dictionary<string, string>();	// parameter name to data item
			ISQLCommand cmd = conn.CreateSQLCommand("SELECT CloneFile FROM CMDevices" + GetWhere(qp, ref attrs) + " ORDER BY ID");
			AddParameters(cmd, attrs);
			using (IDataReader r = cmd.ExecuteReader(trans))
			{
				if(r.Read() && !r.IsDBNull(0))
				{
					// A GetBytes call with a null buffer returns the field's length, which sizes
					// the array filled by the next call.
					byte[] cloneFile = new byte[r.GetBytes(0, 0, null, 0,Int32.MaxValue)];
					r.GetBytes(0, 0, cloneFile, 0, cloneFile.Length);
					return cloneFile;
				}
				return null;
			}
		}

		/// <summary>
		/// A null cloneFile writes SQL NULL instead of binding a blob parameter.
		/// </summary>
		public void	SetCloneFile(IDatabaseTransaction trans, CMDeviceID id, byte[] cloneFile)
		{
			try
			{
				string blobparam = conn.FormatParameter("blobparam");
				string sql = "UPDATE CMDevices SET CloneFile = " + 
					(cloneFile == null?"NULL":blobparam) + 
					" WHERE ID = " + id;
				ISQLCommand cmd = conn.CreateSQLCommand(sql);
    			if(cloneFile != null)
    			    cmd.AddBlob(blobparam, cloneFile);
				cmd.ExecuteNonQuery(trans);
			}
			catch(Exception e)
			{
        	    // The error is logged and rethrown, so the caller still sees the failure and can
        	    // roll back the transaction.
        	    Logger.LogError(e);
				throw;
			}
		}

		/// <summary>
		/// Joins to Units to keep only devices whose unit belongs to the site, then reuses the row
		/// mapper above.
		/// </summary>
		public CMDeviceDef[] GetAllDevices(IDatabaseTransaction trans, SiteID siteID)
		{
			using (IDataReader r = conn.CreateSQLCommand(
				"SELECT CMDevices.* FROM CMDevices, Units WHERE CMDevices.UnitID = Units.ID AND Units.SiteID = " + siteID + " ORDER BY ID").ExecuteReader(trans))
			{
                return Read(r);
			}
		}
		/// <summary>
		/// Overwrites every column of the row with d's values. Numbers, the date and the IDs are
		/// written into the SQL text, and the string fields are bound as parameters.
		/// </summary>
		public void Update( IDatabaseTransaction trans, CMDeviceDef d)
		{
            conn.Cache.Invalidate_CMDevices();

			string moduleNameParam = conn.FormatParameter("moduleNameParam");
			string serialNumberParam = conn.FormatParameter("serialNumberParam");
			string modelNumberParam = conn.FormatParameter("modelNumberParam");
			string modelNameParam = conn.FormatParameter("modelNameParam");
			string hardwareRevParam = conn.FormatParameter("hardwareRevParam");
			string modemNameParam = conn.FormatParameter("modemNameParam");
			string phoneNumberParam = conn.FormatParameter("phoneNumberParam");
			string tcpAddressParam = conn.FormatParameter("tcpAddressParam");
			ISQLCommand cmd = conn.CreateSQLCommand(
				"UPDATE CMDevices SET " +
				"UnitID = " + d._unitID + 
				", ModuleName = " + moduleNameParam + 
				", SerialNumber = " + serialNumberParam + 
				", ModelNumber = " + modelNumberParam + 
				", ModelName = " + modelNameParam + 
				", MajorSoftwareRevision = " + d._majorSoftwareRev +
				", MinorSoftwareRevision = " + d._minorSoftwareRev +
				", MicroSoftwareRevision = " + d._microSoftwareRev +
				", MajorBootCodeRevision = " + d._majorBootCodeRev +
				", MinorBootCodeRevision = " + d._minorBootCodeRev +
				", MicroBootCodeRevision = " + d._microBootCodeRev +
				", HardwareRev = " + hardwareRevParam +
				", LastInterrogationTime = " + conn.FormatDate(d._lastInterrogationTime) +
				", ModemName = " + modemNameParam +
				", PhoneNumber = " + phoneNumberParam +
				", CommPort = " + d._commPort +
				", CommPortType = " + (Int16)d._commPortType +
				", BaudRate = " + d._baudRate +
				", TCPAddress = " + tcpAddressParam +
				", TCPPort = " + d._tcpPort +
				" WHERE ID = " + d._id);

			// Null strings are replaced with empty strings on d itself, so the caller's object is
			// changed too. The values are bound only after these replacements.
			if (d._moduleName == null) { d._moduleName = ""; }
            if (d._serialNumber == null) { d._serialNumber = ""; }
            if (d._modelNumber == null) { d._modelNumber = ""; }
			if (d._modelName == null) { d._modelName = ""; }
			if (d._hardwareRev == null) { d._hardwareRev = ""; }
			if (d._modemName == null) { d._modemName = ""; }
			if (d._phoneNumber == null) { d._phoneNumber = ""; }
			if (d._tcpAddress == null) { d._tcpAddress = ""; }

            // Logs the string values being written only when query timing logging is enabled.
            if (enableQueryTimingLog)
            {
                Logger.LogDebug(String.Format("CMDevice.Update: d._moduleName={0} d._serialNumber={1} d._modelNumber={2} d._modelName={3} d._hardwareRev={4} d._modemName={5} d._phoneNumber={6} d._tcpAddress={7}",
                    d._moduleName, d._serialNumber, d._modelNumber, d._modelName, d._hardwareRev, d._modemName, d._phoneNumber, d._tcpAddress));
            }
			
            cmd.AddString(moduleNameParam, d._moduleName);
            cmd.AddString(serialNumberParam, d._serialNumber);
            cmd.AddString(modelNumberParam, d._modelNumber);
			cmd.AddString(modelNameParam, d._modelName);
			cmd.AddString(hardwareRevParam, d._hardwareRev);
			cmd.AddString(modemNameParam, d._modemName);
			cmd.AddString(phoneNumberParam, d._phoneNumber);
			cmd.AddString(tcpAddressParam, d._tcpAddress);

			cmd.ExecuteNonQuery(trans);
		}
		
		/// <summary>
		/// Invalidates the cache before the base class performs the filtered delete.
		/// </summary>
		public override void Delete(IDatabaseTransaction trans, QueryProperties qp)
		{
            conn.Cache.Invalidate_CMDevices();
			base.Delete(trans, qp);
		}
		/// <summary>
		/// If several devices share the unit, only the first value the query returns is used.
		/// </summary>
		public CMDeviceID GetCMDeviceIDFromUnitID(IDatabaseTransaction trans, UnitID unitID)
		{
			return new CMDeviceID(Convert.ToInt64(conn.CreateSQLCommand("SELECT ID FROM CMDevices WHERE UnitID = " + unitID).ExecuteScalar(trans)));
		}
 
	}
}
