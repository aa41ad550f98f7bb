/*
 * Holds six settings: a phone number, single characters for bits ('6', '7' or '8'), parity ('O',
 * 'E' or 'N') and stop ('1' or '2'), an ID of up to 10 characters and a password of up to 6. The
 * value constructor and the setters check these with Validate.CheckRange, and each setter sets
 * IsModified only when its value changes. The copy constructor copies every field, the flag
 * included. Equality and hashing cover the six settings and leave out the modified flag.
 */
using System;
using ConfigManagementValidateLib;

namespace ConfigManagementLib
{
    public class TAPContact : IEquatable<TAPContact>
    {
		private string phoneNumber_;
		private char comBits_;
		private char comParity_;
		private char comStop_;
		private string tapID_;
		private string password_;
		/// <summary>
		/// Not part of equality or hashing. The value constructor and Clear set it false.
		/// </summary>
		private bool isModified_;

	    public TAPContact()
        {
            Clear();
        }

        public TAPContact(
            string phoneNumber, char comBits, char comParity, char comStop, string tapID, string password)
        {
            phoneNumber_ = phoneNumber;
            comBits_ = comBits;
            comParity_ = comParity;
            comStop_ = comStop;
            tapID_ = tapID;
            password_ = password;
            isModified_ = false;

            // Checked after assignment: the bits, parity and stop characters against their allowed
            // sets, and the ID and password lengths against 0 to 10 and 0 to 6. A null ID or
            // password throws NullReferenceException on Length.
            Validate.CheckRange(comBits_, '6', '7', '8');
            Validate.CheckRange(comParity_, 'O', 'E', 'N');
            Validate.CheckRange(comStop_, '1', '2');
            Validate.CheckRange(tapID_.Length, 0, 10);
            Validate.CheckRange(password.Length, 0, 6);
        }

        /// <summary>
        /// Copies the values without re-checking them and keeps the source's modified flag.
        /// </summary>
        public TAPContact(TAPContact t)
        {
            phoneNumber_ = t.phoneNumber_;
            comBits_ = t.comBits_;
            comParity_ = t.comParity_;
            comStop_ = t.comStop_;
            tapID_ = t.tapID_;
            password_ = t.password_;
            isModified_ = t.isModified_;
        }

        /// <summary>
        /// Defaults are empty strings, '8' bits, 'N' parity and '1' stop. The method is private,
        /// and within this class only the default constructor calls it.
        /// </summary>
        private void Clear()
        {
            phoneNumber_ = "";
            comBits_ = '8';
            comParity_ = 'N';
            comStop_ = '1';
            tapID_ = "";
            password_ = "";
            isModified_ = false;
        }

    	public bool IsModified
        {
			get 
            { 
                return isModified_; 
            }
            set 
            { 
                isModified_ = value; 
            }
        }

		public string PhoneNumber
        {
			get
            {
				return phoneNumber_;
            }
			set
            {
                // The phone number gets no format or length check.
                if (value != phoneNumber_)
                {
                    phoneNumber_ = value;
                    IsModified = true;
                }
            }
        }

		public char ComBits
        {
			get
            {
				return comBits_;
            }
			set
            {
                // The range check runs only for a differing value, so setting the current
                // character again skips it.
                if (comBits_ != value)
                {
                    Validate.CheckRange(value, '6', '7', '8');
                    comBits_ = value;
                    IsModified = true;
                }
      		}
    	}

		public char ComParity
        {
			get
            {
				return comParity_;
            }
			set
            {
                if (comParity_ != value)
                {
                    Validate.CheckRange(value, 'O', 'E', 'N');
                    comParity_ = value;
                    IsModified = true;
                }
            }
        }

		public char ComStop
        {
			get
            {
				return comStop_;
            }
			set
            {
                if (comStop_ != value)
                {
                    Validate.CheckRange(value, '1', '2');
                    comStop_ = value;
                    IsModified = true;
                }
            }
        }

		public string TapID
        {
			get
            {
				return tapID_;
            }
			set
            {
                // The length is checked before the comparison, so every assignment is checked, and
                // a null value throws NullReferenceException.
                Validate.CheckRange(value.Length, 0, 10);
                if (value != tapID_)
                {
                    tapID_ = value;
                    IsModified = true;
                }
            }
        }

        public string Password
		{
			get
			{
				return password_;
            }
			set
            {
                // Same pattern as TapID, with a limit of 6 characters.
                Validate.CheckRange(value.Length, 0, 6);
                if (value != password_)
                {
                    password_ = value;
                    IsModified = true;
                }
			}
		}

        /// <summary>
        /// Uses string.Equals on each string field, which is ordinal, so a null field in this
        /// instance throws. The modified flag is not compared.
        /// </summary>
        public bool Equals(TAPContact other)
        {
            if (other == null)
            {
                return false;
            }

            return ((phoneNumber_.Equals(other.phoneNumber_))
                && (comBits_.Equals(other.comBits_))
                && (comParity_.Equals(other.comParity_))
                && (comStop_.Equals(other.comStop_))
                && (tapID_.Equals(other.tapID_))
                && (password_.Equals(other.password_))
                );
        }
        public override bool Equals(object obj)
        {
            TAPContact t = obj as TAPContact;
            if (t == null)
            {
                return false;
            }
            return Equals(t);
        }

        public static bool operator ==(TAPContact a, TAPContact b)
        {
            // If both are null, or both are same instance, return true.
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Equals(b);
        }
        public static bool operator !=(TAPContact a, TAPContact b)
        {
            return !(a == b);
        }

        /// <summary>
        /// XOR of the six field hashes. It is consistent with Equals because both use the same
        /// fields.
        /// </summary>
        public override int GetHashCode()
        {
            return phoneNumber_.GetHashCode()
                ^ comBits_.GetHashCode()
                ^ comParity_.GetHashCode()
                ^ comStop_.GetHashCode()
                ^ tapID_.GetHashCode()
                ^ password_.GetHashCode()
                ;
        }
    }
}
