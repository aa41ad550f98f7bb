/*
 * Exposes a selected data set's ID, name and type, plus a settable Boxed flag.
 */
using LorsaNor;

namespace Telnovex.UI
{
	public interface IDataSetSelection
	{
		DataSetID DataSetID { get; }
		string DataSetName { get; }
		DataTypeID DataTypeID { get; }
		string DataTypeName { get; }
		bool Boxed { get; set; }
	}
}
