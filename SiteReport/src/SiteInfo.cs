/*
 * Gives read-only access to one site's fields taken from a SiteDef, and in its constructor builds
 * a UnitInfo for each unit that the connection's cache returns for that site id. Load failures are
 * logged rather than thrown, so a partly or wholly failed load still yields an object with fewer
 * units or none.
 */
using System;
using System.Collections.Generic;
using LorsaNor;


namespace SiteReport
{
    class SiteInfo
    {
        private SiteDef _siteDef;
        
        public string Description
        {
            get { return _siteDef.description; }
        }

        public string ManholeNumber
        {
            get { return _siteDef.manholeNumber; }
        }

        public string Comments
        {
            get { return _siteDef.comments; }
        }

        public string Address
        {
            get { return _siteDef.address; }
        }

        public double Latitude
        {
            get { return _siteDef.latitude; }
        }

        public double Longitude
        {
            get { return _siteDef.longitude; }
        }

        public double Altitude
        {
            get { return _siteDef.altitude; }
        }

        public Int32 Timezone
        {
            get { return _siteDef.timezone; }
        }

        public List<UnitInfo> UnitInfo { get; private set; }

        public SiteInfo(IDatabaseConnection conn, SiteDef siteDef)
        {
            _siteDef = siteDef;
            // The list is created before any lookup, so UnitInfo is never null, even if every load
            // fails.
            UnitInfo = new List<UnitInfo>();
            try
            {
                foreach (UnitDef unitDef in conn.Cache.GetUnitsBySiteID(null, siteDef.id))
                {
                    // The inner try keeps one failing unit from stopping the rest: its UnitInfo
                    // constructor error is logged with the unit id, and the loop goes on to the
                    // next unit.
                    try
                    {
                        UnitInfo.Add(new UnitInfo(conn, unitDef));
                    }
                    catch (Exception ex)
                    {
                        Utility.Logger.LogError("Cannot load unit " + unitDef.id + ": " + ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Utility.Logger.LogError("Cannot load units for site " + siteDef.id + ": " + ex);
            }
        }        
    }
}
