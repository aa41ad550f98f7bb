using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;

using Utility;

namespace LorsaNor
{
    /// <summary>
    /// This class provides access to SiteInfo table in FieldLink database.
    /// </summary>
    public class SiteInfo : CRUDBase
    {
        /// <summary>
        /// Initialize data members
        /// </summary>
        /// <param name="conn">Database connection object.</param>
        public SiteInfo(IDatabaseConnection conn)
            : base(conn, "SiteInfo")
        {
        }

        /// <summary>
        /// Define table's attributes
        /// </summary>
        protected override QueryAttr[] Attrs
        {
            get
            {
                // Only ID and Filename can be used as filters in Read; any other query property
                // has no column mapping in this table.
                return new QueryAttr[]
                {
                    new QueryAttr(QueryProperty.ID, "ID", " = %"),
                    new QueryAttr(QueryProperty.FILENAME, "Filename", " = %"),
                };
            }
        }

        /// <summary>
        /// This method inserts a row to the database
        /// </summary>
        /// <param name="trans">Database transaction object</param>
        /// <param name="siteID">Site the new row belongs to</param>
        public long Create(IDatabaseTransaction trans, SiteID siteID)
        {
            // %ID% and %% are the identity placeholders handled by CreateIdentityCommand. The new
            // row starts with an empty filename and no data, to be filled in later by Update.
            string sql = "INSERT INTO SiteInfo (%ID%, SiteID, Filename, Data) VALUES (%%, " + siteID.ToString() + ", '', NULL)";
            IIdentityCommand cmd = conn.CreateIdentityCommand(sql);
            // Returns the value produced by the identity command, which the caller uses as the new
            // row's ID.
            return cmd.Execute(trans);
        }

        /// <summary>
        /// Construct the result list from a data reader
        /// </summary>
        /// <param name="r">Data reader</param>
        /// <returns>SiteInfoDef reference</returns>
        private SiteInfoDef[] Read(IDataReader r)
        {
            // An empty result set yields an empty array, never null.
            List<SiteInfoDef> list = new List<SiteInfoDef>();
            while (r.Read())
            {
                SiteInfoDef element;
                element = new SiteInfoDef();
                element.id = Convert.ToInt64(r["ID"]);
                if (!r.IsDBNull(3))
                {
                    // A GetBytes call with a null buffer returns the field length, so the blob is
                    // sized first and then copied in a second call.
                    element.data = new byte[r.GetBytes(3, 0, null, 0, int.MaxValue)];
                    r.GetBytes(3, 0, element.data, 0, element.data.Length);
                }
                // Convert.ToString turns a DBNull filename into an empty string.
                element.filename = Convert.ToString(r["Filename"]);
                element.site_id = Convert.ToInt64(r["SiteID"]);
                list.Add(element);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Read the SiteInfo table given query properties. If you want to get th BS Image in
        /// SiteInfo table. The query property should have this property, "ID=1".  
        /// </summary>
        /// <param name="trans">Database transaction object</param>
        /// <param name="qp">Query properties.</param>
        /// <returns>SiteInfoDef reference</returns>
        public SiteInfoDef[] Read(IDatabaseTransaction trans, QueryProperties qp)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // Filter values are collected as parameters by GetWhere and bound below. ORDER BY ID
            // returns rows in ascending ID order.
            ISQLCommand cmd = conn.CreateSQLCommand("SELECT * FROM SiteInfo " + GetWhere(qp, ref parameters) + " ORDER BY ID");
            AddParameters(cmd, parameters);

            using (IDataReader r = cmd.ExecuteReader(trans))
            {
                return Read(r);
            }
        }


        /// <summary>
        /// This method updates a row to the database
        /// </summary>
        /// <param name="trans">Database transaction object</param>
        /// <param name="s">SiteInfoDef object reference</param>
        public void Update(IDatabaseTransaction trans, SiteInfoDef s)
        {
            string blobparamname = conn.FormatParameter("blobparam");
            string filenameparamname = conn.FormatParameter("filenameparam");
            // When s.data is null, Data is written as NULL, so updating with no data clears any
            // stored blob.
            string sql = "UPDATE SiteInfo SET " +
                "SiteID = " + s.site_id.ToString() + ", " +
                "Data = " + (s.data == null ? "NULL" : blobparamname) + ", " +
                "Filename = " + filenameparamname +
                " WHERE ID = " + s.id.ToString();
            ISQLCommand c = conn.CreateSQLCommand(sql);
            // Add OLE Object. Note that this can only be specified during updates
            if (s.data != null)
            {
                c.AddBlob(blobparamname, s.data);
            }
            // A null filename is stored as an empty string, matching the value Create inserts.
            c.AddString(filenameparamname, s.filename ?? "");
            c.ExecuteNonQuery(trans);
        }
    }
}
