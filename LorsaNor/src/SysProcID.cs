using System;
namespace LorsaNor {
	/// <summary>
	/// Identifies a particular system's process.
	/// </summary>
	public struct SysProcID : IDInt, IEquatable<SysProcID> {
		/// <summary>
		/// Construct with ID value.
		/// </summary>
		/// <param name="value">This system process' ID.</param>
		public SysProcID(long value) {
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
		/// Is this equal to the other system process ID.
		/// </summary>
		/// <param name="other">The other system process ID.</param>
		/// <returns>True if yes, false otherwise.</returns>
		public bool Equals (SysProcID other) {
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
				return (this == (SysProcID) o);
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
		/// Get string version of the process ID.
		/// </summary>
		/// <returns>The string version.</returns>
		public override string ToString() {
			return value.ToString();
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A system process ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(SysProcID a, SysProcID b) {
			return (a.IDValue == b.IDValue);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A system process ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(SysProcID a, SysProcID b) {
			return (a.IDValue != b.IDValue);
		}

		/// <summary>
		/// Equality operator.
		/// </summary>
		/// <param name="a">A system process ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if equal.</returns>
		public static bool operator ==(SysProcID a, long b) {
			// Only the SysProcID-on-the-left form is defined for long, so -1 == id does not
			// compile while id == -1 does.
			return (a.IDValue == b);
		}

		/// <summary>
		/// Inequality operator.
		/// </summary>
		/// <param name="a">A system process ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>True if not equal.</returns>
		public static bool operator !=(SysProcID a, long b) {
			return (a.IDValue != b);
		}

		/// <summary>
		/// Less than operator.
		/// </summary>
		/// <param name="a">A system process id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <(SysProcID a, long b) {
			// Ordering is only against a long.
			return (a.IDValue < b);
		}

		/// <summary>
		/// Less than or equal to operator.
		/// </summary>
		/// <param name="a">A system process ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator <=(SysProcID a, long b) {
			return (a.IDValue <= b);
		}

		/// <summary>
		/// Greater than operator.
		/// </summary>
		/// <param name="a">A system process id.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >(SysProcID a, long b) {
			return (a.IDValue > b);
		}

		/// <summary>
		/// Greater than or equal to operator.
		/// </summary>
		/// <param name="a">A system process ID.</param>
		/// <param name="b">The other.</param>
		/// <returns>Truth.</returns>
		public static bool operator >=(SysProcID a, long b) {
			return (a.IDValue >= b);
		}

		///<summary>
		///ID value of this SysProcID.
		///</summary>
		public readonly long		value;
	}
}
