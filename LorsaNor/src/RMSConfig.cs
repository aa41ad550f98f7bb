/*
 * Reads and writes rows of the RMSConfig table, each a name, a column sort string and a permanent
 * flag keyed by ID. Create inserts placeholder strings to get the new ID and then sets the real
 * strings through bound parameters. Update rewrites all three columns of one row. Read filters by
 * ID or Name and returns rows in ID order.
 */
using System.Collections.Generic;
using System.Data;
using System;

namespace LorsaNor
{
    public class RMSConfig : CRUDBase
    {
        public RMSConfig(IDatabaseConnection conn) : base(conn, "RMSConfig") { }

        public long Create(IDatabaseTransaction trans, string name, string columnSort, bool isPermanent)
        {
            // Name and ColumnSort start as empty strings and are overwritten just below in the
            // same transaction.
            long id = conn.CreateIdentityCommand("INSERT INTO RMSConfig (%ID%, Name, ColumnSort, IsPermanent) VALUES (%%, '', '', " + conn.FormatBoolean(isPermanent) + ")").Execute(trans);
            string pName = conn.FormatParameter("nameParam");
            string pSort = conn.FormatParameter("columnSortParam");
            ISQLCommand cmd = conn.CreateSQLCommand("UPDATE RMSConfig SET Name = " + pName + ", ColumnSort = " + pSort + " WHERE ID = " + id);
            // A null name or sort is stored as an empty string, here and in Update.
            cmd.AddString(pName, name ?? "");
            cmd.AddString(pSort, columnSort ?? "");
            cmd.ExecuteNonQuery(trans);
            return id;
        }

        protected override QueryAttr[] Attrs
        {
            get
            {
                return new QueryAttr[]{
                        new QueryAttr(QueryProperty.ID, "ID", " = %"),
                        new QueryAttr(QueryProperty.NAME, "Name", " = %")
                    };
            }
        }

        public RMSConfigDef[] Read(IDatabaseTransaction trans, QueryProperties qp)
        {
            Dictionary<string, string> fieldToParam = new Dictionary<string, string>();
            // The accepted filters are those in Attrs, ID and Name, each compared with equality.
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT * FROM RMSConfig " + GetWhere(qp, ref fieldToParam) + " ORDER BY ID");
            AddParameters(cmd, fieldToParam);
            List<RMSConfigDef> configDefs = new List<RMSConfigDef>();
            using (IDataReader reader = cmd.ExecuteReader(trans))
            {
                while (reader.Read())
                {
                    RMSConfigDef config = new RMSConfigDef();
                    config.id = Convert.ToInt64(reader["ID"]);
                    config.name = Convert.ToString(reader["Name"]);
                    config.columnSort = Convert.ToString(reader["ColumnSort"]);
                    // IsPermanent goes through Convert.ToBoolean, so if it is stored as a number,
                    // any nonzero value maps to true.
                    config.isPermanent = Convert.ToBoolean(reader["IsPermanent"]);
                    configDefs.Add(config);
                }
            }
            return configDefs.ToArray();
        }

        public void Update(IDatabaseTransaction trans, RMSConfigDef d)
        {
            string pName = conn.FormatParameter("nameParam");
            string pSort = conn.FormatParameter("columnSortParam");
            // Every column is written, so d must carry all current values, not only the changed
            // ones.
            ISQLCommand cmd = conn.CreateSQLCommand("UPDATE RMSConfig SET Name = " + pName + ", ColumnSort = " + pSort + ", IsPermanent = " + conn.FormatBoolean(d.isPermanent) + " WHERE ID = " + d.id);
            cmd.AddString(pName, d.name ?? "");
            cmd.AddString(pSort, d.columnSort ?? "");
            cmd.ExecuteNonQuery(trans);
        }
    }
}
