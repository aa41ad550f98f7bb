/*
 * Pairs a node type with an Int64 id; INodePointerCreator builds such pairs.
 */
using System;


namespace LorsaNor
{	
	#region Interfaces required
	public interface INodePointerCreator
	{
		INodeIDPointer Create(ENUM_NODE_TYPE_EX nodeType, Int64 id);
	};


	public interface INodeIDPointer
	{
		ENUM_NODE_TYPE_EX NodeType { get; }
		Int64 IDValue { get; }
	};
	#endregion
}
