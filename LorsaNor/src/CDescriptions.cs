/*
 * Stores and reads text descriptions in tblDescriptions, keyed by a device ID and a description
 * type, through the inherited connection conn and a transaction the caller supplies.
 * SetDescription counts the rows for the pair and then updates or inserts one, with the text bound
 * as a parameter. GetDescription reads one such row, RemoveDescriptions deletes every row for a
 * device, and GetAllDescriptions loads the whole table. When SetDescription or GetDescription
 * fails, it logs the failure and stores an error code in m_eError, chosen from the description
 * type by GetError1. GetError returns that code. GetAllDescriptions has no catch, so its
 * exceptions reach the caller.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;

namespace LorsaNor
{
    /************************************************************************/
    /* CDescriptions class member functions                                     */
    /************************************************************************/
    /*                              PUBLIC MEMBER FUNCTIONS                 */


    /**StartFunctionHeader******************************************************
    '* Description:
    '*     The functions to set description type for the specified ID
    '*
    '* Arguments:
    '*     DeviceID               The ID of the unit
    '*     ENUM_TEXT_DESCRIPTION_EX  The type of description to set
    '*     strDescription      The description text
    '*
    '*  Returns:
    '*     TRUE if no errors.
    '*
    '**EndFunctionHeader*******************************************************/
    public class CDescriptions : DataAccessBase
    {
        /// <summary>
        /// Set only by failed SetDescription and GetDescription calls. A later successful call does
        /// not reset it, so it can describe an earlier failure.
        /// </summary>
        private ENUM_ERR_EX m_eError;
        public CDescriptions(IDatabaseConnection conn) : base(conn) { }

        /// <summary>
        /// Reads m_eError without clearing it.
        /// </summary>
        public ENUM_ERR_EX GetError() { return m_eError; }

        /// <summary>
        /// Keeps one row per device and description type. It counts the existing rows, then runs an
        /// UPDATE or an INSERT, all under trans. It returns true only when the write reports at
        /// least one affected row. eDeviceType supplies both the stored type number and the error
        /// code.
        /// </summary>
        public bool SetDescription(IDatabaseTransaction trans, DeviceID nDeviceID,ENUM_TEXT_DESCRIPTION_EX eDeviceType, string strDescription)
        {
            bool bOK = false;
            string sSQL;

            try
            {
                //For Oracle the input parameters cannot have more than 2000bytes.
                if (conn.DatabaseType == DatabaseType.Oracle && strDescription.Length > 2000)
                {
                    // Oracle descriptions longer than 2000 characters are not written, and the
                    // call reports failure with the error for the description type.
                    m_eError = GetError1(eDeviceType);
                    Utility.Logger.LogError("ERR_DM_QUERY_FAILED");
                    return false;
                }

                // Overwrite if it is already used
                long nCount = Convert.ToInt64(conn.CreateSQLCommand("SELECT COUNT(*) FROM tblDescriptions WHERE uilDeviceID = " + nDeviceID.ToString() + " and eDescriptionType = " + ((Int16)eDeviceType).ToString()).ExecuteScalar(trans));
                // The connection formats the parameter name, so the placeholder suits the database
                // type. The same string goes into the SQL text and into the binding below.
                string sDescParam = conn.FormatParameter("descParam");
                if (nCount > 0)
                {
                    sSQL = "UPDATE tblDescriptions SET memoDescription = " + sDescParam + " WHERE uilDeviceID = " + nDeviceID.ToString() +
                                   " and eDescriptionType =  " + ((Int16)eDeviceType).ToString();
                }
                else
                {
                    // A nDeviceID.value outside the Int32 range makes Convert.ToInt32 throw. The
                    // catch below then turns that into a false result.
                    sSQL = "INSERT INTO tblDescriptions (uilDeviceID, eDescriptionType, memoDescription) VALUES(" +
                        Convert.ToInt32(nDeviceID.value) + ", " + Convert.ToInt16(eDeviceType) + ", " + sDescParam + ")";
                }
                ISQLCommand cmd = conn.CreateSQLCommand(sSQL);

                // The description is bound as a parameter rather than concatenated, so quotes
                // inside it need no escaping.
                cmd.AddString(sDescParam, strDescription);

                // A zero or negative row count counts as failure. The error code is stored and
                // logged, and no exception is raised.
                if (cmd.ExecuteNonQuery(trans) <= 0)
                {
                    m_eError = GetError1(eDeviceType);
                    Utility.Logger.LogError("ERR_DM_QUERY_FAILED");

                }
                else
                {
                    bOK = true;
                }
            }//try
            catch (Exception e)
            {
                // On Oracle, a null strDescription throws when its Length is read, and it ends up
                // here as a false result.
                Utility.Logger.LogError(e);
                m_eError = GetError1(eDeviceType);
                bOK = false;
            }

            return bOK;
        }

        /**StartFunctionHeader******************************************************
        '* Description:
        '*     The functions to get the descriptions for the specified ID
        '*
        '* Arguments:
        '*     DeviceID          The ID of the unit
        '*     ENUM_TEXT_DESCRIPTION_EX  The type of description to get
        '*     string       The description text
        '*
        '*  Returns:
        '*     TRUE if no errors.
        '*
        '**EndFunctionHeader*******************************************************/
        public bool GetDescription(IDatabaseTransaction trans, DeviceID nDeviceID, ENUM_TEXT_DESCRIPTION_EX eDeviceType, ref string strDescription)
        {
            // strDescription keeps the value it came in with unless a row is found.
            bool bOK = false;
            try
            {
                // Only the first row returned is read. If more rows exist for the pair, they are
                // ignored.
                using (IDataReader dr = conn.CreateSQLCommand("SELECT memoDescription FROM tblDescriptions WHERE uilDeviceID = " +
                                       nDeviceID.ToString() + " and eDescriptionType = " + ((short)eDeviceType).ToString()).ExecuteReader(trans))
                {

                    if (dr.Read())
                    {
                        // Leading and trailing white space is trimmed, so text saved with
                        // surrounding spaces comes back shorter. A database null here throws and
                        // is handled by the catch.
                        strDescription = dr.GetString(0).Trim();
                        bOK = true;
                    }
                    else
                    {
                        // A missing row is a failure: the error code is stored, and the ref
                        // argument is left unchanged.
                        m_eError = GetError1(eDeviceType);
                        Utility.Logger.LogError("ERR_DM_CANT_FIND_DESCRIPTION for DeviceID " + nDeviceID.ToString() + " of type " + eDeviceType.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Utility.Logger.LogError(e);
                m_eError = GetError1(eDeviceType);
            }
            return bOK;
        }


        //                         PRIVATE MEMBER FUNCTIONS
        /****************************************************/
        /**StartFunctionHeader******************************************************
        '* Description:
        '*     The functions to get error based on device type
        '*
        '* Arguments:
    '*     ENUM_TEXT_DESCRIPTION_EX  The type of description
    '*  Returns:
    '*     ecomError
    '*
    '**EndFunctionHeader*******************************************************/
        private ENUM_ERR_EX GetError1(ENUM_TEXT_DESCRIPTION_EX eDeviceType)
        {
            ENUM_ERR_EX eErrorCode;
            // Each listed description type maps to its own error code, and GetDescription reuses
            // these same codes. Any type not listed maps to ERR_SY_SUCCESS.
            switch (eDeviceType)
            {
                case ENUM_TEXT_DESCRIPTION_EX.DESCRIPTION_REPORT:
                    eErrorCode = ENUM_ERR_EX.ERR_DM_CANT_ADD_REPORT;
                    break;
                case ENUM_TEXT_DESCRIPTION_EX.DESCRIPTION_PROGRAM:
                    eErrorCode = ENUM_ERR_EX.ERR_DM_CANT_ADD_PROGRAM_DESCRIPTION;
                    break;
                case ENUM_TEXT_DESCRIPTION_EX.DESCRIPTION_ALARMS:
                    eErrorCode = ENUM_ERR_EX.ERR_DM_CANT_ADD_ALARMS;
                    break;
                case ENUM_TEXT_DESCRIPTION_EX.DESCRIPTION_HISTORY:
                    eErrorCode = ENUM_ERR_EX.ERR_DM_CANT_ADD_HISTORY;
                    break;
                case ENUM_TEXT_DESCRIPTION_EX.DESCRIPTION_SAMPLER:
                    eErrorCode = ENUM_ERR_EX.ERR_DM_CANT_ADD_SAMPLER;
                    break;
                default:
                    eErrorCode = ENUM_ERR_EX.ERR_SY_SUCCESS;
                    break;
            }
            return eErrorCode;
        }

        /**StartFunctionHeader******************************************************
        '* Description:
        '*     The functions to remove alarm descriptions
        '*
        '* Arguments:
        '*     DeviceID          The ID of the unit
        '*
        '*  Returns:
        '*     TRUE if no errors.
        '*
        '**EndFunctionHeader*******************************************************/
        public bool RemoveDescriptions(IDatabaseTransaction trans, DeviceID nDeviceID)
        {
            // Starts as true, so deleting zero rows still succeeds. A device with no descriptions
            // returns true.
            bool bOK = true;
            try
            {
                conn.CreateSQLCommand("DELETE FROM  tblDescriptions WHERE uilDeviceID = " + nDeviceID.ToString()).ExecuteNonQuery(trans);

                // Recounts under the same transaction after the delete. Any row still present for
                // the device makes the result false.
                if (Convert.ToInt64(conn.CreateSQLCommand("SELECT COUNT(*) FROM tblDescriptions WHERE uilDeviceID = " +
                                                                    nDeviceID.ToString()).ExecuteScalar(trans)) != 0)
                {
                    Utility.Logger.LogError("ERR_DM_QUERY_FAILED");
                    bOK = false;
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and give false. m_eError is not changed by this method.
                Utility.Logger.LogError(e);
                bOK = false;
            }
            return bOK;
        }

        /// <summary>
        /// Reads every row of tblDescriptions into a new list, in whatever order the database
        /// returns them. An empty table gives an empty list.
        /// </summary>
        public List<DescriptionDef> GetAllDescriptions(IDatabaseTransaction trans)
        {
            List<DescriptionDef> descriptions = new List<DescriptionDef>();
            using (IDataReader r = conn.CreateSQLCommand("SELECT * FROM tblDescriptions").ExecuteReader(trans))
            {
                while (r.Read())
                {
                    DescriptionDef descriptionDef = new DescriptionDef();

                    descriptionDef.DeviceID = new DeviceID(Convert.ToInt64(r["uilDeviceID"]));
                    descriptionDef.Type = (ENUM_TEXT_DESCRIPTION_EX)Convert.ToInt16(r["eDescriptionType"]);
                    // Convert.ToString turns a database null into an empty string. Unlike
                    // GetDescription, the text is not trimmed.
                    descriptionDef.Description = Convert.ToString(r["memoDescription"]);

                    descriptions.Add(descriptionDef);
                }
            }
            return descriptions;
        }
    }//CDescriptions
}//namespace LorsaNor
