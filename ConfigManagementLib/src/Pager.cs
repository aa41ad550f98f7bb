/*
 * Holds one pager's settings as five strings plus a modified flag. The five-argument constructor
 * and the PhoneNumber, Comm, PagerID and Password setters range-check their input through
 * Validate.CheckRange. Each setter marks the object modified only when the new value differs from
 * the stored one. Equality and hashing compare the five strings and ignore the modified flag, so a
 * copy equals its source whether or not either one has been edited.
 */
using System;

using ConfigManagementValidateLib;

namespace ConfigManagementLib
{

public class Pager : IEquatable<Pager>
{
	/// <summary>
	/// Clear leaves every string empty, Comm included, and clears the flag; no range check runs on
	/// this path.
	/// </summary>
	public Pager()
	{
		Clear();
	}


	public Pager
	(
		string label,
		string phoneNumber,
		string comm,
		string pagerID,
		string password
	)
	{
		label_ = label;
		phoneNumber_ = phoneNumber;
		comm_ = comm;
		pagerID_ = pagerID;
		password_ = password;
		// A freshly built pager counts as unmodified; the checks below run only after all fields
		// have been assigned.
		isModified_ = false;

		// Length limits are 0 to 13 characters for the phone number, 0 to 11 for the pager ID and
		// 0 to 6 for the password; comm must be one of the two listed strings.
		Validate.CheckRange(phoneNumber_.Length, 0, 13);

		Validate.CheckRange(comm_, new[] { "7E1", "8N1" });

		Validate.CheckRange(pagerID_.Length, 0, 11);

		Validate.CheckRange(password_.Length, 0, 6);
	}


	/// <summary>
	/// Copies the modified flag along with the fields, so the copy reports the same dirty state as
	/// its source.
	/// </summary>
	public Pager(Pager p)
	{
		label_ = p.label_;
		phoneNumber_ = p.phoneNumber_;
		comm_ = p.comm_;
		pagerID_ = p.pagerID_;
		password_ = p.password_;
		isModified_ = p.isModified_;
	}


	public void Clear()
	{
		label_ = "";
		phoneNumber_ = "";
		comm_ = "";
		pagerID_ = "";
		password_ = "";
		isModified_ = false;
	}


	public bool IsModified
	{
		get { return isModified_; }
		set { isModified_ = value; }
	}


	public string Label
	{
		get { return label_; }
		set
		{
			// Label has no length check; assigning the current value leaves IsModified untouched.
			if (value != label_)
			{
				label_ = value;
				IsModified = true;
			}
		}
	}


	public string PhoneNumber
	{
		get { return phoneNumber_; }
		set
		{
			Validate.CheckRange(value.Length, 0, 13);
			if (value != phoneNumber_)
			{
				phoneNumber_ = value;
				IsModified = true;
			}
		}
	}


	public string Comm
	{
		get { return comm_; }
		set
		{
			Validate.CheckRange(value, new[] { "7E1", "8N1" });
			if (value != comm_)
			{
				comm_ = value;
				IsModified = true;
			}
		}
	}


	public string PagerID
	{
		get { return pagerID_; }
		set
		{
			Validate.CheckRange(value.Length, 0, 11);
			if (value != pagerID_)
			{
				pagerID_ = value;
				IsModified = true;
			}
		}
	}


	public string Password
	{
		get { return password_; }
		set
		{
			Validate.CheckRange(value.Length, 0, 6);
			if (value != password_)
			{
				password_ = value;
				IsModified = true;
			}
		}
	}


	#region Implement IEquatable<Pager>


	public bool Equals(Pager other)
	{
		// If null, this cannot be equal
		if (Object.ReferenceEquals(other, null)) return false;

		// Test members
		return
		(
			label_.Equals(other.label_) &&
			phoneNumber_.Equals(other.phoneNumber_) &&
			comm_.Equals(other.comm_) &&
			pagerID_.Equals(other.pagerID_) &&
			password_.Equals(other.password_)
		);
	}


	public override bool Equals(object obj)
	{
		Pager other = obj as Pager;
		return (!Object.ReferenceEquals(other, null) && Equals(other));
	}


	public static bool operator == (Pager a, Pager b)
	{
		// If both are null, or both are same instance, return true.
		if (Object.ReferenceEquals(a, b))
		{
			return true;
		}

		// If either is null, return false.
		if (Object.ReferenceEquals(a, null) || Object.ReferenceEquals(b, null))
		{
			return false;
		}

		return a.Equals(b);
	}


	public static bool operator != (Pager a, Pager b)
	{
		return !(a == b);
	}


	/// <summary>
	/// XOR of the five string hashes; fields holding the same text cancel, e.g. an equal pager ID
	/// and password together contribute zero.
	/// </summary>
	public override int GetHashCode()
	{
		return
			label_.GetHashCode() ^
			phoneNumber_.GetHashCode() ^
			comm_.GetHashCode() ^
			pagerID_.GetHashCode() ^
			password_.GetHashCode();
	}
	#endregion
	#region Implementation
	#endregion
	#region Private


	string label_;
	string phoneNumber_;
	string comm_;
	string pagerID_;
	string password_;
	bool isModified_;
	#endregion
}
}
