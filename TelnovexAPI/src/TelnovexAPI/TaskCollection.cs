namespace TelnovexAPI
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The scheduled tasks below a parent node.
	/// </summary>
	internal partial class TaskCollection : TaskCollection2
	{
		private Database m_database;
		private Transaction m_transaction;
		private LorsaNor.NodeID m_parentNodeID;

		internal TaskCollection(IObjectMetadata initData, ref LorsaNor.NodeID parentNodeID)
			: base(initData.GetNewObjectState(typeof(TaskCollection), parentNodeID))
		{
			m_parentNodeID = parentNodeID;
		}

		/// <summary>
		/// Tasks are loaded as the child node definitions of the parent node, inside the metadata's
		/// current transaction.
		/// </summary>
		protected override LorsaNor.NodeDef[] GetKeyArray()
		{
			LorsaNor.NodeDef[] returnArray;
			List<LorsaNor.NodeDef> childList = (new LorsaNor.COmegaNode(Metadata.Connection)).GetChildren(this.Metadata.Transaction,
				this.m_parentNodeID);

			// Copies the list into an array of exactly its size; with no children the result is
			// empty, not null.
			returnArray = new LorsaNor.NodeDef[childList.Count];
			childList.CopyTo(returnArray);

			return returnArray;
		}
	}
}
