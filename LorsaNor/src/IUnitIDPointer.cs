/*
 * Pairs a UNIT_TYPE with an Int64 id; IUnitPointerCreator builds such pairs.
 */
using System;

namespace LorsaNor
{	
	#region Interfaces required
	public interface IUnitPointerCreator
	{
		IUnitIDPointer Create(UNIT_TYPE unitType, System.Int64 id);
	};


	public interface IUnitIDPointer
	{
		UNIT_TYPE UnitType { get; }
		System.Int64 IDValue { get; }
	};
	#endregion
}
