using System;
using LorsaNor;
namespace LorsaNor {
	/// <summary>
	/// Identifies a module.
	/// </summary>
	public struct ModuleID : IDInt, INodeIDPointer, IUnitIDPointer, IEquatable<ModuleID> {
		/// <summary>
		/// Construct with ID value.
		/// </summary>
		/// <param name="value">The value of this module ID.</param>
		public ModuleID(long value) {
			this.value	= value;
		}

		/// <summary>
		/// The ID value.
		/// </summary>
		public long IDValue {
			get {
				return value;
			}
		}

		/// <summary>
		/// Is this equal to the other module ID.
		/// </summary>
		/// <param name="other">The other module ID.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public bool Equals (ModuleID other) {
			return this.value == other.value;
		}

		/// <summary>
		/// Is this equal to another object.
		/// </summary>
		/// <param name="o">The other object.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public override bool Equals(object o) {
			try {
				// Unboxing fails for anything that is not a boxed ModuleID, and that case returns
				// false.
				return (this == (ModuleID) o);
			} catch {
				return false;
			}
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode () {
			// The hash follows the value, consistent with Equals.
			return value.GetHashCode();
		}

		/// <summary>
		/// String value for this ModuleID.
		/// </summary>
		/// <returns>A string value.</returns>
		public override string ToString() {
			return value.ToString();
		}

		/// <summary>
		/// The type of unit if the unit ID pointer is initialized.
		/// </summary>
		public UNIT_TYPE UnitType {
			// Unit and node type tags are constant; they let interface-typed callers tell a module
			// apart from other IDs with the same number.
			get {
				return UNIT_TYPE.MODULE;
			}
		}

		/// <summary>
		/// The node type of this node ID pointer.
		/// </summary>
		public ENUM_NODE_TYPE_EX NodeType {
			get {
				return ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE;
			}
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A module ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(ModuleID a, ModuleID b) {
			// There are no == or != overloads taking a long; compare against a number through
			// .value.
			return (a.IDValue == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A module ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(ModuleID a, ModuleID b) {
			return (a.IDValue != b.IDValue);
		}

		/// <summary>
		/// Less than operator.
		/// </summary>
		/// <param name="a">A module id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <(ModuleID a, long b) {
			return (a.IDValue < b);
		}

		/// <summary>
		/// Less than or equal to operator.
		/// </summary>
		/// <param name="a">A module ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <=(ModuleID a, long b) {
			return (a.IDValue <= b);
		}

		/// <summary>
		/// Greater than operator.
		/// </summary>
		/// <param name="a">A module id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >(ModuleID a, long b) {
			return (a.IDValue > b);
		}

		/// <summary>
		/// Greater than or equal to operator.
		/// </summary>
		/// <param name="a">A module ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >=(ModuleID a, long b) {
			return (a.IDValue >= b);
		}

		///<summary>
		///ID value of this ModuleID.
		///</summary>
		public readonly long		value;
	}
}
