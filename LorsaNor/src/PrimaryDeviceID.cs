using System;
namespace LorsaNor {
	/// <summary>
	/// Identifies a primary device.
	/// </summary>
	public struct PrimaryDeviceID : IDInt, IEquatable<PrimaryDeviceID> {
		/// <summary>
		/// Construct with ID value.
		/// </summary>
		/// <param name="value">The value of this primary device ID.</param>
		public PrimaryDeviceID(long value) {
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
		/// Is this equal to the other primary device ID.
		/// </summary>
		/// <param name="other">The other primary device ID.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public bool Equals (PrimaryDeviceID other) {
			return this.value == other.value;
		}

		/// <summary>
		/// String value for this primary device ID.
		/// </summary>
		/// <returns>A string value.</returns>
		public override string ToString() {
			return value.ToString();
		}

		/// <summary>
		/// Is this equal to another object.
		/// </summary>
		/// <param name="o">The other object.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public override bool Equals(object o) {
			try {
				// A failed cast, or null, returns false rather than throwing.
				return (this == (PrimaryDeviceID) o);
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
		/// Equality operator.
		/// </summary>
		/// <param name="a">A primary device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(PrimaryDeviceID a, PrimaryDeviceID b) {
			// There are no == or != overloads taking a long; compare against a number through
			// .value.
			return (a.IDValue == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A primary device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(PrimaryDeviceID a, PrimaryDeviceID b) {
			return (a.IDValue != b.IDValue);
		}

		/// <summary>
		/// Less than operator.
		/// </summary>
		/// <param name="a">A primary device id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <(PrimaryDeviceID a, long b) {
			// Ordering is only against a long.
			return (a.IDValue < b);
		}

		/// <summary>
		/// Less than or equal to operator.
		/// </summary>
		/// <param name="a">A primary device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <=(PrimaryDeviceID a, long b) {
			return (a.IDValue <= b);
		}

		/// <summary>
		/// Greater than operator.
		/// </summary>
		/// <param name="a">A primary device id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >(PrimaryDeviceID a, long b) {
			return (a.IDValue > b);
		}

		/// <summary>
		/// Greater than or equal to operator.
		/// </summary>
		/// <param name="a">A primary device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >=(PrimaryDeviceID a, long b) {
			return (a.IDValue >= b);
		}

		///<summary>
		///ID value of this PrimaryDeviceID.
		///</summary>
		public readonly long		value;
	}
}
