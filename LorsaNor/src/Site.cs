/*
 * Manages rows of the Sites table and answers questions about a site's data. Creating a site
 * checks for a duplicate description, inserts a row to get its ID and then sets the description
 * through a parameter. Create, Update and Delete clear the connection cache's site entries first
 * so that later cache lookups reread them. Read maps one row to a SiteDef and is shared by the
 * filtered query and the unit lookup. dataSetsOfSite walks units to their data sets, and
 * siteHasRecentData checks those data sets for data since a given time.
 */
using System.Collections.Generic;
using System.Data;
using Utility;
using System;

namespace LorsaNor
{
    public class Site : CRUDBase
    {
        /// <summary>
        /// Sites can be filtered by ID or by exact description.
        /// </summary>
        protected override QueryAttr[] Attrs
        {
            get
            {
                return new QueryAttr[]{
                        new QueryAttr(QueryProperty.ID, "ID", " = %"),
                        new QueryAttr(QueryProperty.DESCRIPTION, "Description", " = %")
                    };
            }
        }

        public Site(IDatabaseConnection conn) : base(conn, "Sites") { }

        public SiteID Create(IDatabaseTransaction transaction, string description)
        {
            // Invalidation comes first, so it happens even if the duplicate check then throws.
            conn.Cache.Invalidate_Sites();
            try
            {
                // Check for an existing site with the same name
                if (Count(transaction, new QueryProperties(QueryProperty.DESCRIPTION, description)) > 0)
                {
                    throw new System.ArgumentException("A site with the same name already exists");
                }

                // The row is inserted with a NULL description to get its ID first; the description
                // is then bound as a parameter in an update within the same transaction.
                long id = conn.CreateIdentityCommand("INSERT INTO Sites (%ID%, Description) VALUES (%%, NULL)")
                    .Execute(transaction);
                string p = conn.FormatParameter("descParam");
                ISQLCommand cmd = conn.CreateSQLCommand("UPDATE Sites SET Description=" + p + " WHERE ID=" + id);
                cmd.AddString(p, description);
                cmd.ExecuteNonQuery(transaction);
                return new SiteID(id);
            }
            catch (Exception e)
            {
                // Any failure, including the duplicate, is logged and then rethrown unchanged.
                Logger.LogError(e);
                throw;
            }
        }
        /// <summary>
        /// Column names must match the aliases used by GetSiteFromUnitID; numeric columns go
        /// through Convert, which throws on a database null.
        /// </summary>
        public SiteDef Read(IDataReader r)
        {
            SiteDef sd = new SiteDef();
            sd.id = new SiteID(Convert.ToInt64(r["ID"]));
            sd.description = Convert.ToString(r["Description"]);
            sd.address = Convert.ToString(r["Address"]);
            sd.latitude = Convert.ToDouble(r["Latitude"]);
            sd.longitude = Convert.ToDouble(r["Longitude"]);
            sd.altitude = Convert.ToDouble(r["Altitude"]);
            sd.timezone = Convert.ToInt32(r["Timezone"]);
            sd.manholeNumber = Convert.ToString(r["ManholeNumber"]);
            sd.comments = Convert.ToString(r["Comments"]);
            return sd;

        }

        public SiteDef[] Read(IDatabaseTransaction trans, QueryProperties qp)
        {
            try
            {
                Dictionary<string, string> fieldToParam = new Dictionary<string, string>();
                ISQLCommand cmd = conn.CreateSQLCommand("SELECT * FROM Sites"
                    + GetWhere(qp, ref fieldToParam) + " ORDER BY ID");
                AddParameters(cmd, fieldToParam);
                using (IDataReader r = cmd.ExecuteReader(trans))
                {
                    List<SiteDef> l = new List<SiteDef>();
                    while (r.Read())
                    {
                        l.Add(Read(r));
                    }
                    return l.ToArray();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        public void Update(IDatabaseTransaction trans, SiteDef s)
        {
            conn.Cache.Invalidate_Sites();
            // A null string becomes the SQL literal NULL and gets no parameter; otherwise a named
            // parameter is bound below. With comments null and the rest set, the statement ends in
            // Comments = NULL and three strings are bound.
            string descriptionParam = (s.description == null ? "NULL" : conn.FormatParameter("stringparam1"));
            string addressParam = (s.address == null ? "NULL" : conn.FormatParameter("stringparam2"));
            string manholeNumberParam = (s.manholeNumber == null ? "NULL" : conn.FormatParameter("stringparam3"));
            string commentsParam = (s.comments == null ? "NULL" : conn.FormatParameter("stringparam4"));

            string str = "UPDATE Sites SET "
                + "Description" + " = " + descriptionParam + ", "
                + "Address" + " = " + addressParam + ", "
                + "Latitude" + " = " + conn.FormatDouble(s.latitude) + ", "
                + "Longitude" + " = " + conn.FormatDouble(s.longitude) + ", "
                + "Timezone" + " = " + s.timezone + ", "
                + "Altitude" + " = " + conn.FormatDouble(s.altitude) + ", "
                + "ManholeNumber" + " = " + manholeNumberParam + ", "
                + "Comments" + " = " + commentsParam
                + " WHERE ID = " + s.id;

            ISQLCommand cmd = conn.CreateSQLCommand(str);

            // These checks must match the null tests above so that each placeholder in the SQL has
            // exactly one bound value.
            if (s.description != null) cmd.AddString(descriptionParam, s.description);
            if (s.address != null) cmd.AddString(addressParam, s.address);
            if (s.manholeNumber != null) cmd.AddString(manholeNumberParam, s.manholeNumber);
            if (s.comments != null) cmd.AddString(commentsParam, s.comments);

            cmd.ExecuteNonQuery(trans);
        }

        public SiteDef GetSiteFromUnitID(IDatabaseTransaction trans, UnitID unitID)
        {
            try
            {
                // Joins Units to Sites by SiteID and aliases each column to the name Read expects.
                using (IDataReader r = conn.CreateSQLCommand("SELECT " +
                "Sites.ID AS ID, " +
                "Sites.Description AS Description, " +
                "Sites.Address AS Address, " +
                "Sites.Latitude AS Latitude, " +
                "Sites.Longitude AS Longitude, " +
                "Sites.Altitude AS Altitude, " +
                "Sites.Timezone AS Timezone, " +
                "Sites.ManholeNumber AS ManholeNumber, " +
                "Sites.Comments AS Comments " +
                " FROM Sites, Units WHERE Sites.ID = Units.SiteID AND Units.ID = " + unitID).ExecuteReader(trans))
                {
                    // A unit with no site row gives an empty SiteDef rather than null or an
                    // exception.
                    return r.Read() ? Read(r) : new SiteDef();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                throw;
            }
        }

        public override void Delete(IDatabaseTransaction trans, QueryProperties qp)
        {
            conn.Cache.Invalidate_Sites();
            base.Delete(trans, qp);
        }

        public List<DataSetID> dataSetsOfSite(IDatabaseTransaction trans, SiteID siteID)
        {
            List<DataSetID> toReturn = new List<DataSetID>();
            // Follows data sets to their system processes, those to units and units to this site;
            // the result is sorted by data set ID.
            using (IDataReader r = conn.CreateSQLCommand("SELECT uilDataSetID as ID" +
                " FROM tblDataSets, tblSysProcs, Units" +
                " WHERE tblDataSets.uilSysProcID = tblSysProcs.uilSysProcID AND tblSysProcs.UnitID = Units.ID AND Units.SiteID = "
                + siteID + " ORDER BY uilDataSetID").ExecuteReader(trans))
            {
                while (r.Read())
                {
                    toReturn.Add(new DataSetID(Convert.ToInt64(r["ID"])));
                }
            }
            return toReturn;
        }

        public bool siteHasRecentData(IDatabaseTransaction trans, SiteID siteID, DateTime sinceWhen)
        {
            // Runs one COUNT query per data set, stopping at the first with a row at or after
            // sinceWhen; a site with no data sets gives false.
            foreach (DataSetID d in dataSetsOfSite(trans, siteID))
            {
                if (Convert.ToInt32(conn.CreateSQLCommand("SELECT COUNT(*) FROM Data WHERE DataSetID = " + d
                    + " AND AcquisitionTime >= " + conn.FormatDate(sinceWhen)).ExecuteScalar(trans)) > 0) return true;
            }

            return false;
        }
    }
}
