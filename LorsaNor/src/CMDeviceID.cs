using System;
using LorsaNor;
namespace LorsaNor {
	/// <summary>
	/// Identifies a CM/Ralvovex device.
	/// </summary>
	public struct CMDeviceID : IDInt, INodeIDPointer, IUnitIDPointer, IEquatable<CMDeviceID> {
		/// <summary>
		/// Construct with ID value.
		/// </summary>
		/// <param name="value">The value of this device ID.</param>
		public CMDeviceID(long value) {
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
		public bool Equals (CMDeviceID other) {
			return this.value == other.value;
		}

		/// <summary>
		/// Is this equal to another object.
		/// </summary>
		/// <param name="o">The other object.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public override bool Equals(object o) {
			try {
				// A failed cast or null goes to the catch and returns false, so a DeviceID with an
				// equal number is never equal to this.
				return (this == (CMDeviceID) o);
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
			// The type tags are constants; only the value varies between instances.
			get {
				return UNIT_TYPE.CMDEVICE;
			}
		}

		/// <summary>
		/// The node type of this node ID pointer.
		/// </summary>
		public ENUM_NODE_TYPE_EX NodeType {
			get {
				return ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE;
			}
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(CMDeviceID a, CMDeviceID b) {
			// There are no == or != overloads taking a long, so compare against a number through
			// .value.
			return (a.IDValue == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(CMDeviceID a, CMDeviceID b) {
			return (a.IDValue != b.IDValue);
		}

		/// <summary>
		/// Less than operator.
		/// </summary>
		/// <param name="a">A device id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <(CMDeviceID a, long b) {
			return (a.IDValue < b);
		}

		/// <summary>
		/// Less than or equal to operator.
		/// </summary>
		/// <param name="a">A device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <=(CMDeviceID a, long b) {
			return (a.IDValue <= b);
		}

		/// <summary>
		/// Greater than operator.
		/// </summary>
		/// <param name="a">A device id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >(CMDeviceID a, long b) {
			return (a.IDValue > b);
		}

		/// <summary>
		/// Greater than or equal to operator.
		/// </summary>
		/// <param name="a">A device ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >=(CMDeviceID a, long b) {
			return (a.IDValue >= b);
		}

		///<summary>
		///ID value of this DeviceID.
		///</summary>
		public readonly long		value;
	}
}
