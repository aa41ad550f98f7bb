/*
 * Checks, and when asked repairs, the quantity, unit and data type reference tables against fixed
 * INSERT statements held by DatabaseManagement. The protected Verify moves non-permanent custom
 * data types with IDs below 10000 into the 10000+ range. When repairing, it then deletes every row
 * below 10000. It then walks each table's expected statements: it reads the row with the same ID,
 * parses the statement into a field-to-value map and compares the two. In check-only mode problems
 * only make the result false; otherwise differing or missing rows are deleted and inserted again.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LorsaNor;
using Utility;
using System.Data;
using System.Globalization;

namespace DBAnalyzer8Lib
{
    /// <summary>
    /// Abstract; derived operations reach this logic through the protected Verify and
    /// DeleteNonCustomEntries.
    /// </summary>
    public abstract class Operation_CheckDataTypes : OperationBase
    {
        public Operation_CheckDataTypes(string abbreviation, string description) : base(abbreviation, description) { }
        /// <summary>
        /// Runs a statement that returns no rows, inside trans (callers pass null for none); on
        /// failure it logs the statement text and message, then rethrows the same exception so the
        /// caller still sees the failure.
        /// </summary>
        void ExecuteStatement(IDatabaseConnection conn, IDatabaseTransaction trans, string statement)
        {
            try
            {
                ISQLCommand cmd = conn.CreateSQLCommand(statement);
                cmd.ExecuteNonQuery(trans);
            }
            catch (Exception e)
            {
                Utility.Logger.LogError("Cannot execute: " + statement);
                Utility.Logger.LogError(e.Message);
                throw;
            }
        }

        /// <summary>
        /// Doubles single quotes so text can sit inside a '...' SQL literal, e.g. it's becomes
        /// it''s; null is returned as null.
        /// </summary>
        static string EscapeSqlText(string text)
        {
            return text == null ? text : text.Replace("'", "''");
        }

        #region Check & correct data

        // The insert statements from DataManagement store values in a way that is the most specific to Microsoft SQL Server syntax.  
        // Therefore, it's easier to parse those data into a more generically useful string format (e.g., a set of C# Dictionary entries) 
        // than to compare against the actual values from the database.
        Dictionary<string, string> GetFieldMap(string insertPrefix, string insertStatement)
        {
            // Pull out the field names
            Dictionary<string, string> retval = new Dictionary<string, string>();
            // Captures the text from the first "(" to the last ")", so a quoted value may itself hold
            // parentheses. For "INSERT INTO T (A,B) VALUES " this gives "A,B".
            Regex re = new Regex("\\((?'fields'.*)\\)");
            // Reduces the prefix to its field list; if it has no parenthesized part it is used
            // whole.
            Match m = re.Match(insertPrefix);
            if (m.Success)
            {
                insertPrefix = m.Groups["fields"].Value;
            }

            // Match field names to data
            m = re.Match(insertStatement);
            // The same regex on the statement gives the value list, e.g. "(5,'Length')" gives
            // "5,'Length'".
            if (m.Success)
            {
                insertStatement = m.Groups["fields"].Value;
            }

            // A token is a double-quoted run, a single-quoted run (so commas inside quotes stay in
            // one token), or a run of non-comma characters; the last alternative can match empty,
            // which yields a zero-length match at each comma.
            Regex re2 = new Regex("\"[^\"\\r\\n]*\"|'[^'\\r\\n]*'|[^,\\r\\n]*");
            // Walks both token streams in lockstep, pairing the Nth field with the Nth value; it
            // stops at the end of the shorter stream, so surplus fields or values are dropped.
            for (Match m1 = re2.Match(insertPrefix), m2 = re2.Match(insertStatement); m1.Success && m2.Success; m1 = m1.NextMatch(), m2 = m2.NextMatch())
            {
                string fieldName = m1.Value.Trim();
                // Skips the empty tokens; the pairing stays aligned only while both lists tokenize
                // to the same shape.
                if (!String.IsNullOrEmpty(fieldName))
                {
                    string data = m2.Value.Trim();
                    if (!String.IsNullOrEmpty(data))
                    {
                        // Remove quotes
                        if (data[0] == '\'' && data[data.Length - 1] == '\'')
                        {
                            // Only a value that both starts and ends with ' loses its outer
                            // quotes, e.g. 'Length' becomes Length; the inside is left as it is.
                            data = data.Substring(1, data.Length - 2);
                        }
                    }
                    // Add throws if a field name appears twice in the prefix.
                    retval.Add(fieldName, data);
                }
            }

            return retval;
        }

        /// <summary>
        /// Compares every expected field with the current row of r as text, logging each difference
        /// but continuing, so all mismatches of the row are reported; returns false if any field is
        /// unreadable or differs.
        /// </summary>
        bool Compare(Logger log, IDataReader r, string table, long id, Dictionary<string, string> fieldMap)
        {
            bool match = true;
            foreach (var c in fieldMap)
            {
                string actual = "";
                try
                {
                    // Reads by column name; a NULL column comes back as an empty string.
                    actual = Convert.ToString(r[c.Key]);
                }
                catch (Exception e)
                {
                    // Make no comment if the index cannot be found: this happens when the field name from the stored 
                    // procedure no longer matches what's in the schema: this is largely intentional these days.
                    if (!(e is InvalidOperationException))
                    {
                        log.Log("Cannot find field '{0}' in table '{1}'", c.Key, table);
                        Utility.Logger.LogError(e);
                    }
                    // Any failure to read the field, logged or not, counts as a mismatch.
                    match = false;
                    continue;
                }

                string expected = c.Value;

                // Try working with numerics first: DBs seem to be storing floating point numbers with 
                // significant rounding errors.
                double expectedNum = double.MaxValue;
                double actualNum = double.MinValue;
                // The && short-circuits, so actual is parsed only when expected is numeric; both
                // parses use the current culture.
                bool bothNums = Double.TryParse(expected, out expectedNum) && Double.TryParse(actual, out actualNum);

                // Example: expected "0.1" and actual "0.100000001" differ as text but match
                // because the difference is under 0.00001; bit columns read back as True/False
                // match expected 1/0, and the FORMATSPECIAL markers match the degree signs the
                // database holds.
                bool isMatched =
                    actual == expected
                    || expected == "1" && actual == "True"
                    || expected == "0" && actual == "False"
                    || expected == "FORMATSPECIALDEGC" && actual == "°C"
                    || expected == "FORMATSPECIALDEGF" && actual == "°F"
                    || expected == "FORMATSPECIALDEG_" && actual == "°"
                    || bothNums && (Math.Abs(actualNum - expectedNum) < .00001);

                if (!isMatched)
                {
                    log.Log("ID {0} in table '{1}' has mismatched values in field '{2}': expected '{3}' but found '{4}'", id, table, c.Key, expected, actual);
                    match = false;
                }
            }

            return match;
        }

        /// <summary>
        /// For one table, checks each expected INSERT statement against the row whose ID matches
        /// its first value; rows in the table that no statement mentions are never touched. Returns
        /// false if an ID cannot be found in a statement, or, in check-only mode, if any row is
        /// missing or differs.
        /// </summary>
        bool Verify(IDatabaseConnection conn, Logger log, string table, string idField, bool identityInsertNeeded, string insertPrefix, string[] insertStatements, bool checkOnly)
        {
            bool retval = true;
            foreach (var s in insertStatements)
            {
                // The ID is the first digit run right after a '(', i.e. the first value, e.g.
                // "(12,'Area')" gives 12.
                Match m = Regex.Match(s, "\\((?'id'(\\d+))", RegexOptions.IgnoreCase);
                if (!m.Success)
                {
                    log.Log("Cannot find ID in '{0}'", s);
                    retval = false;
                    continue;
                }

                long id = Convert.ToInt64(m.Groups["id"].Value);
                // id is a parsed number, so only table and idField come from callers as raw text.
                string sql = "SELECT * FROM " + table + " WHERE " + idField + " = " + id;
                ISQLCommand cmd = conn.CreateSQLCommand(sql);
                bool found = false;                         // true if the value is found
                bool matched = false;                       // true if there are no value problems

                // Runs outside any transaction (null).
                using (IDataReader r = cmd.ExecuteReader(null))
                {
                    matched = false;
                    found = r.Read();
                    if (found)
                    {
                        // The map is built only for a found row, so a missing row leaves matched
                        // false.
                        var fieldMap = GetFieldMap(insertPrefix, s);
                        matched = Compare(log, r, table, id, fieldMap);
                    }
                }

                // Corecion time...
                if (checkOnly)
                {
                    // If the value is not present or has an incorrect value, then fail.
                    if (!found)
                    {
                        retval = false;
                        log.Log("ID {0} not found in table {1}", id, table);
                    }
                    else
                    {
                        // &= keeps an earlier false from another statement.
                        retval &= matched;
                    }
                }
                else
                {
                    // matched is false both when the row differs and when it is missing, so a
                    // missing row also reaches this delete, which then removes nothing.
                    if (!matched)
                    {
                        // Delete it....
                        sql = "DELETE FROM " + table + " WHERE " + idField + " = " + id;
                        conn.CreateSQLCommand(sql).ExecuteNonQuery(null);
                        // Forces the insert below to replace the row just deleted.
                        found = false;
                    }

                    if (!found)
                    {
                        // Then, add it.
                        log.Log("ID {0} not found in table {1} - adding", id, table);
                        if (identityInsertNeeded)
                        {
                            conn.AllowIdentityValueInsert(null, table, true);
                        }
                        // The markers in the stored statement are replaced by the connection's own
                        // formatting of the degree-sign literals before the prefix is prepended.
                        string corrected = s.Replace(DatabaseManagement.FormatSpecialDegC, conn.FormatSpecial("'°C'"))
                            .Replace(DatabaseManagement.FormatSpecialDegF, conn.FormatSpecial("'°F'"))
                            .Replace(DatabaseManagement.FormatSpecialDeg, conn.FormatSpecial("'°'"));
                        // ExecuteStatement rethrows, so a failed insert ends this method and the
                        // remaining statements are not processed.
                        ExecuteStatement(conn, null, insertPrefix + corrected);
                        if (identityInsertNeeded)
                        {
                            conn.AllowIdentityValueInsert(null, table, false);
                        }

                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Finds non-permanent data types with IDs below 10000, which Verify's later delete of all
        /// rows below 10000 would remove, and moves them, their quantities and their units into the
        /// 10000+ range in one transaction. Returns true when there are none; in check-only mode
        /// any such type makes it return false without changes.
        /// </summary>
        bool VerifyCustomTypes(IDatabaseConnection conn, Logger log, bool checkOnly)
        {
            // Move custom data types in lower places to higher places
            List<DataTypeDef> loweredTypes = new List<DataTypeDef>();
            using (IDataReader r = conn.CreateSQLCommand("SELECT ID,ElnonoQuantityID,DataLabel,UnitsLabel,Type FROM DataTypes WHERE IsPermanent = 0 AND ID<10000").ExecuteReader(null))
            {
                while (r.Read())
                {
                    DataTypeDef def = new DataTypeDef();
                    def.id = new DataTypeID(Convert.ToInt64(r["ID"]));
                    def.elnonoQuantityID_ = new ElnonoQuantityID(Convert.ToInt64(r["ElnonoQuantityID"]));
                    def.dataLabel = Convert.ToString(r["DataLabel"]);
                    def.unitsLabel = Convert.ToString(r["UnitsLabel"]);
                    def.type_ = (DataTypeType)Convert.ToInt16(r["Type"]);

                    loweredTypes.Add(def);

                    log.Log("Custom data type {0} at ID {1}", def.dataLabel, def.id);
                }
            }
            if (loweredTypes.Count == 0)
            {
                return true;
            }
            if (checkOnly)
            {
                return loweredTypes.Count == 0;
            }

            try
            {
                using (TransGuard transGuard = new TransGuard(conn))
                {
                    // New data type IDs continue after the current maximum but never below 10000,
                    // e.g. max 57 gives 10000 and max 10012 gives 10013.
                    long n = Convert.ToInt64(conn.CreateSQLCommand("SELECT MAX(ID) FROM DataTypes").ExecuteScalar(transGuard.Trans)) + 1;
                    if (n < 10000)
                    {
                        n = 10000;
                    }

                    conn.AllowIdentityValueInsert(transGuard.Trans, "DataTypes", true);
                    foreach (var dataType in loweredTypes)
                    {
                        // Each moved type takes the next ID, and rows in Data and tblDataSets that
                        // name the old ID are repointed in the same transaction.
                        conn.CreateSQLCommand("UPDATE DataTypes SET ID=" + n.ToString() + " WHERE ID=" + dataType.id.ToString()).ExecuteNonQuery(transGuard.Trans);
                        conn.CreateSQLCommand("UPDATE Data SET DataType=" + n.ToString() + " WHERE DataType=" + dataType.id.ToString()).ExecuteNonQuery(transGuard.Trans);
                        conn.CreateSQLCommand("UPDATE tblDataSets SET uiwDataTypeID=" + n.ToString() + " WHERE uiwDataTypeID=" + dataType.id.ToString()).ExecuteNonQuery(transGuard.Trans);
                        n++;
                    }
                    conn.AllowIdentityValueInsert(transGuard.Trans, "DataTypes", false);

                    // Quantities and units move by a fixed offset of 10000 instead; the dictionary
                    // indexer overwrites rather than throws when two data types share a quantity.
                    Set<ElnonoQuantityID> movedElnonoQuanIDs = new Set<ElnonoQuantityID>();
                    Dictionary<ElnonoQuantityID, CElnonoQuanDataEx> movedElnonoQuanData = new Dictionary<ElnonoQuantityID, CElnonoQuanDataEx>();
                    Set<GenericQuantityID> genericQuantityIds = new Set<GenericQuantityID>();
                    foreach (var dataType in loweredTypes)
                    {
                        // Only non-permanent quantities are moved; a data type whose quantity is
                        // permanent keeps its reference.
                        ISQLCommand cmd = conn.CreateSQLCommand("SELECT uilElnonoQuantityID,uilGenericQuantityID,sDescription,sAbbrDescription,IsPermanent FROM tblElnonoQuantities WHERE IsPermanent = 0 AND uilElnonoQuantityID=" + dataType.elnonoQuantityID_.ToString());
                        bool found = false;
                        CElnonoQuanDataEx elnonoQuanData = new CElnonoQuanDataEx();
                        using (IDataReader r = cmd.ExecuteReader(transGuard.Trans))
                        {
                            if (r.Read())
                            {
                                elnonoQuanData.m_nElnonoQuantityID = new ElnonoQuantityID(Convert.ToInt64(r["uilElnonoQuantityID"]));
                                elnonoQuanData.m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(r["uilGenericQuantityID"]));
                                elnonoQuanData.m_strDescription = Convert.ToString(r["sDescription"]).Trim();
                                elnonoQuanData.m_strAbbrDescription = Convert.ToString(r["sAbbrDescription"]).Trim();
                                elnonoQuanData.isPermanent_ = Convert.ToBoolean(r["IsPermanent"]);

                                found = true;
                            }
                        }
                        if (found)
                        {
                            movedElnonoQuanIDs.Add(elnonoQuanData.m_nElnonoQuantityID);
                            genericQuantityIds.Add(elnonoQuanData.m_nGenericQuantityID);
                            movedElnonoQuanData[elnonoQuanData.m_nElnonoQuantityID] = elnonoQuanData;

                            // Shifts every data type that points at this quantity, not only the
                            // current one; a later data type with the same quantity finds no rows
                            // left at the old ID, so nothing is shifted twice.
                            ExecuteStatement(conn, transGuard.Trans, "UPDATE DataTypes SET ElnonoQuantityID=ElnonoQuantityID+10000 WHERE ElnonoQuantityID=" + dataType.elnonoQuantityID_.ToString());
                        }
                    }

                    conn.AllowIdentityValueInsert(transGuard.Trans, "tblGenericQuantities", true);
                    foreach (var g in genericQuantityIds)
                    {
                        var ex = new CGenericQuanDataEx();
                        // Only non-permanent generic quantities are copied, to the old ID plus
                        // 10000; the originals stay until the deletes at the end.
                        ISQLCommand cmd = conn.CreateSQLCommand("SELECT uilGenericQuantityID,sDescription,IsPermanent FROM tblGenericQuantities WHERE IsPermanent = 0 AND uilGenericQuantityID=" + g.ToString());
                        bool found = false;
                        using (IDataReader r = cmd.ExecuteReader(transGuard.Trans))
                        {
                            if (r.Read())
                            {
                                ex.m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(r["uilGenericQuantityID"]));
                                ex.m_strDescription = Convert.ToString(r["sDescription"]).Trim();
                                ex.isPermanent = Convert.ToBoolean(r["IsPermanent"]);

                                found = true;
                            }
                        }
                        if (found)
                        {
                            ExecuteStatement(conn, transGuard.Trans, String.Format("INSERT INTO tblGenericQuantities (uilGenericQuantityID, sDescription, IsPermanent) VALUES ({0},'{1}',{2})",
                                g.IDValue + 10000, EscapeSqlText(ex.m_strDescription), conn.FormatBoolean(ex.isPermanent)));
                        }
                    }
                    conn.AllowIdentityValueInsert(transGuard.Trans, "tblGenericQuantities", false);

                    conn.AllowIdentityValueInsert(transGuard.Trans, "tblDataUnits", true);
                    List<CDataUnitDataEx> datatUnits = new List<CDataUnitDataEx>();
                    foreach (var g in genericQuantityIds)
                    {
                        // This read has no IsPermanent filter, so all units of a moved generic
                        // quantity are copied; only the non-permanent ones are deleted afterwards.
                        ISQLCommand cmd = conn.CreateSQLCommand("SELECT uilDataUnitID,uilGenericQuantityID,bStandard,sUnitsName,sAbbrUnitsName,dStdUnitMultiplier,dStdUnitOffset,IsPermanent FROM tblDataUnits WHERE uilGenericQuantityID=" + g.ToString());
                        using (IDataReader r = cmd.ExecuteReader(transGuard.Trans))
                        {
                            while (r.Read())
                            {
                                var ex = new CDataUnitDataEx();
                                ex.m_nDataUnitID = new DataUnitID(Convert.ToInt64(r["uilDataUnitID"]));
                                ex.m_nGenericQuantityID = new GenericQuantityID(Convert.ToInt64(r["uilGenericQuantityID"]));
                                ex.m_bStandard = Convert.ToBoolean(r["bStandard"]);
                                ex.m_strUnitsName = Convert.ToString(r["sUnitsName"]).Trim();
                                ex.m_strAbbrUnitsName = Convert.ToString(r["sAbbrUnitsName"]).Trim();
                                ex.m_dStdUnitMultiplier = Convert.ToDouble(r["dStdUnitMultiplier"]);
                                ex.m_dStdUnitOffset = Convert.ToDouble(r["dStdUnitOffset"]);
                                ex.m_bIsPermanent = Convert.ToBoolean(r["IsPermanent"]);
                                datatUnits.Add(ex);
                            }
                        }
                    }
                    foreach (var ex in datatUnits)
                    {
                        // InvariantCulture prints the multiplier and offset with a '.' decimal
                        // point, as the SQL literal needs.
                        ExecuteStatement(conn, transGuard.Trans,
                            String.Format(CultureInfo.InvariantCulture, "INSERT INTO tblDataUnits (uilDataUnitID,uilGenericQuantityID,bStandard,sUnitsName,sAbbrUnitsName,dStdUnitMultiplier,dStdUnitOffset,IsPermanent) VALUES ({0},{1},{2},'{3}','{4}',{5},{6},{7})",
                                ex.m_nDataUnitID.IDValue + 10000, ex.m_nGenericQuantityID.IDValue + 10000, conn.FormatBoolean(ex.m_bStandard), EscapeSqlText(ex.m_strUnitsName), EscapeSqlText(ex.m_strAbbrUnitsName),
                                ex.m_dStdUnitMultiplier, ex.m_dStdUnitOffset, conn.FormatBoolean(ex.m_bIsPermanent)));
                    }

                    // Elnono quantities are inserted last, after both the generic quantities and
                    // the units they point at.
                    conn.AllowIdentityValueInsert(transGuard.Trans, "tblElnonoQuantities", true);
                    foreach (var q in movedElnonoQuanIDs)
                    {
                        CElnonoQuanDataEx ex = movedElnonoQuanData[q];
                        // Both the quantity ID and its generic quantity ID get the same +10000
                        // shift, so the copy points at the copied generic quantity.
                        ExecuteStatement(conn, transGuard.Trans,
                            String.Format("INSERT INTO tblElnonoQuantities (uilElnonoQuantityID, uilGenericQuantityID, sDescription, sAbbrDescription, IsPermanent) VALUES ({0},{1},'{2}','{3}',{4})",
                                ex.m_nElnonoQuantityID.IDValue + 10000, ex.m_nGenericQuantityID.IDValue + 10000, EscapeSqlText(ex.m_strDescription),
                                EscapeSqlText(ex.m_strAbbrDescription), conn.FormatBoolean(ex.isPermanent_)));
                    }
                    conn.AllowIdentityValueInsert(transGuard.Trans, "tblElnonoQuantities", false);


                    // and last delete them....
                    foreach (var q in movedElnonoQuanIDs)
                    {
                        try
                        {
                            // Deletes run in reverse of the copy order; any failure is logged by
                            // ExecuteStatement and then ignored, so one delete that fails does not
                            // stop the rest.
                            ExecuteStatement(conn, transGuard.Trans, "DELETE FROM tblElnonoQuantities WHERE IsPermanent = 0 AND uilElnonoQuantityID=" + q.ToString());
                        }
                        catch (Exception) { }
                    }
                    foreach (var ex in datatUnits)
                    {
                        try
                        {
                            ExecuteStatement(conn, transGuard.Trans, "DELETE FROM tblDataUnits WHERE IsPermanent = 0 AND uilDataUnitID=" + ex.m_nDataUnitID.ToString());
                        }
                        catch (Exception) { }
                    }
                    foreach (var q in genericQuantityIds)
                    {
                        try
                        {
                            ExecuteStatement(conn, transGuard.Trans, "DELETE FROM tblGenericQuantities WHERE IsPermanent = 0 AND uilGenericQuantityID=" + q.ToString());
                        }
                        catch (Exception) { }
                    }

                    // Reached only when every step above finished without an exception.
                    transGuard.makeValid();
                }
            }
            catch (Exception e)
            {
                Utility.Logger.LogError(e);
                // Logged here, then passed on to the caller.
                throw e;
            }
            return true;
        }

        /// <summary>
        /// Removes every row whose ID is below 10000; Verify calls it only when repairing, after
        /// custom rows were moved up.
        /// </summary>
        protected void DeleteNonCustomEntries(IDatabaseConnection conn, Logger log, string tableName, string idField)
        {
            ExecuteStatement(conn, null, "DELETE FROM " + tableName + " WHERE " + idField + " < 10000");
        }

        /// <summary>
        /// Entry point. Custom types are moved first so the deletes that follow spare them; each
        /// later step is ANDed into the result, so any reported problem makes it false.
        /// </summary>
        protected bool Verify(IDatabaseConnection conn, Logger log, bool checkOnly)
        {
            bool retval = VerifyCustomTypes(conn, log, checkOnly);
            if (!checkOnly)
            {
                // Delete the non-ID >= 10000 tables
                DeleteNonCustomEntries(conn, log, "DataTypes", "ID");
                DeleteNonCustomEntries(conn, log, "tblDataUnits", "uilDataUnitID");
                DeleteNonCustomEntries(conn, log, "tblElnonoQuantities", "uilElnonoQuantityID");
                DeleteNonCustomEntries(conn, log, "tblGenericQuantities", "uilGenericQuantityID");
            }

            // Order is parents first: generic quantities, then elnono quantities, then units,
            // then data types, so referenced rows exist before the rows that use them.
            retval &= Verify(conn, log, "tblGenericQuantities", "uilGenericQuantityID", true, DatabaseManagement.GenericQuantityInsertPrefix, DatabaseManagement.GenericQuantityInsertStatements, checkOnly);
            retval &= Verify(conn, log, "tblElnonoQuantities", "uilElnonoQuantityID", true, DatabaseManagement.ElnonoQuantityInsertPrefix, DatabaseManagement.ElnonoQuantityInsertStatements, checkOnly);
            retval &= Verify(conn, log, "tblDataUnits", "uilDataUnitID", true, DatabaseManagement.DataUnitInsertPrefix, DatabaseManagement.DataUnitInsertStatements, checkOnly);
            // DataTypes is the only table verified with identity insert off (false).
            retval &= Verify(conn, log, "DataTypes", "ID", false, DatabaseManagement.DataTypeInsertPrefix, DatabaseManagement.DataTypeInsertStatements, checkOnly);

            if (!checkOnly)
            {
                // After the expected rows are restored, one more unit row with fixed literal
                // values is inserted, with identity insert on so its ID is used as given.
                conn.AllowIdentityValueInsert(null, "tblDataUnits", true);
                ExecuteStatement(conn, null, String.Format("INSERT INTO tblDataUnits (uilDataUnitID,uilGenericQuantityID,bStandard,sUnitsName,sAbbrUnitsName,dStdUnitMultiplier,dStdUnitOffset,IsPermanent) VALUES ({0},{1},{2},'{3}','{4}',{5},{6},{7})",
                    84, 24, conn.FormatBoolean(true), "meters/hour", "m/hr", 1.0, 0.0, conn.FormatBoolean(true)));
                conn.AllowIdentityValueInsert(null, "tblDataUnits", false);

                // The NTU units are special, they cannot be standard (or 3 Standards in 2 Quantities... Since there can only be one Standard per generic quantity)
                ExecuteStatement(conn, null, String.Format("UPDATE tblDataUnits SET bStandard = {0} WHERE uilDataUnitID = 53", conn.FormatBoolean(false)));
            }
            return retval;
        }

        #endregion
    }
}
