/*
 * Models one !MANN section as a channel shape and its values. The shape is one of four text
 * tokens. Two values are common to every shape, and the rest depend on the shape. Parse reads the
 * section from a text buffer at a running offset: the shape token, the two common values, then
 * only the values that the shape uses. ToString writes the same layout back, so the two methods
 * must change together. Setters raise IsModified only when the value changes. Equality and hashing
 * use all nine fields.
 */
using ConfigManagementSPALib;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
	/// <summary>
	/// Represents a !MANN section
	/// </summary>
	public class SysProcSection_MANN : SysProcSectionBase
	{
		#region fields
		/// <summary>
		/// One of ROUND, U-CHAN, RECT, TRAP
		/// </summary>
		private EnumMannType mannType_;
		/// <summary>
		/// Only the fields for the current shape are read or written. The others keep whatever they
		/// held before.
		/// </summary>
		private DataItem roughness_;
		private DataItem slope_;
		private DataItem roundData_;
		private DataItem uChanData_;
		private DataItem rectData_;
		private DataItem topWidth_;
		private DataItem bottomWidth_;
		/// <summary>
		/// Height is only valid for TRAP channels
		/// </summary>
		private DataItem height_;
		#endregion //fields

		/// <summary>
		/// Starts from the Clear defaults: ROUND, with a new DataItem in every slot.
		/// </summary>
		public SysProcSection_MANN()
		{
			Clear();
		}
		public SysProcSection_MANN(
			EnumMannType mannType,
			DataItem roughness,
			DataItem slope,
			DataItem roundData,
			DataItem uChanData,
			DataItem rectData,
			DataItem topWidth,
			DataItem bottomWidth,
			DataItem height)
		{
			mannType_ = mannType;
			roughness_ = roughness;
			slope_ = slope;
			roundData_ = roundData;
			uChanData_ = uChanData;
			rectData_ = rectData;
			topWidth_ = topWidth;
			bottomWidth_ = bottomWidth;
			height_ = height;
		}

		#region Generic
		/// <summary>
		/// Must implement here and not as a readonly field to call override
		/// </summary>
		public override string SectionName { get { return "!MANN"; } }
		/// <summary>
		/// Each Parse call takes offset by ref and moves it forward. The call order must therefore
		/// match the field order in the text exactly.
		/// </summary>
		internal override void Parse(string file, ref int offset)
		{
			ParseSectionName(file, ref offset);
			ParseNL(file, ref offset);
			string typeStr = ParseQStr(file, ref offset);
			// The token is checked against the four accepted spellings before mapping. The final
			// else then stands for the only token left, TRAP.
			Validate.CheckRange(typeStr, "ROUND", "U-CHAN", "RECT", "TRAP");
			if (typeStr == "ROUND") mannType_ = EnumMannType.ROUND;
			else if (typeStr == "U-CHAN") mannType_ = EnumMannType.UCHAN;
			else if (typeStr == "RECT") mannType_ = EnumMannType.RECT;
			else mannType_ = EnumMannType.TRAP;

			ParseComma(file, ref offset);

			roughness_ = ParseDataItem(file, ref offset);
			ParseComma(file, ref offset);
			slope_ = ParseDataItem(file, ref offset);
			ParseComma(file, ref offset);

			// Only the values that belong to the parsed shape are read. Fields for other shapes
			// are not reset, so a reused instance keeps its old values there.
			if (mannType_ == EnumMannType.ROUND)
			{
				roundData_ = ParseDataItem(file, ref offset);
			}
			else if (mannType_ == EnumMannType.UCHAN)
			{
				uChanData_ = ParseDataItem(file, ref offset);
			}
			else if (mannType_ == EnumMannType.RECT)
			{
				rectData_ = ParseDataItem(file, ref offset);
			}
			else if (mannType_ == EnumMannType.TRAP)
			{
				// TRAP reads three values separated by commas: top width, bottom width, then
				// height. ToString writes them in the same order.
				topWidth_ = ParseDataItem(file, ref offset);
				ParseComma(file, ref offset);
				bottomWidth_ = ParseDataItem(file, ref offset);
				ParseComma(file, ref offset);
				height_ = ParseDataItem(file, ref offset);
			}
			ParseNL(file, ref offset);
		}

		/// <summary>
		/// Passes the current field values to the full constructor. That constructor checks nothing
		/// and does not touch IsModified.
		/// </summary>
		public override SysProcSectionBase Clone()
		{
			return new SysProcSection_MANN(mannType_, roughness_,
				slope_, roundData_, uChanData_, rectData_,
				topWidth_, bottomWidth_, height_);
		}

		/// <summary>
		/// Sealed because the constructor calls it. No subclass can override a method that runs
		/// before its own fields are set.
		/// </summary>
		public sealed override void Clear()
		{
			mannType_ = EnumMannType.ROUND;
			roughness_ = new DataItem();
			slope_ = new DataItem();
			roundData_ = new DataItem();
			uChanData_ = new DataItem();
			rectData_ = new DataItem();
			topWidth_ = new DataItem();
			bottomWidth_ = new DataItem();
			height_ = new DataItem();
		}
		#endregion //Generic

		#region Property
		/// <summary>
		/// Each setter changes the field and sets IsModified only when the new value differs by !=.
		/// Assigning an equal value leaves the flag alone.
		/// </summary>
		public EnumMannType MannType
		{
			get { return mannType_; }
			set
			{
				if (value != mannType_)
				{
					mannType_ = value;
					IsModified = true;
				}
			}
		}
		public DataItem Roughness
		{
			get { return roughness_; }
			set
			{
				if (value != roughness_)
				{
					roughness_ = value;
					IsModified = true;
				}
			}
		}
		public DataItem Slope
		{
			get { return slope_; }
			set
			{
				if (value != slope_)
				{
					slope_ = value;
					IsModified = true;
				}
			}
		}
		public DataItem RoundData
		{
			get { return roundData_; }
			set
			{
				if (value != roundData_)
				{
					roundData_ = value;
					IsModified = true;
				}
			}
		}
		public DataItem UChanData
		{
			get { return uChanData_; }
			set
			{
				if (value != uChanData_)
				{
					uChanData_ = value;
					IsModified = true;
				}
			}
		}
		public DataItem RectData
		{
			get { return rectData_; }
			set
			{
				if (value != rectData_)
				{
					rectData_ = value;
					IsModified = true;
				}
			}
		}
		public DataItem TrapTopWidth
		{
			get { return topWidth_; }
			set
			{
				if (value != topWidth_)
				{
					topWidth_ = value;
					IsModified = true;
				}
			}
		}
		public DataItem TrapBottomWidth
		{
			get { return bottomWidth_; }
			set
			{
				if (value != bottomWidth_)
				{
					bottomWidth_ = value;
					IsModified = true;
				}
			}
		}
		public DataItem TrapHeight
		{
			get { return height_; }
			set
			{
				if (value != height_)
				{
					height_ = value;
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
			// Example for TRAP: a "!MANN" line, then one line with the quoted shape, roughness,
			// slope, top width, bottom width and height, each separated by commas. ROUND, U-CHAN
			// and RECT write a single value after slope.
			string result = SectionName + "\n";
			if (mannType_ == EnumMannType.ROUND) result += ConfigFormat.FormatQStr("ROUND");
			else if (mannType_ == EnumMannType.UCHAN) result += ConfigFormat.FormatQStr("U-CHAN");
			else if (mannType_ == EnumMannType.RECT) result += ConfigFormat.FormatQStr("RECT");
			else result += ConfigFormat.FormatQStr("TRAP");

			result += "," + ConfigFormat.FormatDataItem(roughness_);
			result += "," + ConfigFormat.FormatDataItem(slope_);
			result += ",";

			if (mannType_ == EnumMannType.ROUND)
			{
				result += ConfigFormat.FormatDataItem(roundData_);
			}
			else if (mannType_ == EnumMannType.UCHAN)
			{
				result += ConfigFormat.FormatDataItem(uChanData_);
			}
			else if (mannType_ == EnumMannType.RECT)
			{
				result += ConfigFormat.FormatDataItem(rectData_);
			}
			else if (mannType_ == EnumMannType.TRAP)
			{
				result += ConfigFormat.FormatDataItem(topWidth_) + ","
					+ ConfigFormat.FormatDataItem(bottomWidth_) + ","
					+ ConfigFormat.FormatDataItem(height_);
			}
			result += "\n";
			return result;
		}

		#region equality
		/// <summary>
		/// Two nulls are equal, and one null is unequal. Otherwise all nine fields are compared,
		/// including those the shape does not use. Two sections that would write the same text can
		/// still compare unequal.
		/// </summary>
		public static bool operator ==(SysProcSection_MANN a, SysProcSection_MANN b)
		{
			if (ReferenceEquals(a, null) && ReferenceEquals(b, null)) return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return false;

			return a.mannType_ == b.mannType_ &&
				a.roughness_ == b.roughness_ &&
				a.slope_ == b.slope_ &&
				a.roundData_ == b.roundData_ &&
				a.uChanData_ == b.uChanData_ &&
				a.rectData_ == b.rectData_ &&
				a.topWidth_ == b.topWidth_ &&
				a.bottomWidth_ == b.bottomWidth_ &&
				a.height_ == b.height_;
		}
		public static bool operator !=(SysProcSection_MANN a, SysProcSection_MANN b)
		{
			return !(a == b);
		}
		/// <summary>
		/// Non-MANN objects and null fail the type test and return false. Everything else goes to
		/// ==.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is SysProcSection_MANN))
			{
				return false;
			}
			return this == (SysProcSection_MANN)obj;
		}
		/// <summary>
		/// XORs the hashes of the same nine fields that == compares.
		/// </summary>
		public override int GetHashCode()
		{
			return mannType_.GetHashCode() ^
				roughness_.GetHashCode() ^
				slope_.GetHashCode() ^
				roundData_.GetHashCode() ^
				uChanData_.GetHashCode() ^
				rectData_.GetHashCode() ^
				topWidth_.GetHashCode() ^
				bottomWidth_.GetHashCode() ^
				height_.GetHashCode();
		}
		#endregion //equality
	}
}
