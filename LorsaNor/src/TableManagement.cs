using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace LorsaNor
{
    /// <summary>
    /// Generic insert, update and delete helpers that take a table name and field dictionaries.
    /// Every write first invalidates the whole connection cache.
    /// </summary>
    public class TableManagement
    {
        /// <summary>
        /// Delegate for evaluating primary keys and IDs
        /// </summary>
        /// <param name="conn">Database connection object</param>
        /// <param name="trans">Database transaction object</param>
        /// <returns>Field name and value for Primary key and/or ID</returns>
        public delegate Pair<string, string> GetIDDelegate(IDatabaseConnection conn, IDatabaseTransaction trans);

        /// <summary>
        /// Structure for Pair.
        /// </summary>
        /// <typeparam name="T1"></typeparam>
        /// <typeparam name="T2"></typeparam>
        public struct Pair<T1, T2>
        {
            /// <summary>
            /// The pair is immutable once built; a default-constructed Pair holds the default
            /// values of T1 and T2.
            /// </summary>
            private T1 first_;
            private T2 second_;

            public Pair(T1 first, T2 second)
            {
                first_ = first;
                second_ = second;
            }

            public T1 First
            {
                get
                {
                    return first_;
                }
            }

            public T2 Second
            {
                get
                {
                    return second_;
                }
            }
        }

        IDatabaseConnection conn_;

        public TableManagement(IDatabaseConnection conn)
        {
            this.conn_ = conn;
        }

        protected void AddParameters(ISQLCommand cmd, Dictionary<string, string> parameters)
        {
            // Each entry is bound as a string parameter under the name FormatElement produced for
            // it.
            foreach (string key in parameters.Keys)
            {
                cmd.AddString(key, parameters[key]);
            }
        }

        protected void AddParameters(IIdentityCommand cmd, Dictionary<string, string> parameters)
        {
            foreach (string key in parameters.Keys)
            {
                cmd.AddString(key, parameters[key]);
            }
        }

        /// <summary>
        /// This method provides common mechanism for adding a new record to the database
        /// Note that all string values will be double quoted before inserted.
        /// For calculation in insert query. Use %Addr% = Addr + 1
        /// </summary>
        /// <param name="trans">Database transaction object</param>
        /// <param name="fields">List of fields</param>
        /// <returns>Must return a user-defined key value</returns>
        public object AddRecord(IDatabaseTransaction trans, string table, Dictionary<string, object> fields)
        {
            // The cache is cleared before the write, so it is cleared even if the insert then
            // fails.
            conn_.Cache.InvalidateAll();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            bool identityInsert = false;
            string query = "INSERT INTO " + table + " (";
            string values = "";
            int count = 0;

            object id = null;
            foreach (KeyValuePair<string, object> field in fields)
            {
                string fieldName = field.Key.Trim();
                // A field named like "%Name%" marks the ID column. The value "%%" asks for a
                // generated ID: {"%ID%": "%%"} keeps "%ID%" and "%%" as written and runs as an
                // identity command. Any other value strips the percent signs: {"%ID%": 5} inserts
                // 5 into column ID and returns 5.
                bool fieldIdentitySet = (fieldName.Length >= 2 && fieldName[0] == '%' && fieldName[fieldName.Length - 1] == '%');
                if (fieldIdentitySet && Convert.ToString(field.Value) == "%%")
                {
                    identityInsert = true;
                }
                if (fieldIdentitySet)
                {
                    if (!identityInsert)
                    {
                        fieldName = fieldName.Trim(new char[] { '%' });
                    }
                    id = field.Value;
                }

                query += fieldName;
                if (field.Value == null)
                {
                    values += "NULL";
                }
                else if (fieldIdentitySet)
                {
                    if (Convert.ToString(field.Value) == "%%")
                    {
                        identityInsert = true;
                    }
                    // ID values are inserted as raw text and do not go through FormatElement.
                    values += field.Value;
                }
                else
                {
                    // FormatElement may add an entry to parameters and return its placeholder
                    // name.
                    values += conn_.FormatElement(field.Value, ref parameters);
                }
                // A separator is added after every field except the last.
                if (count < fields.Count - 1)
                {
                    query += ", ";
                    values += ", ";
                }
                count++;
            }
            // Example: {"Name": "x", "Addr": null} gives "INSERT INTO T (Name, Addr) VALUES
            // (<formatted x>, NULL)".
            query += ") VALUES (" + values + ")";

            if (identityInsert)
            {
                // Requested access to the ID of the insert record
                IIdentityCommand identity = conn_.CreateIdentityCommand(query);
                AddParameters(identity, parameters);
                return identity.Execute(trans);
            }
            else
            {
                // No need to return record ID. Use regular SQL command.
                ISQLCommand cmd = conn_.CreateSQLCommand(query);
                AddParameters(cmd, parameters);
                cmd.ExecuteNonQuery(trans);
                // Returns the value given for the %-marked field, or null if none was given.
                return id;
            }
        }

        /// <summary>
        /// This method provides common mechanism for deleting a record from the database
        /// </summary>
        /// <param name="trans">Database transaction object</param>
        /// <param name="field">Field name to use for search criteria</param>
        /// <param name="key">Value for searching which rows to delete</param>
        public void DeleteRecord(IDatabaseTransaction trans, string table, string field, object key)
        {
            conn_.Cache.InvalidateAll();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // Every row whose field matches the key is deleted, not just the first one.
            string query = "DELETE FROM " + table + " WHERE " + field + " = " + conn_.FormatElement(key, ref parameters);
            ISQLCommand cmd = conn_.CreateSQLCommand(query);
            AddParameters(cmd, parameters);
            cmd.ExecuteNonQuery(trans);
        }

        /// <summary>
        /// This method provides common mechanism for updating a record to the database
        /// Note that all string values will be double quoted before inserted.
        /// </summary>
        /// <param name="trans">Database transaction object</param>
        /// <param name="keyFieldName">Primary key field</param>
        /// <param name="keyFieldValue">Primary key value</param>
        /// <param name="fields">List of fields to update</param>
        public void UpdateRecord(IDatabaseTransaction trans, string table, string keyFieldName, object keyFieldValue, Dictionary<string, object> fields)
        {
            conn_.Cache.InvalidateAll();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            string query = "UPDATE " + table + " SET ";
            int count = 0;
            foreach (KeyValuePair<string, object> field in fields)
            {
                // Every value goes through FormatElement here; %-marked names get no identity
                // handling in updates.
                query += field.Key + " = " + conn_.FormatElement(field.Value, ref parameters);
                if (count < fields.Count - 1)
                {
                    query += ", ";
                }
                count++;
            }
            query += " WHERE " + keyFieldName + " = " + conn_.FormatElement(keyFieldValue, ref parameters);
            ISQLCommand cmd = conn_.CreateSQLCommand(query);
            AddParameters(cmd, parameters);
            cmd.ExecuteNonQuery(trans);
        }


    }
}
