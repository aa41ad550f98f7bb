using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Data.OleDb;

using Utility;

namespace LorsaNor {
/// <summary>
/// Every method returns false instead of throwing; exceptions are logged and swallowed, so callers
/// must check the result.
/// </summary>
public class CPackets : DataAccessBase {

	public CPackets(IDatabaseConnection conn) :
		base(conn) {
	}

	/// <summary>
	/// This method creates a new entry in the tblConfiguration table. 
	/// </summary>
	/// <param name="trans">Transaction within which the command needs to be executed.</param>
	/// <param name="cConfigurationData">Source ID, configuration number, site name, module name and maximum interval of the entry.</param>
	/// <returns>Returns TRUE if operation is successful, else returns FALSE.</returns>
	public bool CreateConfiguration(IDatabaseTransaction trans, CConfigurationDataEx cConfigurationData)
	{
		bool bSuccess = false;
		try
		{
			string siteParameter = conn.FormatParameter("siteparam");
			string moduleParameter = conn.FormatParameter("moduleparam");
			// Numeric fields are formatted straight into the SQL text while the two names go
			// through parameters; only the names can carry arbitrary text.
			ISQLCommand command = conn.CreateSQLCommand(
				"INSERT INTO tblConfiguration (uilSourceID, uiwConfigurationNumber, sSiteName, sModuleName, uiwMaxInterval) " +
				"VALUES ( " + cConfigurationData.m_nSourceID.ToString() + ", " + cConfigurationData.m_sConfigNumber.ToString() + ", " + 
				siteParameter + ", " + moduleParameter + ", " + cConfigurationData.m_sMaxInterval.ToString() + " )");

			command.AddString(siteParameter, cConfigurationData.m_strSiteName);
			command.AddString(moduleParameter, cConfigurationData.m_strModuleName);
			
			// A count of zero or below is a failure, so an insert that affects no rows returns
			// false.
			if (command.ExecuteNonQuery(trans) <= 0)
			{
				Logger.LogError("ERR_DM_QUERY_FAILED");
			}
			else
			{
				bSuccess = true;
			}
		}
		catch(Exception exc)
		{
			Logger.LogError(exc);
		}
		return bSuccess;
	}

	/// <summary>
	/// This method deletes the entries for the given site name from the tblConfiguration table. 
	/// </summary>
	/// <param name="trans">Transaction within which the command needs to be executed.</param>
	/// <param name="strSiteName">Name of the Site to be cleared of configuration info.</param>
	/// <param name="strModuleName">Name of the module in the site to be configured.</param>
	/// <returns>Returns TRUE if operation is successful, else returns FALSE.</returns>
	public bool DeleteConfiguration(IDatabaseTransaction trans, string strSiteName, string strModuleName)
	{
		bool bSuccess = false;
		try
		{
			string stringparam1 = conn.FormatParameter("stringparam1");
			ISQLCommand command = conn.CreateSQLCommand(
				"DELETE FROM tblConfiguration WHERE sSiteName = " + stringparam1);

			command.AddString(stringparam1, strSiteName);

			// Any nonzero row count becomes true, so deleting a site with no rows returns false
			// even though the query ran.
			bSuccess = Convert.ToBoolean(command.ExecuteNonQuery(trans));
		}
		catch(Exception exc)
		{
			Logger.LogError(exc);
		}
		return bSuccess;
	}

	/// <summary>
	/// This method updates the configuration number for a record specified by source ID in the tblConfiguration table. 
	/// </summary>
	/// <param name="trans">Transaction within which the command needs to be executed.</param>
	/// <param name="nSourceID">Unique number associated with 'site_name,module_name' combination.</param>
	/// <param name="sConfigNumber">Unique number associated with every site's configuration.</param>
	/// <returns>Returns TRUE if operation is successful, else returns FALSE.</returns>
	public bool SetConfiguration(IDatabaseTransaction trans, int nSourceID, short sConfigNumber)
	{
		bool bSuccess = false;
		try
		{
			int iTotalRecords = 0;

			iTotalRecords = conn.CreateSQLCommand(
				"UPDATE tblConfiguration SET uiwConfigurationNumber = " + sConfigNumber.ToString() +
				" WHERE uilSourceID = " + nSourceID.ToString()
				).ExecuteNonQuery(trans);

			// A negative count and a zero count log different errors but both return false.
			if (iTotalRecords < 0)
			{
				Logger.LogError("ERR_DM_QUERY_FAILED");
			}
			else if (iTotalRecords == 0)
			{
				Logger.LogError("ERR_DM_SOURCEID_NOT_FOUND");
			}
			else
			{
				bSuccess = true;
			}
		}
		catch(Exception exc)
		{
			Logger.LogError(exc);
		}
		return bSuccess;
	}

	/// <summary>
	/// This function checks the database to see id the given sourceID already exists or not. 
	/// </summary>
	/// <param name="trans">Transaction within which the command needs to be executed.</param>
	/// <param name="nSourceID">Unique number associated with 'site_name,module_name' combination.</param>
	/// <returns>Returns TRUE if record exists, else returns FALSE.</returns>
	public bool IsSourceIDExists(IDatabaseTransaction trans, int nSourceID)
	{
		bool bFound = false;
		int iTotalRecords = 0;
		try
		{
			iTotalRecords = Convert.ToInt32(conn.CreateSQLCommand(
				"SELECT COUNT(*) FROM tblConfiguration WHERE uilSourceID = " +
				nSourceID.ToString()
				).ExecuteScalar(trans));

			// If result is negative, then the query execution has failed
			if (iTotalRecords < 0)
			{
				Logger.LogError("ERR_DM_QUERY_FAILED");
				return false;
			}

			// If result is positive, then there are some matching records
			if (iTotalRecords > 0)
				bFound = true;
		}
		catch(Exception exc)
		{
			Logger.LogError(exc);
			bFound = false;
		}
		return bFound;
	}

	/// <summary>
	/// This method fetches the configuration number for a particular sourceid.
	/// </summary>
	/// <param name="trans">Transaction within which the command needs to be executed.</param>
	/// <param name="nSourceID">Unique number associated with 'site_name,module_name' combination.</param>
	/// <param name="sConfigNumber">Contains the configuration number.</param>
	/// <returns>TRUE on successful execution of the query</returns>

	public bool GetConfigNumber(IDatabaseTransaction trans, int nSourceID, ref short sConfigNumber)
	{
		bool bSuccess = false;
		// Reset before the query so the caller sees 0 whenever the source is not found or the read
		// fails.
		sConfigNumber = 0;
		try
		{
			using (IDataReader dr = conn.CreateSQLCommand(
				"SELECT uiwConfigurationNumber " +
				"FROM tblConfiguration WHERE uilSourceID = " + nSourceID.ToString()
				).ExecuteReader(trans))
			{
				// Only the first matching row is read; further rows for the same source ID are
				// ignored.
				if (dr.Read())
				{
					// Convert.ToInt16 throws on values outside -32768..32767, which lands in the
					// catch and returns false.
					sConfigNumber = Convert.ToInt16(dr["uiwConfigurationNumber"]);
					bSuccess = true;
				}
			}
		}
		catch (Exception exc)
		{
			Logger.LogError(exc);
			bSuccess = false;
		}

		return bSuccess;
	}

	/// <summary>
	/// This method fetches the site name and the module name for a particular sourceid.
	/// </summary>
	/// <param name="trans">Transaction within which the command needs to be executed.</param>
	/// <param name="nSourceID">Unique number associated with 'site_name,module_name' combination.</param>
	/// <param name="sConfigNum">Current configuration group.</param>
	/// <param name="strSiteName">Contains the site name.</param>
	/// <param name="strModuleName">Contains the module name.</param>
	/// <returns>TRUE on successful execution of the query</returns>
	public bool GetSiteDetails(IDatabaseTransaction trans, int nSourceID, short sConfigNum, ref string strSiteName, ref string strModuleName)
	{
		bool bSuccess = false;
		try
		{
			using (IDataReader dr = conn.CreateSQLCommand(
				"SELECT sSiteName, sModuleName " +
				"FROM tblConfiguration WHERE uilSourceID = " + nSourceID.ToString() +
				" AND uiwConfigurationNumber = " + sConfigNum.ToString()
				).ExecuteReader(trans))
			{
				if (dr.Read())
				{
					// GetString throws on a NULL column, which is logged and reported as false;
					// Trim removes padding such as that of fixed-width columns.
					strSiteName = dr.GetString(0).Trim();
					strModuleName = dr.GetString(1).Trim();
					bSuccess = true;
				}
			}
		}
		catch (Exception exc)
		{
			Logger.LogError(exc);
			bSuccess = false;
		}
		return bSuccess;
	}

	/// <summary>
	/// This method finds the source ID for a given site name.
	/// </summary>
	/// <param name="trans">Transaction within which the command needs to be executed.</param>
	/// <param name="strSiteName">Name of the Site to be searched for.</param>
	/// <param name="nSourceID">Returns the source ID if site found in database.</param>
	/// <returns>Returns TRUE if site is found in the database, else returns FALSE.</returns>
	public bool GetSourceID(IDatabaseTransaction trans, string strSiteName, ref int nSourceID)
	{
		bool bSuccess = false;
		try
		{
			// Reset before any database call so a false result always leaves nSourceID at 0.
			nSourceID = 0;
			string stringparam = conn.FormatParameter("stringparam");
			ISQLCommand command = conn.CreateSQLCommand(
				"SELECT uilSourceID FROM tblConfiguration WHERE sSiteName = " + stringparam);
			command.AddString(stringparam, strSiteName);
			using (IDataReader dr = command.ExecuteReader(trans))
			{
				if (dr.Read())
				{
					// GetInt32 requires the column to come back as a 32-bit integer; a provider
					// returning a wider type throws here and the lookup fails.
					nSourceID = dr.GetInt32(0);
					bSuccess = true;
				}
			}
		}
		catch(Exception exc)
		{
			Logger.LogError("GetSourceID failed for site: '" + strSiteName + "'");
			Logger.LogError(exc);
			bSuccess = false;
		}
		return bSuccess;
	}
}

}
