/*
 * Loads and saves one row of time-sync settings. TimeSyncConfigDef carries the row's values, and
 * TimeSyncConfig reads the lowest-ID row or writes the settings by inserting or updating. Write
 * first calls Read in the same transaction: a returned ID of 0 means no row exists, so it inserts,
 * and otherwise it updates that row. Both methods log any exception and rethrow it unchanged.
 */
using System;
using System.Data;
using System.Data.Common;
using Utility;

namespace LorsaNor
{
    public class TimeSyncConfigDef
    {
        public TimeSyncConfigID _id;
        public bool _timeSyncNewSites;
        public bool _dstAdjust;
        public int _timezone;

        /// <summary>
        /// Read returns these defaults when the table is empty, and Write treats the resulting ID
        /// of 0 as "no row yet".
        /// </summary>
        public TimeSyncConfigDef()
        {
            _id = new TimeSyncConfigID(0);
            _timeSyncNewSites = false;
            _dstAdjust = false;
            _timezone = 0;
        }


        public TimeSyncConfigDef(TimeSyncConfigDef rhs)
        {
            _id = rhs._id;
            _timeSyncNewSites = rhs._timeSyncNewSites;
            _dstAdjust = rhs._dstAdjust;
            _timezone = rhs._timezone;
        }

        /// <summary>
        /// Resets every field to the values the parameterless constructor sets.
        /// </summary>
        public void Free()
        {
            _id = new TimeSyncConfigID(0);
            _timeSyncNewSites = false;
            _dstAdjust = false;
            _timezone = 0;
        }
    }

    public class TimeSyncConfig
    {
        private IDatabaseConnection _conn;

        public TimeSyncConfig(IDatabaseConnection conn)
        {
            this._conn = conn;
        }

        public TimeSyncConfigDef Read(IDatabaseTransaction trans)
        {
            try
            {
                ISQLCommand cmd = _conn.CreateSQLCommand("SELECT * FROM TimeSyncConfig ORDER BY ID");
                using (IDataReader r = cmd.ExecuteReader(trans))
                {
                    TimeSyncConfigDef d = new TimeSyncConfigDef();

                    // Only the first row in ID order is read; any further rows are ignored, and an
                    // empty table leaves d at its defaults.
                    if (r.Read())
                    {
                        d._id = new TimeSyncConfigID(Convert.ToInt64(r["ID"]));
                        d._timeSyncNewSites = Convert.ToBoolean(r["TimeSyncNewSites"]);
                        d._dstAdjust = Convert.ToBoolean(r["DSTAdjust"]);
                        d._timezone = Convert.ToInt32(r["Timezone"]);
                    }

                    return d;
                }
            }
            catch(Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        public void Write(IDatabaseTransaction trans, TimeSyncConfigDef s)
        {
            try
            {
                // The row to change comes from this Read and not from s._id, which Write never
                // uses.
                TimeSyncConfigDef d = this.Read(trans);

                if (d._id == 0)
                {
                    // The %ID% column and the %% value are identity placeholders handed to
                    // CreateIdentityCommand, and the ID it returns is discarded. Timezone is
                    // appended as plain integer text, so -5 becomes -5 in the SQL.
                    this._conn.CreateIdentityCommand(
                        "INSERT INTO TimeSyncConfig " +
                        "(%ID%, " +
                        "TimeSyncNewSites, " +
                        "DSTAdjust, " +
                        "Timezone) " +
                        "VALUES (%%, " +
                        this._conn.FormatBoolean(s._timeSyncNewSites) + ", " +
                        this._conn.FormatBoolean(s._dstAdjust) + ", " +
                        s._timezone +
                        ")"
                        ).Execute(trans);
                }
                else
                {
                    // Updates only the row Read found, the one with the lowest ID; any other rows
                    // keep their old values.
                    this._conn.CreateSQLCommand(
                        "UPDATE TimeSyncConfig SET " +
                        "TimeSyncNewSites = " + this._conn.FormatBoolean(s._timeSyncNewSites) + ", " +
                        "DSTAdjust = " + this._conn.FormatBoolean(s._dstAdjust) + ", " +
                        "Timezone = " + s._timezone +
                        " WHERE ID = " + d._id
                        ).ExecuteNonQuery(trans);
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }
    }
}
