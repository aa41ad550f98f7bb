/*
 * Wraps a SiteDef whose ToString shows its description, while the whole SiteDef stays reachable
 * through the property.
 */
using LorsaNor;

namespace SiteReport
{
    public class SiteBoxItem
    {
        public SiteDef SiteDef { get; private set; }
        public SiteBoxItem(SiteDef siteDef)
        {
            SiteDef = siteDef;
        }

        public override string ToString()
        {
            return SiteDef.description;
        }
    }
}
