/*
 * Reads and writes user rows in the tblAuthorization table, one row per user name, through the
 * connection inherited from DataAccessBase. Every method passes the caller's transaction to each
 * command it runs, so several calls can share one unit of work. Text values go in as named
 * parameters built by FormatParameter, while role and language are cast to short and written into
 * the SQL as numbers. Failures are logged and reported as a false result or flag rather than
 * thrown. GetLanguage, GetUserRole and GetPassword each reuse GetUser and copy one field from the
 * loaded record.
 */
using System;
using System.Collections;
using System.Text;
using System.Data;

using Utility;

namespace LorsaNor
{  	
	/// <summary>
	/// Rows are keyed by sUserName; every lookup, update and delete below matches on that column
	/// alone.
	/// </summary>
	public class CUsers : DataAccessBase
	{
		//********************************** Constructor ***********************
		public CUsers(
            IDatabaseConnection conn		// I
			):base(conn)
		{
		}
		
		//********************************** CreateUser() **********************
		public bool CreateUser(
            IDatabaseTransaction trans,
			CUserDataEx cUserData 	// I
			)
		{
			// Stays false unless the insert reports at least one affected row; an exception also
			// leaves it false.
			bool bRet = false;

			try
			{
                // FormatParameter gives each placeholder the syntax the current connection
                // expects, and the same formatted string must be used both in the SQL text and in
                // the matching AddString call.
                string userNameParam = conn.FormatParameter("userNameParam");
                string initialsParam = conn.FormatParameter("initialsParam");
                string nameParam = conn.FormatParameter("nameParam");
                string emailParam = conn.FormatParameter("emailParam");
                string smsParam = conn.FormatParameter("smsParam");
                string passwordParam = conn.FormatParameter("passwordParam");

                // Role and language are enum values cast to short and written straight into the
                // VALUES list, so a role whose value is 2 appears as the literal 2; every text
                // column is bound as a parameter instead.
                ISQLCommand cmd = conn.CreateSQLCommand(
                    "INSERT INTO tblAuthorization (sUserName, sInitials, sName, eRole, sEmail, sSMSText, eLanguage, sPassword) " +
                    "VALUES ( " + 
                            userNameParam + ", " +
                            initialsParam + ", " +
                            nameParam + ", " +
                            ( (short) cUserData.m_eRole ).ToString() + ", " +
                            emailParam + ", " +
                            smsParam + ", " +
                            ( (short) cUserData.m_eLanguage ).ToString() + ", " +
                            passwordParam + " )"
                );
                cmd.AddString(userNameParam, cUserData.m_strUserName);
                cmd.AddString(initialsParam, cUserData.m_strInitials);
                cmd.AddString(nameParam, cUserData.m_strName);
                cmd.AddString(emailParam, cUserData.m_strEmail);
                cmd.AddString(smsParam, cUserData.m_strSMSText);
                cmd.AddString(passwordParam, cUserData.m_strPassword);

                int iResult = cmd.ExecuteNonQuery(trans);

				// ExecuteNonQuery returns the number of affected rows, so zero means nothing was
				// inserted and is logged as a failed query.
				if( iResult <= 0 )
				{
					Logger.LogError( "ERR_DM_QUERY_FAILED" );
				}
				else
				{
					bRet = true;
				}
			}
			catch( Exception ex)
			{
				// Any exception from building or running the command is logged here, and the
				// method returns false instead of throwing.
				Logger.LogError(ex);
			}
			return bRet;
		}

		//********************************* SetUser() **************************
		public bool SetUser(
            IDatabaseTransaction trans,
			CUserDataEx cUserData 		// I
			)
		{
			bool bRet = false;

			try
			{
                string userNameParam = conn.FormatParameter("userNameParam");
                string initialsParam = conn.FormatParameter("initialsParam");
                string nameParam = conn.FormatParameter("nameParam");
                string emailParam = conn.FormatParameter("emailParam");
                string smsParam = conn.FormatParameter("smsParam");
                string passwordParam = conn.FormatParameter("passwordParam");

                // The user name is only the WHERE key and is never changed; every other column,
                // including the password, is overwritten with the values in cUserData.
                ISQLCommand cmd = conn.CreateSQLCommand(
                    "UPDATE tblAuthorization " +
                    "SET sInitials = " + initialsParam + ", " +
                        "sName     = " + nameParam + ", " +
                        "eRole     = " + ( (short) cUserData.m_eRole ).ToString() + ", " +
                        "sEmail    = " + emailParam + ", " +
                        "sSMSText  = " + smsParam + ", " +
                        "eLanguage = " + ( (short) cUserData.m_eLanguage ).ToString() + ", " +
                        "sPassword = " + passwordParam + " " +
                    "WHERE sUserName = " + userNameParam
                );
                cmd.AddString(initialsParam, cUserData.m_strInitials);
                cmd.AddString(nameParam, cUserData.m_strName);
                cmd.AddString(emailParam, cUserData.m_strEmail);
                cmd.AddString(smsParam, cUserData.m_strSMSText);
                cmd.AddString(passwordParam, cUserData.m_strPassword);
                cmd.AddString(userNameParam, cUserData.m_strUserName);

                int iResult = cmd.ExecuteNonQuery(trans);
                // A user name with no matching row updates zero rows, which is logged as a failed
                // query and returned as false.
                if (iResult <= 0)
				{
					Logger.LogError ( "ERR_DM_QUERY_FAILED" );
				}
				else
				{
					bRet = true;
				}
			}
			catch( Exception ex)
			{
				Logger.LogError(ex);
			}
			return bRet;
		}

		//****************************** GetUser() *****************************
		public bool GetUser(
            IDatabaseTransaction trans,
			ref CUserDataEx cUserData		// IO
			)
		{
			bool bRet = false;

			try
			{
                string userNameParam = conn.FormatParameter("userNameParam");

                ISQLCommand cmd = conn.CreateSQLCommand(
                    "SELECT * " +
                    "FROM tblAuthorization " +
                    "WHERE sUserName = " + userNameParam
                );
                // Only m_strUserName is read from cUserData; the other fields are filled from the
                // row when one is found and keep their values otherwise.
                cmd.AddString(userNameParam, cUserData.m_strUserName);

                using (IDataReader dr = cmd.ExecuteReader(trans))
                {
                    // Only the first row is read, so if two rows shared a user name the second
                    // would be ignored.
                    if (dr.Read())
                    {
                        // Columns are read by ordinal, which assumes SELECT * returns them in the
                        // order listed in CreateUser's INSERT: 0 sUserName, 1 sInitials, 2 sName,
                        // 3 eRole, 4 sEmail, 5 sSMSText, 6 eLanguage, 7 sPassword. Reordering the
                        // table's columns would put wrong values into these fields.
                        cUserData.m_strInitials = dr.GetString(1).Trim();
                        cUserData.m_strName = dr.GetString(2).Trim();
                        // The numeric columns are read by name and passed through Convert.ToInt16
                        // before the enum cast, matching the short values written by CreateUser
                        // and SetUser.
                        cUserData.m_eRole = (ENUM_ROLE_EX)Convert.ToInt16(dr["eRole"]);
                        cUserData.m_strEmail = dr.GetString(4).Trim();
                        cUserData.m_strSMSText = dr.GetString(5).Trim();
                        cUserData.m_eLanguage = (ENUM_LANGUAGE_EX)Convert.ToInt16(dr["eLanguage"]);
                        cUserData.m_strPassword = dr.GetString(7).Trim();

                        bRet = true;
                    }
                    else
                    {
                        Logger.LogError("ERR_DM_USER_NOT_FOUND");
                    }
                }
			}
			catch( Exception ex)
			{
				Logger.LogError(ex);
			}
			return bRet;
		}
		
		//**************************** DeleteUser() ****************************
		public bool DeleteUser(
            IDatabaseTransaction trans,
			string strUserName		// I
			)
		{
			// Starts true, so the method reports success unless the follow-up count still finds
			// the row or an exception occurs; deleting a name that does not exist therefore
			// returns true.
			bool bVal = true;

			try
			{
                string userNameParam = conn.FormatParameter("userNameParam");
                string userNameParam2 = conn.FormatParameter("userNameParam2");

                ISQLCommand cmd = conn.CreateSQLCommand(
                    "DELETE FROM tblAuthorization " +
                    "WHERE sUserName = " + userNameParam
                );
                cmd.AddString(userNameParam, strUserName);
                // The affected-row count is not used; the COUNT query below decides the result
                // instead.
                cmd.ExecuteNonQuery(trans);

                ISQLCommand cmd2 = conn.CreateSQLCommand(
                    "SELECT COUNT(*) " +
                    "FROM  tblAuthorization " +
                    "WHERE sUserName = " + userNameParam2
                );
                cmd2.AddString(userNameParam2, strUserName);

                // ExecuteScalar returns the COUNT(*) value as an object, converted to int here;
                // any non-zero count means the row survived the delete.
                int count = Convert.ToInt32(cmd2.ExecuteScalar(trans));
                if (count != 0)
				{
					Logger.LogError("ERR_DM_QUERY_FAILED");
					bVal = false;
				}
			}
			catch (Exception ex)
			{
				Logger.LogError(ex);
				bVal = false;
			}
			return bVal;
		}
		
		//******************************* IsValidUser() *******************************
		public bool IsValidUser(
            IDatabaseTransaction trans,
			string strUserName,		// I
			string strPassword		// I
			)
		{
			bool bRet = false;

			try
			{
                string userNameParam = conn.FormatParameter("userNameParam");
                string passwordParam = conn.FormatParameter("passwordParam");

                // Name and password must both match the same row for COUNT(*) to be above zero.
                ISQLCommand cmd = conn.CreateSQLCommand(
                    "SELECT COUNT(*) " +
                    "FROM tblAuthorization " +
                    "WHERE sUserName = " + userNameParam + " " +
                    "AND sPassword = " + passwordParam
                );
                cmd.AddString(userNameParam, strUserName);
                cmd.AddString(passwordParam, strPassword);

                int count = Convert.ToInt32(cmd.ExecuteScalar(trans));

				// COUNT(*) is never negative, so in practice the result is a match (above zero) or
				// no match. A known user with a wrong password also yields zero and is logged as
				// ERR_DM_USER_NOT_FOUND.
				if( count < 0 )
				{
					Logger.LogError( "ERR_DM_QUERY_FAILED" );
					return false;
				}
				else if( count > 0 )
				{
					bRet = true;
				}
				else
				{
					Logger.LogError ( "ERR_DM_USER_NOT_FOUND" );
				}
			}
			catch( Exception ex)
			{
				Logger.LogError(ex);
			}
			return bRet;
		}
		
		//**************************** GetLanguage() ***************************
		public bool GetLanguage(
            IDatabaseTransaction trans,
			string strUserName,		// I
			ref ENUM_LANGUAGE_EX eLanguage	// O
			)
		{
			bool bVal = false;

			// The output is reset before the lookup so that on any failure the caller sees
			// LANGUAGE_UNKNOWN rather than its previous value.
			eLanguage = ENUM_LANGUAGE_EX.LANGUAGE_UNKNOWN;

			try
			{
				// A fresh record carrying only the user name is all GetUser needs; it fills the
				// remaining fields, and only the language is copied out.
				CUserDataEx cUserData = new CUserDataEx();
				cUserData.m_strUserName = strUserName;
                if (GetUser(trans, ref cUserData))
                {
                    eLanguage = cUserData.m_eLanguage;
                    bVal = true;
                }
			}
			catch( Exception ex)
			{
				Logger.LogError(ex);
			}
			return bVal;
		}

		//**************************** GetUserRole() ***************************
		public bool GetUserRole(
            IDatabaseTransaction trans,
			string strUserName,		// I
			ref ENUM_ROLE_EX eRole	// O
			)
		{
			bool bVal = false;

			// As in GetLanguage, the output is set to ROLE_NONE first so a missing user or failed
			// query still leaves a defined value.
			eRole = ENUM_ROLE_EX.ROLE_NONE;

			try
			{
				CUserDataEx cUserData = new CUserDataEx();
				cUserData.m_strUserName = strUserName;
                if (GetUser(trans, ref cUserData))
                {
                    eRole = cUserData.m_eRole;
                    bVal = true;
                }
			}
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
			return bVal;
		}
		
		//***************************** GetUsers() *****************************
		public string[] GetUsers(
            IDatabaseTransaction trans,
			ref bool bSuccess	// O
			)
		{
            bSuccess = true;
            string[] arrUsers = null;

            try
			{
				ArrayList alUsers = new ArrayList();

                ISQLCommand cmd = conn.CreateSQLCommand(
                    "SELECT * FROM tblAuthorization ORDER BY sUserName ASC"
                );

				// bSuccess is cleared before reading and set again for each row, so it ends true
				// only when the query returned at least one row; an empty table counts as failure.
				bSuccess = false;
                using (IDataReader dr = cmd.ExecuteReader(trans))
                {
                    while (dr.Read())
                    {
                        // Column 0 is taken as the user name; names that are empty after trimming
                        // are skipped but still count as a row, so a table holding only a blank
                        // name gives success with an empty array.
                        string s = dr.GetString(0).Trim();
                        if (s.Length > 0) alUsers.Add(s);

                        bSuccess = true;
                    }
                }

				if( bSuccess )
				{
					int nCount = alUsers.Count;
                    arrUsers = new string[nCount];
                    // The typed array receives the names in the query's ascending sUserName order.
                    alUsers.CopyTo(0, arrUsers, 0, nCount);
                }
				else
				{
					Logger.LogError ( "ERR_DM_USERS_NOT_FOUND" );
					bSuccess = false;
				}
			}
			catch( Exception ex)
			{
				Logger.LogError(ex);
				bSuccess = false;
			}
			// arrUsers stays null on failure or exception, so callers must check bSuccess or null
			// before using the result.
			return arrUsers;
		}

        //***************************** GetAllUsers() *****************************
        public CUserDataArray GetAllUsers(
            IDatabaseTransaction trans,
            ref bool bSuccess	// O
            )
        {
            bSuccess = true;
            // This container is the one returned on every path, never null; on failure only
            // m_nCount is set to 0 and m_cUserData is not assigned here.
            CUserDataArray cUserDataArray = new CUserDataArray();

            try
            {
                ArrayList alUsers = new ArrayList();

                ISQLCommand cmd = conn.CreateSQLCommand(
                    "SELECT * FROM tblAuthorization ORDER BY sUserName ASC"
                );

                bSuccess = false;
                using (IDataReader dr = cmd.ExecuteReader(trans))
                {
                    while (dr.Read())
                    {
                        // Each row becomes its own record, mapped with the same ordinals and
                        // conversions as GetUser plus the user name from column 0.
                        CUserDataEx cUserData = new CUserDataEx();
                        cUserData.m_strUserName = dr.GetString(0).Trim();
                        cUserData.m_strInitials = dr.GetString(1).Trim();
                        cUserData.m_strName = dr.GetString(2).Trim();
                        cUserData.m_eRole = (ENUM_ROLE_EX)Convert.ToInt16(dr["eRole"]);
                        cUserData.m_strEmail = dr.GetString(4).Trim();
                        cUserData.m_strSMSText = dr.GetString(5).Trim();
                        cUserData.m_eLanguage = (ENUM_LANGUAGE_EX)Convert.ToInt16(dr["eLanguage"]);
                        cUserData.m_strPassword = dr.GetString(7).Trim();

                        alUsers.Add(cUserData);

                        bSuccess = true;
                    }
                }

                if (bSuccess)
                {
                    int nCount = alUsers.Count;
                    // m_nCount is set from the list size together with the array, e.g. three rows
                    // give m_nCount 3 and a three-element m_cUserData.
                    cUserDataArray.m_nCount = nCount;
                    cUserDataArray.m_cUserData = new CUserDataEx[nCount];
                    alUsers.CopyTo(0, cUserDataArray.m_cUserData, 0, nCount);
                }
                else
                {
                    Logger.LogError("ERR_DM_USERS_NOT_FOUND");
                    cUserDataArray.m_nCount = 0;
                    bSuccess = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                cUserDataArray.m_nCount = 0;
                bSuccess = false;
            }
            return cUserDataArray;
        }

        //***************************** SetPassword() *****************************
        public bool SetPassword(
            IDatabaseTransaction trans,
            string strUserName,
            string strPassword
            )
        {
            bool bRet = false;

            try
            {
                string passwordParam = conn.FormatParameter("passwordParam");
                string userNameParam = conn.FormatParameter("userNameParam");

                // Changes only sPassword for the matching user; all other columns keep their
                // values.
                ISQLCommand cmd = conn.CreateSQLCommand(
                    "UPDATE tblAuthorization " +
                    "SET sPassword = " + passwordParam + " " +
                    "WHERE ( sUserName = " + userNameParam + " )"
                );
                cmd.AddString(passwordParam, strPassword);
                cmd.AddString(userNameParam, strUserName);

                // Zero affected rows means no user with that name, which is logged and returned as
                // false.
                if (Convert.ToInt32(cmd.ExecuteNonQuery(trans)) <= 0)
                {
                    Logger.LogError("ERR_DM_QUERY_FAILED");
                }
                else
                {
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            return bRet;
        }

        //***************************** GetPassword() *****************************
        public bool GetPassword(
            IDatabaseTransaction trans,
            string strUserName, // [I]
            ref string strPassword // [O]
            )
        {
            bool bRet = false;

            // Cleared first so a failed lookup hands back an empty string; on success it is filled
            // from the record GetUser loaded.
            strPassword = "";

            try
            {
                CUserDataEx cUserDataEx = new CUserDataEx();
                cUserDataEx.m_strUserName = strUserName;
                if (GetUser(trans, ref cUserDataEx))
                {
                    strPassword = cUserDataEx.m_strPassword;
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
            }
            return bRet;
        }
	}
}
