using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
	/// <summary>
	/// A single register definition of a device section.
	/// </summary>
	public class RegisterDef : IEquatable<RegisterDef>
	{
		#region fields
		/// <summary>
		/// Ranges enforced at construction: index 0 to 20, register address 1 to 49999, byte order
		/// 0 or 1, unit index 0 to 4096. Data size and both scale values are not range-checked.
		/// </summary>
		private int index_;
		private int registerAdd_;
		private int dataSize_;
		private int byteOrder_;
		private int unitIndex_;
		private double scaleMult_;
		private double scaleOffset_;
		/// <summary>
		/// Not part of Equals or GetHashCode, so a modified register still equals an unmodified one
		/// with the same values.
		/// </summary>
		private bool isModified_;
		#endregion //fields

		public RegisterDef()
		{
			Clear();
		}
		/// <summary>
		/// Fields are assigned first and then checked. An out-of-range argument is rejected by
		/// Validate.CheckRange after assignment.
		/// </summary>
		public RegisterDef(int index, int registerAdd, int dataSize, int byteOrder,
			int unitIndex, double scaleMult, double scaleOffset)
		{
			index_ = index;
			registerAdd_ = registerAdd;
			dataSize_ = dataSize;
			byteOrder_ = byteOrder;
			unitIndex_ = unitIndex;
			scaleMult_ = scaleMult;
			scaleOffset_ = scaleOffset;
			isModified_ = false;

			Validate.CheckRange(index_, 0, 20);
			Validate.CheckRange(registerAdd_, 1, 49999);
			Validate.CheckRange(byteOrder_, 0, 1);
			Validate.CheckRange(unitIndex_, 0, 4096);
		}
		/// <summary>
		/// Copy constructor
		/// </summary>
		public RegisterDef(RegisterDef r)
		{
			index_ = r.index_;
			registerAdd_ = r.registerAdd_;
			dataSize_ = r.dataSize_;
			byteOrder_ = r.byteOrder_;
			unitIndex_ = r.unitIndex_;
			scaleMult_ = r.scaleMult_;
			scaleOffset_ = r.scaleOffset_;
			isModified_ = r.isModified_;
		}

		#region Generic
		/// <summary>
		/// The address defaults to 1 because 0 is outside the allowed range of 1 to 49999.
		/// </summary>
		private void Clear()
		{
			index_ = 0;
			registerAdd_ = 1;
			dataSize_ = 0;
			byteOrder_ = 0;
			unitIndex_ = 0;
			scaleMult_ = 0.0;
			scaleOffset_ = 0.0;
			isModified_ = false;
		}
		#endregion //Generic

		#region property
		public bool IsModified
		{
			get { return isModified_; }
			set { isModified_ = value; }
		}
		public int Index
		{
			get { return index_; }
			set
			{
				Validate.CheckRange(value, 0, 20);
				if (value != index_)
				{
					index_ = value;
					IsModified = true;
				}
			}
		}
		public int RegisterAddress
		{
			get { return registerAdd_; }
			set
			{
				Validate.CheckRange(value, 1, 49999);
				if (value != registerAdd_)
				{
					registerAdd_ = value;
					IsModified = true;
				}
			}
		}
		public int DataSize
		{
			get { return dataSize_; }
			set
			{
				if (value != dataSize_)
				{
					dataSize_ = value;
					IsModified = true;
				}
			}
		}
		public int ByteOrder
		{
			get { return byteOrder_; }
			set
			{
				Validate.CheckRange(value, 0, 1);
				if (value != byteOrder_)
				{
					byteOrder_ = value;
					IsModified = true;
				}
			}
		}
		public int UnitIndex
		{
			get { return unitIndex_; }
			set
			{
				Validate.CheckRange(value, 0, 4096);
				if (value != unitIndex_)
				{
					unitIndex_ = value;
					IsModified = true;
				}
			}
		}
		public double ScaleMult
		{
			get { return scaleMult_; }
			set
			{
				if (value != scaleMult_)
				{
					scaleMult_ = value;
					IsModified = true;
				}
			}
		}
		public double ScaleOffset
		{
			get { return scaleOffset_; }
			set
			{
				if (value != scaleOffset_)
				{
					scaleOffset_ = value;
					IsModified = true;
				}
			}
		}
		#endregion //property

		#region equality
		/// <summary>
		/// Scale values are compared exactly with double.Equals, which treats NaN as equal to NaN.
		/// </summary>
		public bool Equals(RegisterDef other)
		{
			//Check whether the compared object is null.
			if (ReferenceEquals(other, null)) return false;

			//Check whether the fields are equal.
			return index_.Equals(other.index_)
				&& registerAdd_.Equals(other.registerAdd_)
				&& dataSize_.Equals(other.dataSize_)
				&& byteOrder_.Equals(other.byteOrder_)
				&& unitIndex_.Equals(other.unitIndex_)
				&& scaleMult_.Equals(other.scaleMult_)
				&& scaleOffset_.Equals(other.scaleOffset_);
		}
		public override bool Equals(object obj)
		{
			RegisterDef r = obj as RegisterDef;
			return r != null && Equals(r);
		}
		/// <summary>
		/// Uses "is null" rather than == null, because == on RegisterDef would call this operator
		/// again and recurse without end.
		/// </summary>
		public static bool operator ==(RegisterDef a, RegisterDef b)
		{
			// If both are null, or both are same instance, return true.
			if (ReferenceEquals(a, b))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if (a is null)
			{
				return false;
			}
			if (b is null)
			{
				return false;
			}

			// Return true if the fields match:
			return a.Equals(b);
		}
		public static bool operator !=(RegisterDef a, RegisterDef b)
		{
			return !(a == b);
		}
		/// <summary>
		/// Built from the same fields as Equals; the modified flag is left out, so the hash does
		/// not change when a register is only flagged.
		/// </summary>
		public override int GetHashCode()
		{
			return index_.GetHashCode() ^
				registerAdd_.GetHashCode() ^
				dataSize_.GetHashCode() ^
				byteOrder_.GetHashCode() ^
				unitIndex_.GetHashCode() ^
				scaleMult_.GetHashCode() ^
				scaleOffset_.GetHashCode();
		}
		#endregion equality
	}

	/// <summary>
	/// Represents a !DEV1 and !DEV2 sections.
	/// This format is used by legacy projects
	/// </summary>
	public abstract class SysProcSection_MB_DEV : SysProcSectionBase
	{
		#region fields
		/// <summary>
		/// This must be calculated and stored in a backing field
		/// because Section names are constant.
		/// </summary>
		private string secName_;
		/// <summary>
		/// Protected so the DEV1 and DEV2 Clone overrides can pass them back into the base
		/// constructor.
		/// </summary>
		protected int address_;
		protected string deviceName_;
		protected int retryLimit_;
		protected int retryInterval_;
		protected ModifiedList<RegisterDef> devRegisters_ = new ModifiedList<RegisterDef>();
		#endregion //fields
		public SysProcSection_MB_DEV(string sectionName)
		{
			secName_ = sectionName;
			Clear();
		}
		/// <summary>
		/// Each register is copied with the copy constructor, so the new section does not share
		/// RegisterDef objects with the source list. The list's own flag is then cleared, but each
		/// copied register keeps its IsModified value. A null deviceName throws on Length.
		/// </summary>
		public SysProcSection_MB_DEV(string sectionName, int address, string deviceName, int retryLimit, int retryInterval,
			ModifiedList<RegisterDef> devRegisters)
		{
			secName_ = sectionName;

			address_ = address;
			deviceName_ = deviceName;
			retryLimit_ = retryLimit;
			retryInterval_ = retryInterval;

			//clone the registers
			foreach(RegisterDef r in devRegisters) devRegisters_.Add(new RegisterDef(r));
			//set the modified flag
			devRegisters_.IsModified = false;

			Validate.CheckRange(address_, 1, 247);
			Validate.CheckRange(retryLimit_, 1, 10);
			Validate.CheckRange(deviceName_.Length, 0, 24);
		}

		#region Generic
		/// <summary>
		/// Must implement here and not as a readonly field to call override
		/// </summary>
		public override string SectionName { get { return secName_; } }
		/// <summary>
		/// Layout: the name line, then "address,name,retry limit,retry interval", then one line per
		/// register. Register lines are read until the end of the string or the next '!' section
		/// marker.
		/// </summary>
		internal override void Parse(string file, ref int offset)
		{
			// A new list is created first, so parsed registers never append to those already held.
			devRegisters_ = new ModifiedList<RegisterDef>();

			ParseSectionName(file, ref offset);
			ParseNL(file, ref offset);

			address_ = ParseInt(file, ref offset);
			Validate.CheckRange(address_, 1, 247);
			ParseComma(file, ref offset);
			// The device name is limited to 24 characters, matching the constructor check.
			deviceName_ = ParseQStr(file, ref offset, 24);
			ParseComma(file, ref offset);
			retryLimit_ = ParseInt(file, ref offset);
			Validate.CheckRange(retryLimit_, 1, 10);
			ParseComma(file, ref offset);
			retryInterval_ = ParseInt(file, ref offset);
			ParseNL(file, ref offset);
			//read the registers
			int count = 0;
			// A do loop, so at least one register line is always parsed, even when the next
			// character is already a section marker.
			do
			{
				int index = ParseInt(file, ref offset);
				ParseComma(file, ref offset);
				int registerAdd = ParseInt(file, ref offset);
				ParseComma(file, ref offset);
				int dataSize = ParseInt(file, ref offset);
				ParseComma(file, ref offset);
				int byteOrder = ParseInt(file, ref offset);
				ParseComma(file, ref offset);
				int unitIndex = ParseInt(file, ref offset);
				ParseComma(file, ref offset);
				double scaleMult = ParseDataValue(file, ref offset);
				ParseComma(file, ref offset);
				double scaleOffset = ParseDataValue(file, ref offset);
				ParseNL(file, ref offset);

				devRegisters_.Add(
					new RegisterDef(index, registerAdd, dataSize, byteOrder,
						unitIndex, scaleMult, scaleOffset));
				// The loop stops after 21 registers. The CheckRange after the loop then rejects a
				// count of 21, so at most 20 registers are accepted.
				count++;
				//check for end of string, then next section marker
				if (offset == file.Length || file[offset] == '!') break; //end of file string reached
			}
			while (count < 21);
			Validate.CheckRange(count, 0, 20);
			devRegisters_.IsModified = false;
		}
		/// <summary>
		/// Sealed because the constructor calls it. It replaces the register list instead of
		/// emptying it, so any references held elsewhere to the old list are left unchanged.
		/// </summary>
		public sealed override void Clear()
		{
			address_ = 1;
			deviceName_ = "";
			retryLimit_ = 1;
			retryInterval_ = 0;
			devRegisters_ = new ModifiedList<RegisterDef>();
		}
		/// <summary>
		/// Creating the read-only list caused an infinite loop in the setter
		/// so this is tested by looping over all registers
		/// </summary>
		public override bool IsModified
		{
			// The section counts as modified if its own flag, the list flag, or any single
			// register's flag is set. Every register is visited on each read.
			get
			{
				//check the base properties and the settings list
				bool result = isModified_ || devRegisters_.IsModified;
				//now check the settings themselves
				foreach (RegisterDef r in devRegisters_)
				{
					result |= r.IsModified;
				}
				return result;
			}
			// Assigning false, for example after saving, clears all three levels at once.
			// Assigning true marks every register as well.
			set
			{
				//set the base class
				isModified_ = value;
				//set the modified flag in the list
				devRegisters_.IsModified = value;
				//set the modified flag of each item
				foreach (RegisterDef r in devRegisters_)
				{
					r.IsModified = value;
				}
			}
		}
		#endregion //Generic

		#region Property
		public int Address
		{
			get { return address_; }
			set
			{
				Validate.CheckRange(value, 1, 247);
				if (value != address_)
				{
					address_ = value;
					IsModified = true;
				}
			}
		}
		public string DeviceName
		{
			get { return deviceName_; }
			set
			{
				Validate.CheckRange(value.Length, 0, 24);
				if (value != deviceName_)
				{
					deviceName_ = value;
					IsModified = true;
				}
			}
		}
		public int RetryLimit
		{
			get { return retryLimit_; }
			set
			{
				Validate.CheckRange(value, 1, 10);
				if (value != retryLimit_)
				{
					retryLimit_ = value;
					IsModified = true;
				}
			}
		}
		public int RetryInterval
		{
			get { return retryInterval_; }
			set
			{
				if (value != retryInterval_)
				{
					retryInterval_ = value;
					IsModified = true;
				}
			}
		}
		/// <summary>
		/// The list object is new, but the RegisterDef objects are added as given. Later edits made
		/// through the caller's references therefore show up in this section. A null value throws
		/// in the foreach.
		/// </summary>
		public ModifiedList<RegisterDef> DevRegisters
		{
			get { return devRegisters_; }
			set
			{
				//A shallow copy will get the same object so the new list
				//will always be the same as the old one
				if (value != devRegisters_)
				{
					//must create a new ModifiedList to avoid
					//copying IsModified
					devRegisters_ = new ModifiedList<RegisterDef>();
					foreach (RegisterDef r in value)
					{
						devRegisters_.Add(r);
					}
					IsModified = true;
				}
			}
		}
		#endregion //property

		/// <summary>
		/// Formats for writing to file.
		/// </summary>
		public override string ToString()
		{
			// Registers are written in list order. Both scale values go through
			// FormatDataValueSingle, so they are written in that format rather than as raw
			// doubles.
			string result = SectionName + "\n"
				+ address_.ToString() + ","
				+ ConfigFormat.FormatQStr(deviceName_) + ","
				+ retryLimit_.ToString() + ","
				+ retryInterval_.ToString() + "\n";
			foreach (RegisterDef r in devRegisters_)
			{
				result += r.Index.ToString() + ","
					+ r.RegisterAddress.ToString() + ","
					+ r.DataSize.ToString() + ","
					+ r.ByteOrder.ToString() + ","
					+ r.UnitIndex.ToString() + ","
					+ ConfigFormat.FormatDataValueSingle(r.ScaleMult) + ","
					+ ConfigFormat.FormatDataValueSingle(r.ScaleOffset) + "\n";
			}
			return result;
		}

		#region equality
		/// <summary>
		/// The section name is part of the comparison, so a DEV1 and a DEV2 section with identical
		/// content are unequal.
		/// </summary>
		public static bool operator ==(SysProcSection_MB_DEV a, SysProcSection_MB_DEV b)
		{
			if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;
			if (a.SectionName == b.SectionName &&
				a.address_ == b.address_ &&
				a.deviceName_ == b.deviceName_ &&
				a.retryLimit_ == b.retryLimit_ &&
				a.retryInterval_ == b.retryInterval_ &&
				UnorderedEqual(a.devRegisters_, b.devRegisters_)) return true;
			return false;
		}
		public static bool operator !=(SysProcSection_MB_DEV a, SysProcSection_MB_DEV b)
		{
			return !(a == b);
		}
		public override bool Equals(object obj)
		{
			if (!(obj is SysProcSection_MB_DEV))
			{
				return false;
			}
			return this == (SysProcSection_MB_DEV)obj;
		}
		public override int GetHashCode()
		{
			return SectionName.GetHashCode() ^
				address_.GetHashCode() ^
				deviceName_.GetHashCode() ^
				retryLimit_.GetHashCode() ^
				retryInterval_.GetHashCode() ^
				devRegisters_.GetHashCode();
		}
		#endregion //equality
	}

	/// <summary>
	/// Represents a !DEV1 section.
	/// This format is used by legacy projects
	/// </summary>
	public class SysProcSection_MB_DEV1 : SysProcSection_MB_DEV
	{
		/// <summary>
		/// Cross-compiler section name.
		/// </summary>
		public SysProcSection_MB_DEV1()
			: base("!MB_DEV1") { }
		/// <summary>
		/// Copies the contents of the parameters
		/// </summary>
		public SysProcSection_MB_DEV1(int address, string deviceName, int retryLimit, int retryInterval,
			ModifiedList<RegisterDef> devRegisters) : base("!MB_DEV1", address, deviceName, retryLimit, retryInterval, devRegisters) { }
		/// <summary>
		/// The base constructor copies each register, so the clone can be edited without touching
		/// this section. The copied registers keep their modified flags.
		/// </summary>
		public override SysProcSectionBase Clone()
		{
			return new SysProcSection_MB_DEV1( address_, deviceName_, retryLimit_, retryInterval_, devRegisters_);
		}
	}
	/// <summary>
	/// Represents a !DEV2 section.
	/// This format is used by legacy projects
	/// </summary>
	public class SysProcSection_MB_DEV2 : SysProcSection_MB_DEV
	{
		/// <summary>
		/// Cross-compiler section name.
		/// </summary>
		public SysProcSection_MB_DEV2()
			: base("!MB_DEV2") { }
		/// <summary>
		/// Copies the contents of the parameters
		/// </summary>
		public SysProcSection_MB_DEV2(int address, string deviceName, int retryLimit, int retryInterval,
			ModifiedList<RegisterDef> devRegisters) : base("!MB_DEV2", address, deviceName, retryLimit, retryInterval, devRegisters) { }
		public override SysProcSectionBase Clone()
		{
			return new SysProcSection_MB_DEV2( address_, deviceName_, retryLimit_, retryInterval_, devRegisters_);
		}
	}
}
