/*
 * Maps rows of the Modules table to ModuleDef values and back. Create, Update and Delete each
 * invalidate the connection's module cache before touching the table, so cached module data is
 * dropped even if the statement then fails. Reads build a WHERE clause from query properties
 * through the base class, then turn each row into a ModuleDef, pulling three optional binary files
 * by column position and splitting the PhoneNumber column into phone, TCP address and port. Update
 * writes the same fields back, re-encoding phone and address into that one column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Utility;

namespace LorsaNor
{
  public class Module : CRUDBase
  {
    /// <summary>
    /// Query properties this table accepts; ID, NAME and UNITID each become an equality test on the
    /// named column.
    /// </summary>
    protected override QueryAttr[] Attrs
    {
      get
      {
        return new[]
                 {
                     new QueryAttr(QueryProperty.ID, "ID", " = %"),
                     new QueryAttr(QueryProperty.NAME, "ModuleName", " = %"),
                     new QueryAttr(QueryProperty.UNITID, "UnitID", " = %")
                 };
      }
    }

    public Module(IDatabaseConnection conn) : base(conn, "Modules")
    {
    }

    public ModuleID Create(IDatabaseTransaction trans, UnitID unitID)
    {
      this.conn.Cache.Invalidate_Modules();
      // The new row's ID comes back from the identity command; the unit ID is placed into the SQL
      // text directly rather than bound as a parameter.
      return new ModuleID(this.conn.CreateIdentityCommand("INSERT INTO Modules (%ID%, UnitID) VALUES (%%, " + unitID + ")").Execute(trans));
    }

    public ModuleDef[] Read(IDataReader r)
    {
      List<ModuleDef> moduleDefList = new List<ModuleDef>();
      // Consumes the reader to its end; an empty result gives an empty array.
      while (r.Read())
      {
        ModuleDef moduleDef = default(ModuleDef);
        moduleDef.m_nModuleID = new ModuleID(Convert.ToInt64(r["ID"]));
        moduleDef.m_UnitID = new UnitID(Convert.ToInt64(r["UnitID"]));
        moduleDef.m_sDomain = Convert.ToInt16(r["ModuleDomain"]);
        moduleDef.m_sSubnet = Convert.ToInt16(r["Subnet"]);
        moduleDef.m_sNode = Convert.ToInt16(r["Node"]);
        // Text columns here are trimmed of surrounding spaces, while ModemName and PhoneNumber
        // below are not.
        moduleDef.m_strNeuronID = Convert.ToString(r["NeuronID"]).Trim();
        moduleDef.m_strModuleName = Convert.ToString(r["ModuleName"]).Trim();
        moduleDef.m_strModelName = Convert.ToString(r["ModelName"]).Trim();
        moduleDef.m_strModelNumber = Convert.ToString(r["ModelNumber"]).Trim();
        moduleDef.m_strSoftwareVersion = Convert.ToString(r["SoftwareVersion"]).Trim();
        moduleDef.m_strHardwareVersion = Convert.ToString(r["HardwareVersion"]).Trim();
        // Columns 11 to 13 are read by position, so they depend on the column order of SELECT *. A
        // first GetBytes call with a null buffer returns the length; the field stays null when the
        // column is NULL or empty.
        if (!r.IsDBNull(11))
        {
          long bytes = r.GetBytes(11, 0L, (byte[]) null, 0, int.MaxValue);
          if (bytes > 0L)
          {
            moduleDef.liFile = new byte[bytes];
            r.GetBytes(11, 0L, moduleDef.liFile, 0, moduleDef.liFile.Length);
          }
        }
        if (!r.IsDBNull(12))
        {
          long bytes = r.GetBytes(12, 0L, (byte[]) null, 0, int.MaxValue);
          if (bytes > 0L)
          {
            moduleDef.irFile = new byte[bytes];
            r.GetBytes(12, 0L, moduleDef.irFile, 0, moduleDef.irFile.Length);
          }
        }
        if (!r.IsDBNull(13))
        {
          long bytes = r.GetBytes(13, 0L, (byte[]) null, 0, int.MaxValue);
          if (bytes > 0L)
          {
            moduleDef.fwsFile = new byte[bytes];
            r.GetBytes(13, 0L, moduleDef.fwsFile, 0, moduleDef.fwsFile.Length);
          }
        }
        moduleDef.m_bIsPresent = Convert.ToBoolean(r["IsPresent"]);
        moduleDef.m_strModemName = Convert.ToString(r["ModemName"]);
        moduleDef.m_nCommPort = Convert.ToInt32(r["CommPort"]);
        moduleDef.m_eCommPortType = (ENUM_COMM_PORT_TYPE_EX) Convert.ToInt16(r["CommPortType"]);
        moduleDef.m_nBaudRate = Convert.ToInt32(r["BaudRate"]);
        // These defaults remain when the stored field carries no address part.
        moduleDef.m_strTCPAddress = "";
        moduleDef.m_strPhoneNumber = "";
        moduleDef.m_TCPPort = 0;
        string strIPAddress;
        // PhoneNumber can hold both a phone number and an IP address; the decoder also reports
        // whether the field used the old layout, which Update checks when writing it back.
        PhoneNumberFieldParser.Decode(Convert.ToString(r["PhoneNumber"]), out moduleDef.m_strPhoneNumber, out strIPAddress, out moduleDef.m_oldStylePhoneNumberField);
        if (!string.IsNullOrEmpty(strIPAddress))
          IPAddressParser.Decode(strIPAddress, out moduleDef.m_strTCPAddress, out moduleDef.m_TCPPort);
        moduleDefList.Add(moduleDef);
      }
      return moduleDefList.ToArray();
    }

    public ModuleDef[] Read(IDatabaseTransaction trans, QueryProperties qp)
    {
      Dictionary<string, string> parameters = new Dictionary<string, string>();
      // The WHERE text refers to names gathered in parameters, which AddParameters binds to the
      // command before it runs.
      ISQLCommand sqlCommand = this.conn.CreateSQLCommand("SELECT * FROM Modules" + this.GetWhere(qp, ref parameters) + " ORDER BY ID");
      this.AddParameters(sqlCommand, parameters);
      using (IDataReader reader = sqlCommand.ExecuteReader(trans))
        return this.Read(reader);
    }

    public void Update(IDatabaseTransaction trans, ModuleDef m)
    {
      this.conn.Cache.Invalidate_Modules();
      string cmdText = "";
      try
      {
        // An empty array counts as no file: its column is set to NULL and no blob parameter is
        // created for it.
        bool hasLIFile = m.liFile != null && m.liFile.Length != 0;
        bool hasIRFile = m.irFile != null && m.irFile.Length != 0;
        bool hasFWSFile = m.fwsFile != null && m.fwsFile.Length != 0;
        string neuronIDParam = this.conn.FormatParameter("neuronIDParam");
        string moduleNameParam = this.conn.FormatParameter("moduleNameParam");
        string modelNameParam = this.conn.FormatParameter("modelNameParam");
        string modelNumberParam = this.conn.FormatParameter("modelNumberParam");
        string softwareVersionParam = this.conn.FormatParameter("softwareVersionParam");
        string hardwareVersionParam = this.conn.FormatParameter("hardwareVersionParam");
        string liFileParam = string.Empty;
        string irFileParam = string.Empty;
        string fwsFileParam = string.Empty;
        if (hasLIFile)
          liFileParam = this.conn.FormatParameter("blobparam1");
        if (hasIRFile)
          irFileParam = this.conn.FormatParameter("blobparam2");
        if (hasFWSFile)
          fwsFileParam = this.conn.FormatParameter("blobparam3");
        string phoneNumberParam = this.conn.FormatParameter("phoneNumberParam");
        string modemNameParam = this.conn.FormatParameter("modemNameParam");
        // Numeric and boolean values go straight into the SQL text; strings and blobs are bound as
        // parameters.
        cmdText = "UPDATE Modules SET UnitID = " + m.m_UnitID + ", ModuleDomain = " + m.m_sDomain + ", Subnet = " + m.m_sSubnet + ", Node = " + m.m_sNode + ", NeuronID = " + neuronIDParam + ", ModuleName = " + moduleNameParam + ", ModelName = " + modelNameParam + ", ModelNumber = " + modelNumberParam + ", SoftwareVersion = " + softwareVersionParam + ", HardwareVersion = " + hardwareVersionParam + ", LIFile = " + (hasLIFile ? liFileParam : "NULL") + ", IRFile = " + (hasIRFile ? irFileParam : "NULL") + ", FWSFile = " + (hasFWSFile ? fwsFileParam : "NULL") + ", IsPresent = " + this.conn.FormatBoolean(m.m_bIsPresent) + ", PhoneNumber = " + phoneNumberParam + ", CommPort = " + m.m_nCommPort + ", CommPortType = " + Convert.ToInt16(m.m_eCommPortType) + ", BaudRate = " + m.m_nBaudRate + ", ModemName = " + modemNameParam + " WHERE ID = " + m.m_nModuleID;
        ISQLCommand sqlCommand = this.conn.CreateSQLCommand(cmdText);
        // Null strings become empty strings before binding, so the command never receives a null
        // string value.
        if (m.m_strNeuronID == null)
          m.m_strNeuronID = "";
        if (m.m_strModuleName == null)
          m.m_strModuleName = "";
        if (m.m_strModelName == null)
          m.m_strModelName = "";
        if (m.m_strModelNumber == null)
          m.m_strModelNumber = "";
        if (m.m_strSoftwareVersion == null)
          m.m_strSoftwareVersion = "";
        if (m.m_strHardwareVersion == null)
          m.m_strHardwareVersion = "";
        if (m.m_strModemName == null)
          m.m_strModemName = "";
        if (m.m_strPhoneNumber == null)
          m.m_strPhoneNumber = "";
        sqlCommand.AddString(neuronIDParam, m.m_strNeuronID);
        sqlCommand.AddString(moduleNameParam, m.m_strModuleName);
        sqlCommand.AddString(modelNameParam, m.m_strModelName);
        sqlCommand.AddString(modelNumberParam, m.m_strModelNumber);
        sqlCommand.AddString(softwareVersionParam, m.m_strSoftwareVersion);
        sqlCommand.AddString(hardwareVersionParam, m.m_strHardwareVersion);
        if (hasLIFile)
          sqlCommand.AddBlob(liFileParam, m.liFile);
        if (hasIRFile)
          sqlCommand.AddBlob(irFileParam, m.irFile);
        if (hasFWSFile)
          sqlCommand.AddBlob(fwsFileParam, m.fwsFile);
        // An old-layout field with no TCP address is written back as it is; otherwise the phone
        // number and the encoded address and port are combined into the new layout.
        if (m.m_oldStylePhoneNumberField && string.IsNullOrEmpty(m.m_strTCPAddress))
          sqlCommand.AddString(phoneNumberParam, m.m_strPhoneNumber);
        else
          sqlCommand.AddString(phoneNumberParam, PhoneNumberFieldParser.Encode(m.m_strPhoneNumber, IPAddressParser.Encode(m.m_strTCPAddress, m.m_TCPPort)));
        sqlCommand.AddString(modemNameParam, m.m_strModemName);
        sqlCommand.ExecuteNonQuery(trans);
      }
      catch (Exception ex)
      {
        // The error is logged and rethrown with its original stack, so callers still see the
        // failure.
        Logger.LogError(ex);
        throw;
      }
    }

    public override void Delete(IDatabaseTransaction trans, QueryProperties qp)
    {
      // Invalidated before the base delete so the module cache is dropped for whatever rows qp
      // matches.
      this.conn.Cache.Invalidate_Modules();
      base.Delete(trans, qp);
    }
  }
}
