/*
 * Two enums: what a filter applies to, and whether filtering is active.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using BrasaVia;

namespace Telnovex.UI
{
	public enum FilteredIdEnum
	{
		NO_FILTER = 0,
		FILTER_ON_DATA_SET,
		FILTER_ON_DATA_TYPE
	}

	public enum FilterStateEnum
	{
		/// <summary>
		/// Zero, so a default-initialized FilterStateEnum reads as UNKNOWN.
		/// </summary>
		UNKNOWN = 0,
		FILTERED,
		UNFILTERED
	}
}
