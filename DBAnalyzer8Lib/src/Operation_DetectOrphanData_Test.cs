/*
 * Reports Data rows whose DataSetID, UnitID or ParentID points at no existing data set, unit or
 * Data row, and changes nothing. The three queries run one after another, each hit is logged with
 * its Data ID, and any hit makes Run return false.
 */
using System;
using System.Data;
using LorsaNor;

namespace DBAnalyzer8Lib
{
	/// <summary>
	/// Detect unreferenced data set info
	/// </summary>
	public class Operation_DetectOrphanData_Test : OperationBase, IOperation
	{
		public Operation_DetectOrphanData_Test()
			: base("ORPD", "Look for unreferenced (orphaned) database data elements")
		{ }

		public bool Run(IDatabaseConnection conn, Logger log)
		{
			bool result = true;
			string sql = "SELECT ID FROM Data WHERE DataSetID NOT IN " +
				"(SELECT uilDataSetID FROM tblDataSets)";

			// Look for dataset references to non-existant data sets
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Data ID {0} does not reference a known data set", id);
					result = false;
				}
			}

			// Look for data references to non-existant units
			sql = "SELECT ID FROM Data WHERE UnitID NOT IN (SELECT ID FROM Units)";
			// A Data row can match more than one query and is then logged once per query.
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Data ID {0} does not reference a known unit", id);
					result = false;
				}
			}

			// Detect data/parent references to non-existant data points
			sql = "SELECT ID FROM Data WHERE ParentID NOT IN (SELECT ID FROM Data)";
			using (IDataReader reader = conn.CreateSQLCommand(sql).ExecuteReader(null))
			{
				while (reader.Read())
				{
					long id = Convert.ToInt64(reader["ID"]);
					log.Log("Data ID {0} references a parent data point that does not exist", id);
					result = false;
				}
			}

			// True only when all three queries returned no rows.
			return result;
		}
	}
}
