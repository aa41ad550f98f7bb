using System;
// Utility DLL
// table of string constants



namespace LorsaNor
{
	public class SiteDef : IEquatable<SiteDef>
	{
		/// <summary>
		/// Holds identification for a new site.
		/// It should not be changed once a new site is inserted in a project.
		/// </summary>
		public SiteID id;
		/// <summary>
		/// non-mandatory description of the site
		/// </summary>
		public string description;
		/// <summary>
		/// may hold the address of the site
		/// </summary>
		public string address;
		/// <summary>
		/// Altitude of the site, meters
		/// </summary>
		public double altitude;
		/// <summary>
		/// Double representing latitude of the site
		/// </summary>
		public double latitude;
		/// <summary>
		/// Double representing the longitude of the site
		/// </summary>
		public double longitude;
		/// <summary>
		/// GMT offset where the site is located
		/// </summary>
		public int timezone;
		/// <summary>
		/// manhole number. Used when dealing with trench streets.
		/// </summary>
		public string manholeNumber;
		/// <summary>
		/// string containing notes about the surveys
		/// </summary>
		public string comments;

		/// <summary>
		/// default constructor, initializes numbers to 0 and strings to empty
		/// </summary>
		public SiteDef()
		{
			id = new SiteID(0);
			description = "";
			address = "";
			altitude = 0;
			latitude = 0;
			longitude = 0;
			timezone = 0;
			manholeNumber = "";
			comments = "";
		}// default constructor

		/// <summary>
        /// Copy constructor, copies every member of a sitedef
		/// </summary>
		public SiteDef(SiteDef rhs)
		{
			id = rhs.id;
			description = rhs.description;
			address = rhs.address;
			altitude = rhs.altitude;
			latitude = rhs.latitude;
			longitude = rhs.longitude;
			timezone = rhs.timezone;
			manholeNumber = rhs.manholeNumber;
			comments = rhs.comments;
		}// copy constructor

		/// <summary>
		/// Initializes every member of the struct with 0 values.
		/// </summary>
		public void Free()
		{
			// Keep in step with the default constructor so a freed site equals a new SiteDef().
			id = new SiteID(0);
			description = "";
			address = "";
			altitude = 0;
			latitude = 0;
			longitude = 0;
			timezone = 0;
			manholeNumber = "";
			comments = "";
		}// Free

		/// <summary>
		/// Prints out all members of this class separated by spaces
		/// </summary>
		/// <returns>The string of all the contents</returns>
		public override string ToString()
		{
			// Latitude comes before longitude and altitude here, unlike the field order. Empty
			// strings leave doubled spaces, and numbers use the current culture's format.
			return (
				id + " " +
				description + " " +
				address + " " +
				latitude + " " +
				longitude + " " +
				altitude + " " +
				timezone + " " +
				manholeNumber + " " +
				comments);
		}// ToString

		#region Operator Overloads
		/*
		 *  this is 'equal' operator overload
		 */
		public static bool operator ==(SiteDef obj1, SiteDef obj2)
		{
			// Also covers both operands being null, so it must come before the single-null test.
			if (ReferenceEquals(obj1, obj2))
			{
				return true;
			}

			if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null))
			{
				return false;
			}
			return (
				// ids must match
				obj1.id == obj2.id &&
				obj1.description == obj2.description &&
				obj1.address == obj2.address &&
				obj1.latitude == obj2.latitude &&
				obj1.longitude == obj2.longitude &&
				obj1.altitude == obj2.altitude &&
				obj1.timezone == obj2.timezone &&
				obj1.manholeNumber == obj2.manholeNumber &&
				obj1.comments == obj2.comments
			);
		}// == operator overload

		/*
 *  and this is 'not equal' operator overload
 */
		public static bool operator !=(SiteDef obj1, SiteDef obj2)
		{
			// Built on == so null handling stays the same for both operators.
			return !(obj1 == obj2);
		}// != operator overload

		#endregion Operator Overloads


		/// <summary>
		/// Comparison method used for testing
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool Equals( SiteDef other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Calls Equals on this object's strings, so a null field here throws, whereas the ==
			// operator accepts null strings. double.Equals treats NaN as equal to NaN, while == on
			// doubles does not.
			return id.Equals (other.id) &&
				description.Equals(other.description) &&
				address.Equals(other.address) &&
				latitude.Equals(other.latitude) &&
				longitude.Equals(other.longitude) &&
				altitude.Equals(other.altitude) &&
				timezone.Equals(other.timezone) &&
				manholeNumber.Equals(other.manholeNumber) &&
				comments.Equals(other.comments);
		}// Equals

		/// <summary>
		/// Where the object type is checked only and the actual Equals method is called 
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(obj, null)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact type check means a derived instance never equals a base SiteDef through
			// this overload.
			return obj.GetType() == GetType() && Equals((SiteDef)obj);
		}// Equals (object)       

		/// <summary>
		/// Wrapper for combined XOR result
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The XOR covers the same fields that Equals compares, so equal sites hash alike. It
			// calls GetHashCode on each string, so every string field must be non-null; the
			// constructors and Free set them to "", but the copy constructor keeps whatever rhs
			// holds.
			return id.GetHashCode () ^ description.GetHashCode () ^
				address.GetHashCode () ^ latitude.GetHashCode () ^ longitude.GetHashCode () ^ altitude.GetHashCode () ^
				timezone.GetHashCode () ^ manholeNumber.GetHashCode () ^ comments.GetHashCode ();
		}// GetHashCode

	}// SiteDef
}// namespace LorsaNor
