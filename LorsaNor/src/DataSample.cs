/*
 * Carries one data reading with its timestamps, related IDs, error code and source as a value
 * type, and gives it a readable text form and field-by-field equality. The == operator and
 * Equals(DataSample) compare all twelve fields, Equals(object) defers to Equals(DataSample), and
 * GetHashCode combines the same twelve fields, so samples that are equal under Equals also hash
 * alike.
 */
using System;

namespace LorsaNor
{
    /// <summary>
    /// Class to hold minimal information sent to and from the database to and from a 32-bit client
    /// </summary>
    public struct DataSample : IEquatable<DataSample>
    {
        /// <summary>
        /// Fields are public and mutable, and because this is a struct, assigning a sample copies
        /// every field, so changing the copy leaves the original as it was.
        /// </summary>
        public DataID id;
        public DateTime acquisitionTime;
        public DateTime collectionTime;
        /// <summary>
        /// == compares this with double ==, under which NaN never equals NaN, while Equals uses
        /// double.Equals, which treats two NaN readings as equal.
        /// </summary>
        public double reading;
        public DataTypeID dataType;
        public DataID parentID;
        public UnitID unitID;
        public DataSetID dataSetID;
        public ExtendedDataInfoType extendedInfoType;
        public ExtendedInfoID extendedInfoID;
        public int errorCode;
        public DataSourceType source;

        public override string ToString()
        {
            // Each field is rendered with its own ToString, so the DateTime and double values
            // follow the current culture's format.
            return "[ id=" + id.ToString() + ",  acquisitionTime=" + acquisitionTime.ToString() + ",  collectionTime=" + collectionTime.ToString() + ",  reading=" + reading.ToString() + ",  dataType=" + dataType.ToString() + ",  parentID=" + parentID.ToString() + ",  unitID=" + unitID.ToString() + ",  dataSetID=" + dataSetID.ToString() + ",  extendedInfoType=" + extendedInfoType.ToString() + ",  extendedInfoID=" + extendedInfoID.ToString() + ",  errorCode=" + errorCode.ToString() + ",  source=" + source.ToString() + " ]";
        }

        public static bool operator ==(DataSample obj1, DataSample obj2)
        {
            // If both are null, or both are same instance, return true.
            if (ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)obj1 == null) || ((object)obj2 == null))
            {
                return false;
            }
            // Return true if the fields match:
            return (obj1.id == obj2.id) && (obj1.acquisitionTime == obj2.acquisitionTime) && (obj1.collectionTime == obj2.collectionTime) && (obj1.reading == obj2.reading) &&
                (obj1.dataType == obj2.dataType) && (obj1.parentID == obj2.parentID) && (obj1.unitID == obj2.unitID) && (obj1.dataSetID == obj2.dataSetID) &&
                (obj1.extendedInfoType == obj2.extendedInfoType) && (obj1.extendedInfoID == obj2.extendedInfoID) && (obj1.errorCode == obj2.errorCode) && (obj1.source == obj2.source);
        }

        public static bool operator !=(DataSample obj1, DataSample obj2)
        {
            // Defined as the exact negation of ==, so the two operators can never both return true
            // for the same pair.
            return !(obj1 == obj2);
        }

        public bool Equals(DataSample other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Return true if the fields match.
            return id.Equals(other.id) && acquisitionTime.Equals(other.acquisitionTime) && collectionTime.Equals(other.collectionTime) && reading.Equals(other.reading) &&
                dataType.Equals(other.dataType) && parentID.Equals(other.parentID) && unitID.Equals(other.unitID) && dataSetID.Equals(other.dataSetID) &&
                extendedInfoType.Equals(other.extendedInfoType) && extendedInfoID.Equals(other.extendedInfoID) && errorCode.Equals(other.errorCode) && source.Equals(other.source);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Rejects boxed values of any other type, so a DataSample never equals an object of a
            // different type even when the contents look alike.
            if (this.GetType() != obj.GetType())
            {
                return false;
            }
            // Unboxes the value and hands it to the typed Equals, so both Equals overloads give
            // the same answer.
            return Equals((DataSample)obj);
        }

        public override int GetHashCode()
        {
            // XOR of the twelve field hashes ignores field order, so swapping the acquisitionTime
            // and collectionTime values yields the same hash; a matching hash only narrows
            // candidates, and Equals decides.
            return id.GetHashCode() ^ acquisitionTime.GetHashCode() ^ collectionTime.GetHashCode() ^ reading.GetHashCode() ^
                dataType.GetHashCode() ^ parentID.GetHashCode() ^ unitID.GetHashCode() ^ dataSetID.GetHashCode() ^
                extendedInfoType.GetHashCode() ^ extendedInfoID.GetHashCode() ^ errorCode.GetHashCode() ^ source.GetHashCode();
        }
    }
}
