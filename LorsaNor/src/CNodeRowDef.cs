namespace LorsaNor
{
	/// <summary>
	/// Column ordinals of a row of "SELECT * FROM Nodes" (ID, Name, Sequence, NodeIsPermanent,
	/// Type, Pointer, ParentID, as every schema creates the table).
	/// </summary>
	public static class CNodeRowDef
	{
		public const int ID = 0;
		public const int ParentID = 6;
	}
}
