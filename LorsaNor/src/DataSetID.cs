using System;
using LorsaNor;
namespace LorsaNor {
	/// <summary>
	/// ID referring to a data set maintained by a device.
	/// </summary>
	[Serializable]
	public struct DataSetID : IDInt, INodeIDPointer, IEquatable<DataSetID> {
		/// <summary>
		/// Construct with ID value.
		/// </summary>
		/// <param name="value">the value of this data set ID.</param>
		public DataSetID(long value) {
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
		/// Is this equal to the other data set ID.
		/// </summary>
		/// <param name="other">The other data set ID.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public bool Equals (DataSetID other) {
			return this.value == other.value;
		}

		/// <summary>
		/// Is this equal to another object.
		/// </summary>
		/// <param name="o">The other object.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public override bool Equals(object o) {
			try {
				// A failed cast, or null, returns false rather than throwing.
				return (this == (DataSetID) o);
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
		/// String value for this DataSetID.
		/// </summary>
		/// <returns>A string value.</returns>
		public override string ToString() {
			return value.ToString();
		}

		/// <summary>
		/// The node type of this node ID pointer.
		/// </summary>
		public ENUM_NODE_TYPE_EX NodeType {
			get {
				// The node type is constant, so a data set ID is distinguished from other IDs only
				// through this tag.
				return ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET;
			}
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A data set ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(DataSetID a, DataSetID b) {
			return (a.IDValue == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A data set ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(DataSetID a, DataSetID b) {
			return (a.IDValue != b.IDValue);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A data set ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator == (long a, DataSetID b) {
			// The long overloads cover both operand orders, so comparisons against sentinels need
			// no .value.
			return (a == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A data set ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(long a, DataSetID b) {
			return (a != b.IDValue);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A data set ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(DataSetID a, long b) {
			return (a.IDValue == b);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A data set ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(DataSetID a, long b) {
			return (a.IDValue != b);
		}

		/// <summary>
		/// Less than operator.
		/// </summary>
		/// <param name="a">A data set ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <(DataSetID a, long b) {
			// Ordering is only against a long; two DataSetIDs cannot be compared with < directly.
			return (a.IDValue < b);
		}

		/// <summary>
		/// Less than or equal to operator.
		/// </summary>
		/// <param name="a">A data set ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <=(DataSetID a, long b) {
			return (a.IDValue <= b);
		}

		/// <summary>
		/// Greater than operator.
		/// </summary>
		/// <param name="a">A data set ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >(DataSetID a, long b) {
			return (a.IDValue > b);
		}

		/// <summary>
		/// Greater than or equal to operator.
		/// </summary>
		/// <param name="a">A data set ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >=(DataSetID a, long b) {
			return (a.IDValue >= b);
		}

		///<summary>
		///ID value of this DataSetID.
		///</summary>
		public readonly long		value;
	}
}
