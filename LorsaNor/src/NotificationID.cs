using System;
using LorsaNor;
namespace LorsaNor {
	/// <summary>
	/// ID pointing to a notification.
	/// </summary>
	public struct NotificationID : IDInt, IEquatable<NotificationID> {
		/// <summary>
		/// Construct with ID value.
		/// </summary>
		/// <param name="value">The value of this notification ID.</param>
		public NotificationID(long value) {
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
		/// Is this equal to the other notification ID.
		/// </summary>
		/// <param name="other">The other notification ID.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public bool Equals (NotificationID other) {
			return this.value == other.value;
		}

		/// <summary>
		/// Is this equal to another object.
		/// </summary>
		/// <param name="o">The other object.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public override bool Equals(object o) {
			try {
				// A failed cast throws, and the catch turns it into false, so this never throws
				// for a foreign type or null.
				return (this == (NotificationID) o);
			} catch {
				return false;
			}
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode () {
			// The hash is taken from the wrapped long, so it matches Equals.
			return value.GetHashCode();
		}

		/// <summary>
		/// String value for this NotificationID.
		/// </summary>
		/// <returns>A string value.</returns>
		public override string ToString() {
			return value.ToString();
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A notification ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(NotificationID a, NotificationID b) {
			// Only the numeric value takes part in equality.
			return (a.IDValue == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A notification ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(NotificationID a, NotificationID b) {
			return (a.IDValue != b.IDValue);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A notification ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator == (long a, NotificationID b) {
			// The long overloads allow direct checks against sentinel values such as -1.
			return (a == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A notification ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(long a, NotificationID b) {
			return (a != b.IDValue);
		}

		/// <summary>
		/// Less than operator.
		/// </summary>
		/// <param name="a">A notification id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <(NotificationID a, long b) {
			// Ordering is defined only against a long, not between two NotificationIDs.
			return (a.IDValue < b);
		}

		/// <summary>
		/// Less than or equal to operator.
		/// </summary>
		/// <param name="a">A notification ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <=(NotificationID a, long b) {
			return (a.IDValue <= b);
		}

		/// <summary>
		/// Greater than operator.
		/// </summary>
		/// <param name="a">A notification id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >(NotificationID a, long b) {
			return (a.IDValue > b);
		}

		/// <summary>
		/// Greater than or equal to operator.
		/// </summary>
		/// <param name="a">A notification ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >=(NotificationID a, long b) {
			return (a.IDValue >= b);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A notification ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(NotificationID a, long b) {
			return (a.IDValue == b);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A notification ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(NotificationID a, long b) {
			return (a.IDValue != b);
		}

		///<summary>
		///ID value of this NotificationID.
		///</summary>
		public readonly long		value;
	}
}
