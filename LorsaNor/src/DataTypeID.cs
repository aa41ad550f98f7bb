using System;
using LorsaNor;
namespace LorsaNor {
	/// <summary>
	/// Type of data.
	/// </summary>
	public struct DataTypeID : IDInt, IEquatable<DataTypeID> {
		/// <summary>
		/// Construct with ID value.
		/// </summary>
		/// <param name="value">Value referencing a data type.</param>
		public DataTypeID(long value) {
			this.value	= value;
		}

		/// <summary>
		/// Construct with enum.
		/// </summary>
		/// <param name="value">Enum version refering to the data type.</param>
		public DataTypeID(ENUM_DATA_TYPE value) {
			// Convert.ToInt64 takes the enum's underlying number, so DataTypeID(ENUM_DATA_TYPE)
			// equals a DataTypeID built from that same long.
			this.value	= Convert.ToInt64 (value);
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
		/// Is this equal to the other data type ID.
		/// </summary>
		/// <param name="other">The other data type ID.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public bool Equals (DataTypeID other) {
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
				return (this == (DataTypeID) o);
			} catch {
				return false;
			}
		}

		/// <summary>
		/// String value for this DataTypeID.
		/// </summary>
		/// <returns>A string value.</returns>
		public override string ToString() {
			return value.ToString();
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
		/// Equality operator.
		/// </summary>
		/// <param name="a">A data type ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(DataTypeID a, DataTypeID b) {
			return (a.IDValue == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A data type ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(DataTypeID a, DataTypeID b) {
			return (a.IDValue != b.IDValue);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A data type ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(DataTypeID a, long b) {
			// Comparison with a long works in both operand orders.
			return (a.IDValue == b);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A data type ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(DataTypeID a, long b) {
			return (a.IDValue != b);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A data type ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator == (long a, DataTypeID b) {
			return (a == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A data type ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(long a, DataTypeID b) {
			return (a != b.IDValue);
		}

		/// <summary>
		/// Less than operator.
		/// </summary>
		/// <param name="a">A data type id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <(DataTypeID a, long b) {
			// Ordering is only against a long.
			return (a.IDValue < b);
		}

		/// <summary>
		/// Less than or equal to operator.
		/// </summary>
		/// <param name="a">A data type ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <=(DataTypeID a, long b) {
			return (a.IDValue <= b);
		}

		/// <summary>
		/// Greater than operator.
		/// </summary>
		/// <param name="a">A data type id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >(DataTypeID a, long b) {
			return (a.IDValue > b);
		}

		/// <summary>
		/// Greater than or equal to operator.
		/// </summary>
		/// <param name="a">A data type ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >=(DataTypeID a, long b) {
			return (a.IDValue >= b);
		}

		///<summary>
		///ID value of this DataTypeID.
		///</summary>
		public readonly long		value;
	}
}
