/*
 * Describes a selected configuration: its ID, renamable name, sites and read-only flag, plus
 * lookup of one data set by site, unit and data set IDs.
 */
using LorsaNor;

namespace Telnovex.UI
{
	public interface IConfigurationSelection
	{
		long ConfigurationID { get; }
		string ConfigurationName { get; set; }
		SiteSelection[] Sites { get; }
		bool ReadOnly { get; }

		IDataSetSelection Find(SiteID siteID, UnitID unitID, DataSetID dataSetID);
	}
}
