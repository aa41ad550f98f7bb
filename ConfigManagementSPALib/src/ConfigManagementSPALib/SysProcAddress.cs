/*
 * SysProcAddress holds a dotted four-part address (domain, subnet, node, SPID) together with an
 * address mode, a forward flag, a queue number and a priority flag. Each value is range-checked
 * through Validate.CheckRange in the full constructors and in every setter. Setters raise a
 * modified flag only on a real change, and callers can read or reset that flag. Equality and
 * hashing compare all eight values but ignore the flag, and ToString or format produce the dotted
 * text form.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementSPALib
{
	/// <summary>Class ConfigManagementSPALib.SysProcAddress.</summary>

	public class SysProcAddress
	{
		#region private constructed and default values
		private int addrMode_;
		private short domain_;
		private short subnet_;
		private short node_;
		private short spID_;
		private int forward_;
		private int sysProcQueue_;
		private int sysProcPriority_;
		/// <summary>
		/// Raised only by a setter that changes a value and cleared by Clear. It is left out of ==,
		/// Equals and GetHashCode, so it never affects comparisons.
		/// </summary>
		private bool isModified_;
		#endregion private constructed and default values

        #region Constructors
        /// <summary>Class constructor.</summary>

        public SysProcAddress()
		{
			Clear();
		}

		/// <summary>Class constructor.</summary>

		public SysProcAddress(SysProcAddress a)
		{
			// Unlike the other constructors, this one also copies the modified flag, so a copy of
			// a changed instance still reports IsModified as true.
			addrMode_ = a.addrMode_;
			domain_ = a.domain_;
			subnet_ = a.subnet_;
			node_ = a.node_;
			spID_ = a.spID_;
			forward_ = a.forward_;
			sysProcQueue_ = a.sysProcQueue_;
			sysProcPriority_ = a.sysProcPriority_;
			isModified_ = a.isModified_;
		}

		/// <summary>Class constructor.</summary>

		public SysProcAddress(int addrMode, short domain, short subnet, short node, short spID, int forward, 
			int sysProcQueue, int sysProcPriority)
		{
			addrMode_ = addrMode;
			domain_ = domain;
			subnet_ = subnet;
			node_ = node;
			spID_ = spID;
			forward_ = forward;
			sysProcQueue_ = sysProcQueue;
			sysProcPriority_ = sysProcPriority;
			isModified_ = false;
			// The checks run after all fields are assigned. Domain is limited to 0..63, node to
			// 0..127, subnet, SPID and queue to 0..255, and mode, forward and priority to 0..1.
			Validate.CheckRange(addrMode_, 0, 1);
			Validate.CheckRange(domain_, (short) 0, (short) 63);
			Validate.CheckRange(subnet_, (short) 0, (short) 255);
			Validate.CheckRange(node_, (short) 0, (short) 127);
			Validate.CheckRange(spID_, (short) 0, (short) 255);
			Validate.CheckRange(forward_, 0, 1);
			Validate.CheckRange(sysProcQueue_, 0, 255);
			Validate.CheckRange(sysProcPriority_, 0, 1);
		}

		/// <summary>Class constructor.</summary>

		public SysProcAddress(short domain, short subnet, short node, short spID)
		{
			// Mode, forward, queue and priority are fixed at zero here, so only the four address
			// parts can fall outside their ranges.
			addrMode_ = 0;
			domain_ = domain;
			subnet_ = subnet;
			node_ = node;
			spID_ = spID;
			forward_ = 0;
			sysProcQueue_ = 0;
			sysProcPriority_ = 0;
			isModified_ = false;
			Validate.CheckRange(addrMode_, 0, 1);
			Validate.CheckRange(domain_, (short) 0, (short) 63);
			Validate.CheckRange(subnet_, (short) 0, (short) 255);
			Validate.CheckRange(node_, (short) 0, (short) 127);
			Validate.CheckRange(spID_, (short) 0, (short) 255);
			Validate.CheckRange(forward_, 0, 1);
			Validate.CheckRange(sysProcQueue_, 0, 255);
			Validate.CheckRange(sysProcPriority_, 0, 1);
		}
        #endregion Constructors

        /// <summary>Clears all properties.</summary>

        public void Clear()
		{
			addrMode_ = 0;
			domain_ = 0;
			subnet_ = 0;
			node_ = 0;
			spID_ = 0;
			forward_ = 0;
			sysProcQueue_ = 0;
			sysProcPriority_ = 0;
			isModified_ = false;
		}

		#region Properties
		/// <summary>Gets/sets IsModified.</summary>

		public bool IsModified
		{
			get { return isModified_; }
			set { isModified_ = value; }
		}
		
		/// <summary>Gets/sets Address Mode.</summary>

		public int AddrMode
		{
			get { return addrMode_; }
			set
			{
				Validate.CheckRange(value, 0, 1);
				// The value is compared before it is stored, so assigning the current value leaves
				// IsModified as it was. For example, AddrMode = 1 when it is already 1 marks
				// nothing.
				if (addrMode_ != value)
				{
					addrMode_ = value;
					IsModified = true;
				}
			}
		}

		/// <summary>Gets/sets Domain.</summary>

		public short Domain
		{
			get { return domain_; }
			set
			{
				Validate.CheckRange(value, (short) 0, (short) 63);
				if (domain_ != value)
				{
					domain_ = value;
					IsModified = true;
				}
			}
		}

		/// <summary>Gets/sets Subnet.</summary>

		public short Subnet
		{
			get { return subnet_; }
			set
			{
				Validate.CheckRange(value, (short) 0, (short) 255);
				if (subnet_ != value)
				{
					subnet_ = value;
					IsModified = true;
				}
			}
		}

		/// <summary>Gets/sets Node.</summary>

		public short Node
		{
			get { return node_; }
			set
			{
				Validate.CheckRange(value, (short) 0, (short) 127);
				if (node_ != value)
				{
					node_ = value;
					IsModified = true;
				}
			}
		}

		/// <summary>Gets/sets SPID.</summary>

		public short SPID
		{
			get { return spID_; }
			set
			{
				Validate.CheckRange(value, (short) 0, (short) 255);
				if (spID_ != value)
				{
					spID_ = value;
					IsModified = true;
				}
			}
		}

		/// <summary>Gets/sets Forward.</summary>

		public int Forward
		{
			get { return forward_; }
			set
			{
				Validate.CheckRange(value, 0, 1);
				if (forward_ != value)
				{
					forward_ = value;
					IsModified = true;
				}
			}
		}

		/// <summary>Gets/sets SysProcQueue.</summary>

		public int SysProcQueue
		{
			get { return sysProcQueue_; }
			set
			{
				Validate.CheckRange(value, 0, 255);
				if (sysProcQueue_ != value)
				{
					sysProcQueue_ = value;
					IsModified = true;
				}
			}
		}

		/// <summary>Gets/sets SysProcPriority.</summary>

		public int SysProcPriority
		{
			get { return sysProcPriority_; }
			set
			{
				Validate.CheckRange(value, 0, 1);
				if (sysProcPriority_ != value)
				{
					sysProcPriority_ = value;
					IsModified = true;
				}
			}
		}
		#endregion Properties

		/// <summary>Overrides operator ==.</summary>

		public static bool operator ==(SysProcAddress a, SysProcAddress b)
		{		
			// The casts to object compare references directly and keep this operator from calling
			// itself recursively.
			if((object)a==null && (object)b==null)
			{
				return true;
			}			
			if((object)a==null || (object)b==null)
			{
				return false;
			}

			// Two instances that differ only in IsModified compare equal.
			return
				(
					a.addrMode_ == b.addrMode_ &&
					a.domain_ == b.domain_ &&
					a.subnet_ == b.subnet_ &&
					a.node_ == b.node_ &&
					a.spID_ == b.spID_ &&
					a.forward_ == b.forward_ &&
					a.sysProcQueue_ == b.sysProcQueue_ &&
					a.sysProcPriority_ == b.sysProcPriority_
				);
		}

		/// <summary>Overrides operator !=.</summary>

		public static bool operator !=(SysProcAddress a, SysProcAddress b)
		{		
			return !(a == b);
		}

		/// <summary>Overrides bool Equals(object obj).</summary>

		public override bool Equals(object obj)
		{
			// The is test is false both for null and for other types, so both cases return false
			// before the cast.
			if(!(obj is SysProcAddress))
			{
				return false;
			}
			return this == (SysProcAddress)obj;
		}

		/// <summary>Overrides int GetHashCode().</summary>

		public override int GetHashCode()
		{
			// The XOR combines the same eight fields that == compares, which keeps equal instances
			// at equal hash codes.
			return 
			(
				addrMode_.GetHashCode() ^
				domain_.GetHashCode() ^
				subnet_.GetHashCode() ^
				node_.GetHashCode() ^
				spID_.GetHashCode() ^
				forward_.GetHashCode() ^
				sysProcQueue_.GetHashCode() ^
				sysProcPriority_.GetHashCode()
			);
		}

		/// <summary>Overrides string ToString().</summary>

		public override string ToString()
		{
			return String.Format("{0}.{1}.{2}.{3}", domain_, subnet_, node_, spID_);
		}

		/// <summary>Extended string representation of this class</summary>

		public string format(bool extended)
		{
			if(extended)
				return String.Format("{0}.{1}.{2}.{3}[{4}.{5}.{6}.{7}.{8}.{9}.{10}]", domain_, subnet_, node_, spID_,
					addrMode_, 't', sysProcQueue_, 'g', 'm', sysProcPriority_, forward_);
			else
				return String.Format("{0}.{1}.{2}.{3}", domain_, subnet_, node_, spID_);
		}
	}
}
