// This file contains an identity insert command base class with helpers for sequences and autoincrement fields.

using System;
using System.Text.RegularExpressions;
using System.Collections;

namespace LorsaNor
{
	/// <summary>
	/// Abstract base class for commands related to inserting into identity fields.
	/// </summary>
	/// <remarks>
	/// We need the above to implement the plugable database design paradigm.
	/// This class contains the helper methods that are used by derived identity command classes,
	/// both for sequences and for autoincrement fields.
	/// </remarks>
	public class IdentityCommandBase 
	{
		///<summary>
		///Whether derived commands log query timing.
		///</summary>
		protected bool enableQueryTimingLog;

		///<summary>
		///Parameters of the command.
		///</summary>
		protected ArrayList parameters = new ArrayList ();

		///<summary>
		///Get the table name of the given insert statement.
		///</summary>
		///<param name="SQL">The SQL string to look for the table in</param>
		///<returns>The table name, or "" if none was found.</returns>
		public string GetTable (string SQL)
		{
			// Only the table is wanted; the other outputs are discarded. The result is "" when no
			// INTO clause matches.
			string table, identityField;
			GroupCollection fieldNames, fieldValues;
			GetGroups (SQL, out table, out fieldNames, out fieldValues, out identityField);
			return table;
		}

		///<summary>
		///Get a properly formed insert SQL statment for an identity field and its key.
		///</summary>
		///<param name="SQL">Current SQL statement how it's known</param>
		///<param name="newSQL">'out' parameter for new SQL statement</param>
		///<param name="identityField">'out' parameter for identity field</param>
		///<param name="table">'out' parameter for operative table</param>
		///<returns>
		///Returns a boolean value indicating success or failure of the method call.
		///</returns>
		///<remarks>
		///What is going on here is we no longer seem to be able to use the %table.field% and %...%
		///syntax that the application DLL does to denote a table, field, and value that the
		///database controller should autoincriment. Due to system limitations assigning the next
		///value to a given identity field has to be done differently for different databases.<br/>
		///This method adjusts the given SQL string for use with a database that doesn't seem to be
		///able to accept the above notation.<br/>
		///We can 'usually' do this by just finding the identity field in question and dropping it from
		///the SQL statment. Since the "identity field" is in reality already a database field we just
		///have to drop it from our insert statement and the database will take care of everything.
		///</remarks>
  		public bool AutoincrementSubstitution (string SQL, out string newSQL, out string identityField, out string table)
		{
			// newSQL starts as the input, so on failure callers receive the statement unchanged.
			newSQL 	= SQL;
			GroupCollection fieldNames, fieldValues;
			if (!GetGroups (SQL, out table, out fieldNames, out fieldValues, out identityField)){
				return false;
			}
			//	Since we're not going to actually assign it to the identity field when we execute our
			//	command we have to null it out of the command string before we execute it.  The next line
			//	does this.  This is necessary because applications use the %...% syntax to denote this
			//	field, but a database like MSSQL doesn't accept this logic...
			newSQL	= SQL.Replace (fieldNames[1].Value, "").Replace(fieldValues[1].Value, "");
			// Replace removes every occurrence of the matched text, not just the first one.
			return true;
		}

		///<summary>
		///Get a properly formed insert SQL statment for an identity field and its key.
		///</summary>
		///<param name="SQL">Current SQL statement how it's known</param>
		///<param name="newSQL">'out' parameter for new SQL statement</param>
		///<param name="identityField">'out' parameter for identity field</param>
		///<param name="table">'out' parameter for operative table</param>
		///<returns>
		///Returns a boolean value indicating success or failure of the method call.
		///</returns>
		///<remarks>
		///What is going on here is we no longer seem to be able to use the %table.field% and %...%
		///syntax that the application DLL does to denote a table, field, and value that the
		///database controller should autoincriment. Due to system limitations assigning the next
		///value to a given identity field has to be done differently for different databases.<br/>
		///This method adjusts the given SQL string for use with a database that doesn't seem to be
		///able to accept the above notation.<br/>
		///We can do this by taking the next value from the sequence and assigning it to the identity
		///field, then we do a 'regular' insert into the DB.
		///</remarks>
  		public bool SequenceSubstitution (string SQL, long seqValue, out string newSQL, out string identityField, out string table)
		{
			newSQL 	= SQL;
			GroupCollection fieldNames, fieldValues;
			if (!GetGroups (SQL, out table, out fieldNames, out fieldValues, out identityField)){
				return false;
			}
			//	Replace the %field% token with the plain field name and the %% placeholder with the
			//	sequence value, since a database like MSSQL doesn't accept the %...% syntax.
			newSQL	= SQL.Replace (fieldNames [2].Value, fieldNames [3].Value).Replace (fieldValues[3].Value, seqValue.ToString ());
			return true;
		}

		///<summary>
		///<para>Retrieves the field names and field values RegExp Groups from the given SQL.</para>
		///</summary>
		///<param name="SQL">The SQL string to look for groups in</param>
		///<param name="table">The name of the SQL table with the identity field</param>
		///<param name="fieldNameGroups">Regex GroupsCollection containing the field names</param>
		///<param name="fieldValueGroups">Regex GroupsCollection containing the field value placeholders</param>
		///<returns>
		///Returns a boolean value indicating success or failure of the method call.  In case of an error
		///any returns will contain null values.
		///</returns>
		protected bool GetGroups (string SQL, out string table, out GroupCollection fieldNameGroups, out GroupCollection fieldValueGroups, out string identityField)
		{
			// These outputs are preset so they are assigned even when the name lookup fails.
			fieldValueGroups = null;
			identityField = "";
			if (!GetFieldNameGroups (SQL, out table, out fieldNameGroups)){
				return false;
			}
			// The identity field is taken from the name match before the value match runs, so it
			// is set even when the value match fails.
			identityField = fieldNameGroups [3].Value;
			// The table is found again here, giving the same value as the name lookup.
			return GetFieldValueGroups (SQL, out table, out fieldValueGroups);
		}
		///<summary>
		///Retrieves RegExp Groups from the given SQL for field names.
		///</summary>
		///<param name="SQL">The SQL string to look for groups in</param>
		///<returns>A boolean value indicating success or failure of the method call</returns>
		///<remarks>
		///On success the groups and table out parameters will be set to the values
		///obtained from the given SQL.
		///<br/>
		///The SQL string is assumed to be a valid SQL statement.
		///</remarks>
		protected bool GetFieldNameGroups (string SQL, out string table, out GroupCollection groups)
		{
			return GetFieldGroups (SQL, fieldNameGroupRegex, out table, out groups);
		}
		///<summary>
		///Retrieves RegExp Groups from the given SQL for field values.
		///</summary>
		///<param name="SQL">The SQL string to look for groups in</param>
		///<returns>A boolean value indicating success or failure of the method call</returns>
		///<remarks>
		///On success the groups and table out parameters will be set to the values
		///obtained from the given SQL.
		///<br/>
		///The SQL string is assumed to be a valid SQL statement.
		///</remarks>
		protected bool GetFieldValueGroups (string SQL, out string table, out GroupCollection groups)
		{
			return GetFieldGroups (SQL, fieldValueGroupRegex, out table, out groups);
		}
		///<summary>
		///Retrieves RegExp Groups from the given SQL
		///</summary>
		///<param name="SQL">The SQL string to look for groups in</param>
		///<returns>A boolean value indicating success or failure of the method call</returns>
		///<remarks>
		///On success the groups and table out parameters will be set to the values
		///obtained from the given SQL.
		///<br/>
		///The SQL string is assumed to be a valid SQL statement.
		///</remarks>
		protected bool GetFieldGroups (string SQL, Regex[] fieldGroupRegex, out string table, out GroupCollection groups)
		{
			Match	m;
			table = "";
			// The table match is case-insensitive on INTO and takes the first word after it.
			m = intoRegex.Match(SQL);
			if (m.Success){
				table	= m.Groups [1].Value;
			}
			// Regexes are tried in order and the first success wins, so more specific forms (a
			// lone field, first, last) must stay ahead of the looser general pattern.
			foreach (Regex r in fieldGroupRegex){
				m = r.Match (SQL);
				if (m.Success) {
					groups = m.Groups;
					return true;
				}
			}

			// On failure groups is null, and callers must not index into it.
			groups = null;
			return false;
		}

		#region Internals

		///<summary>
		///Regular expression used to match table in insert statement.
		///</summary>
		private	static Regex		intoRegex		= new Regex (@"[Ii][Nn][Tt][Oo][\s]+([\w]+)");

		///<summary>
		///Regular expressions used to match Field names in insert statement.
		///</summary>
		private	static Regex []	fieldNameGroupRegex	= new Regex [] { //  groups: 1 the whole field entry, 2 the %field% token, 3 the field name
								new Regex (@"[\(](([\s]*%([\w]+)%[\s]*))[\)]"),
								new Regex (@"[\(](([\s]*%([\w]+)%[\s]*)[,][\s]*)"),
								new Regex (@"([\s]*[,]([\s]*%([\w]+)%[\s]*))[\)]"),
								new Regex (@"(([\s]*%([\w]+)%[\s]*)[,][\s]*)")
							   };

		///<summary>
		///Regular expressions used to match field values in insert statement.
		///</summary>
		///<remarks>
		///<para>
		///These regular expressions are designed to act upon the value side of an SQL insert
		///statement, matching the %% placeholder for the identity value.
		///</para>
		///</remarks>
		private	static Regex []	fieldValueGroupRegex	= new Regex [] { // groups: 1 the whole value entry, 2 the placeholder with whitespace, 3 the %% placeholder
								new Regex (@"[\(](([\s]*(%%)[\s]*))[\)]"),
								new Regex (@"[\(](([\s]*(%%)[\s]*)[,][\s]*)"),
								new Regex (@"([\s]*[,]([\s]*(%%)[\s]*))[\)]"),
								new Regex (@"(([\s]*(%%)[\s]*)[,][\s]*)")
							   };

		#endregion
	}
}
