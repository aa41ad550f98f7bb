using System;
using LorsaNor;
namespace LorsaNor {
	/// <summary>
	/// Site ID.
	/// </summary>
	public struct SiteID : IDInt, INodeIDPointer, IEquatable<SiteID> {
		/// <summary>
		/// Construct with ID value.
		/// </summary>
		/// <param name="value">The value of this site ID.</param>
		public SiteID(long value) {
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
		/// Is this equal to the other site ID.
		/// </summary>
		/// <param name="other">The other site ID.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public bool Equals (SiteID other) {
			return this.value == other.value;
		}

		/// <summary>
		/// Is this equal to another object.
		/// </summary>
		/// <param name="o">The other object.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public override bool Equals(object o) {
			try {
				// A failed unboxing cast throws, and the catch turns it into false; a boxed SiteID
				// compares by value.
				return (this == (SiteID) o);
			} catch {
				return false;
			}
		}

		/// <summary>
		/// Gets the hash code for this object.
		/// </summary>
		/// <returns>The hash code.</returns>
		public override int GetHashCode () {
			// The hash follows the long value, so it agrees with Equals.
			return value.GetHashCode();
		}

		/// <summary>
		/// String value for this Site ID.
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
				return ENUM_NODE_TYPE_EX.NODE_TYPE_SITE;
			}
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A site ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(SiteID a, SiteID b) {
			// Ordering operators take a long on the right only, so two SiteIDs cannot be compared
			// with < directly.
			return (a.IDValue == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A site ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(SiteID a, SiteID b) {
			return (a.IDValue != b.IDValue);
		}

		/// <summary>
		/// Less than operator.
		/// </summary>
		/// <param name="a">A site id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <(SiteID a, long b) {
			return (a.IDValue < b);
		}

		/// <summary>
		/// Less than or equal to operator.
		/// </summary>
		/// <param name="a">A site ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <=(SiteID a, long b) {
			return (a.IDValue <= b);
		}

		/// <summary>
		/// Greater than operator.
		/// </summary>
		/// <param name="a">The site ID.</param>
		/// <param name="b">The number.</param>
		/// <returns>Truth.</returns>
		public static bool operator >(SiteID a, long b) {
			return (a.IDValue > b);
		}

		/// <summary>
		/// Greater than or equal to operator.
		/// </summary>
		/// <param name="a">A site ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >=(SiteID a, long b) {
			return (a.IDValue >= b);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A site ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator == (long a, SiteID b) {
			// The mixed long overloads let an ID be compared with sentinels such as -1 without
			// reaching for .value.
			return (a == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A site ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(long a, SiteID b) {
			return (a != b.IDValue);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A site ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(SiteID a, long b) {
			return (a.IDValue == b);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A site ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(SiteID a, long b) {
			return (a.IDValue != b);
		}

		///<summary>
		///ID value of this SiteID.
		///</summary>
		public readonly long		value;
	}
}
