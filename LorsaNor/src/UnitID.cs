using System;
using LorsaNor;
namespace LorsaNor {
	/// <summary>
	/// The ID of a unit.
	/// </summary>
	public struct UnitID : IDInt, IEquatable<UnitID> {
		/// <summary>
		/// Construct with ID value.
		/// </summary>
		/// <param name="value">This unit's ID.</param>
		public UnitID(long value) {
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
		/// Is this equal to the other unit ID.
		/// </summary>
		/// <param name="other">The other unit ID.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public bool Equals (UnitID other) {
			return this.value == other.value;
		}

		/// <summary>
		/// Is this equal to another object.
		/// </summary>
		/// <param name="o">The other object.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public override bool Equals(object o) {
			try {
				// Any object that is not a boxed UnitID, null included, makes the cast throw, and
				// the result is false.
				return (this == (UnitID) o);
			} catch {
				return false;
			}
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode () {
			// Equal values give equal hashes, as dictionary keys require.
			return value.GetHashCode();
		}

		/// <summary>
		/// String value for this UnitID.
		/// </summary>
		/// <returns>A string value.</returns>
		public override string ToString() {
			return value.ToString();
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A unit ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(UnitID a, UnitID b) {
			// Equality depends only on the numeric value; no type tag is compared.
			return (a.IDValue == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A unit ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(UnitID a, UnitID b) {
			return (a.IDValue != b.IDValue);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A unit ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator == (long a, UnitID b) {
			// These overloads make comparisons such as id == -1 work in either operand order.
			return (a == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A unit ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(long a, UnitID b) {
			return (a != b.IDValue);
		}

		/// <summary>
		/// Less than operator.
		/// </summary>
		/// <param name="a">A unit id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <(UnitID a, long b) {
			return (a.IDValue < b);
		}

		/// <summary>
		/// Less than or equal to operator.
		/// </summary>
		/// <param name="a">A unit ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <=(UnitID a, long b) {
			return (a.IDValue <= b);
		}

		/// <summary>
		/// Greater than operator.
		/// </summary>
		/// <param name="a">A unit id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >(UnitID a, long b) {
			return (a.IDValue > b);
		}

		/// <summary>
		/// Greater than or equal to operator.
		/// </summary>
		/// <param name="a">A unit ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >=(UnitID a, long b) {
			return (a.IDValue >= b);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A unit ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(UnitID a, long b) {
			return (a.IDValue == b);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A unit ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(UnitID a, long b) {
			return (a.IDValue != b);
		}

		///<summary>
		///ID value of this UnitID.
		///</summary>
		public readonly long		value;
	}
}
