using System.Linq;
using LorsaNor;

namespace DatabaseTransfer
{
    /// <summary>
    /// Utilities specific to DatabaseTransfer.
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Attempts to find site name in the SiteDef struct based on a siteID.
        /// </summary>
        /// <param name="db">The database the site is in.</param>
        /// <param name="site">The siteID.</param>
        /// <returns>Descrived site name.</returns>
        public static string SiteNameFromSiteId( IDatabase db
                                               , SiteID    site ) {
            // Filters the Site read by SiteID; the read runs with no transaction, so it sees only
            // committed rows.
            var qps = new QueryProperties();
            qps.Add( QueryProperty.ID, site );
            var sqlClause = new Site( db.Connection );
            var result = sqlClause.Read( (IDatabaseTransaction)null, qps );
            // Returns null, not an empty string, when no site matches the SiteID.
            return result.FirstOrDefault()?.description;
        }
    }
}
