using System;
using LorsaNor;
namespace LorsaNor {
	/// <summary>
	/// Identifies a device.
	/// </summary>
	public struct DeviceID : IDInt, INodeIDPointer, IUnitIDPointer, IEquatable<DeviceID> {
		/// <summary>
		/// Construct with ID value.
		/// </summary>
		/// <param name="value">The value of this device ID.</param>
		public DeviceID(long value) {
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
		/// Is this equal to the other device ID.
		/// </summary>
		/// <param name="other">The other device ID.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public bool Equals (DeviceID other) {
			return this.value == other.value;
		}

		/// <summary>
		/// Is this equal to another object.
		/// </summary>
		/// <param name="o">The other object.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public override bool Equals(object o) {
			try {
				// Unboxing fails for null or for another ID struct, even one holding the same
				// number, and that case returns false.
				return (this == (DeviceID) o);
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
		/// String value for this DeviceID.
		/// </summary>
		/// <returns>A string value.</returns>
		public override string ToString() {
			return value.ToString();
		}

		/// <summary>
		/// The type of unit if the unit ID pointer is initialized.
		/// </summary>
		public UNIT_TYPE UnitType {
			// The same struct serves as both a unit pointer and a node pointer; UnitType and
			// NodeType are fixed constants.
			get {
				return UNIT_TYPE.DEVICE;
			}
		}

		/// <summary>
		/// The node type of this node ID pointer.
		/// </summary>
		public ENUM_NODE_TYPE_EX NodeType {
			get {
				return ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE;
			}
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(DeviceID a, DeviceID b) {
			// DeviceID has no overloads that mix in a long for == or !=, so id == -1 does not
			// compile; compare .value instead.
			return (a.IDValue == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(DeviceID a, DeviceID b) {
			return (a.IDValue != b.IDValue);
		}

		/// <summary>
		/// Less than operator.
		/// </summary>
		/// <param name="a">A device id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <(DeviceID a, long b) {
			return (a.IDValue < b);
		}

		/// <summary>
		/// Less than or equal to operator.
		/// </summary>
		/// <param name="a">A device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <=(DeviceID a, long b) {
			return (a.IDValue <= b);
		}

		/// <summary>
		/// Greater than operator.
		/// </summary>
		/// <param name="a">A device id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >(DeviceID a, long b) {
			return (a.IDValue > b);
		}

		/// <summary>
		/// Greater than or equal to operator.
		/// </summary>
		/// <param name="a">A device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >=(DeviceID a, long b) {
			return (a.IDValue >= b);
		}

		///<summary>
		///ID value of this DeviceID.
		///</summary>
		public readonly long		value;
	}
}
