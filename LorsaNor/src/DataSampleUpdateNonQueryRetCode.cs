namespace LorsaNor
{
	/// <summary>
	/// What the data sample writers return when a sample was written: the one row an INSERT or
	/// UPDATE affects.
	/// </summary>
	public enum DataSampleUpdateNonQueryRetCode
	{
		OK = 1
	}
}
