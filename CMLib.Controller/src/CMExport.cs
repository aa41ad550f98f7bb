using System;
using LorsaNor;

namespace CMLib
{
    /// <summary>
    /// An object that contains enough data to make a query to the database for every object we have added to it
    /// </summary>
    public class CMExport : IEquatable<CMExport>
    {
        public CMExport(DataTypeID dataType, UnitID unitID, DataSetID dataSetID, ExtendedInfoID infoID)
        {
            UnitID = unitID;
            DataSetID = dataSetID;
            InfoID = infoID;
            DataType = dataType;
        }

        public UnitID UnitID { get; private set; }
        public DataSetID DataSetID { get; private set; }
        public ExtendedInfoID InfoID { get; private set; }
        public DataTypeID DataType { get; private set; }

        /// <summary>
        /// Any object that is not a CMExport, including null, is unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            if (!(other is CMExport))
                return false;

            return Equals((CMExport)other);
        }

        /// <summary>
        /// Equality looks only at InfoID; two exports with different unit, data set or type but the
        /// same InfoID count as equal.
        /// </summary>
        public bool Equals(CMExport other)
        {
            return !ReferenceEquals(other, null) && (InfoID == other.InfoID);
        }

        /// <summary>
        /// Hashes InfoID alone so it agrees with Equals, which keeps hashed collections consistent.
        /// </summary>
        public override int GetHashCode()
        {
            return InfoID.GetHashCode();
        }

        /// <summary>
        /// Calls Equals on a1 when a1 is not null; two nulls are equal.
        /// </summary>
        public static bool operator ==(CMExport a1, CMExport a2)
        {
            return ReferenceEquals(a1, null) ? ReferenceEquals(a2, null) : a1.Equals(a2);
        }

        public static bool operator !=(CMExport a1, CMExport a2)
        {
            return !(a1 == a2);
        }
    }
}
