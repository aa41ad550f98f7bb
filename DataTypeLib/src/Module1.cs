namespace DataTypeLib
{
	/// <summary>
	/// Helpers of DataTypeLib that MDataType calls.
	/// </summary>
	internal static class Module1
	{
		/// <summary>
		/// Unit names come from device files, the registry and callers' text boxes: a missing name
		/// becomes "" and blanks around it are dropped. Aliases ("m3/s" for "m3s") are resolved
		/// afterwards by CLookUps.FindDataUnit through the DataUnitNames table.
		/// </summary>
		internal static string RemapUnits(string strUnits)
		{
			return (strUnits ?? "").Trim();
		}
	}
}
