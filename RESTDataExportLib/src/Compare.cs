/*
 * Decides when two sites or two devices count as the same by comparing their field values instead
 * of object references. Each comparer pairs an Equals that joins field checks with && with a
 * GetHashCode built from one string of the same fields. Hash-based collections and LINQ calls that
 * take an IEqualityComparer can then group records that match.
 */
using System.Collections.Generic;

namespace RESTDataExportLib
{
    public class SiteFieldsEqCompare : IEqualityComparer<GalteLin.Site>
    {
        /// <summary>
        /// Returns true only when all six fields match by ==, and the first mismatch ends the
        /// check.
        /// </summary>
        public bool Equals(GalteLin.Site x, GalteLin.Site y)
        {
            return
                x.name                  == y.name                   &&
                x.address               == y.address                &&
                x.longitude             == y.longitude              &&
                x.latitude              == y.latitude               &&
                x.altitude              == y.altitude               &&
                x.comment               == y.comment;
        }

        /// <summary>
        /// Builds the hash from the joined text of exactly the fields Equals compares, so the hash
        /// never depends on a field that Equals ignores.
        /// </summary>
        public int GetHashCode(GalteLin.Site obj)
        {
            return  (
                    obj.name +
                    obj.address +
                    obj.longitude.ToString() +
                    obj.latitude.ToString() +
                    obj.altitude.ToString() +
                    obj.comment).GetHashCode();
        }
    }

    public class DeviceFieldsEqCompare : IEqualityComparer<GalteLin.Device>
    {
        /// <summary>
        /// The site field is compared with == like the rest, so its result follows whatever
        /// equality that field's type defines.
        /// </summary>
        public bool Equals(GalteLin.Device x, GalteLin.Device y)
        {
            return
                x.site                  == y.site                   &&
                x.name                  == y.name                   &&
                x.modelName             == y.modelName              &&
                x.modelNumber           == y.modelNumber            &&
                x.serialNumber          == y.serialNumber           &&
                x.softwareVersion       == y.softwareVersion        &&
                x.hardwareVersion       == y.hardwareVersion        &&
                x.bootCodeVersion       == y.bootCodeVersion        &&
                x.connectionString      == y.connectionString;
        }

        /// <summary>
        /// The hash text covers the same nine fields that Equals checks, with softwareVersion
        /// appended twice.
        /// </summary>
        public int GetHashCode(GalteLin.Device obj)
        {
            return (
                    obj.site +
                    obj.name +
                    obj.modelName +
                    obj.modelNumber +
                    obj.serialNumber +
                    obj.softwareVersion +
                    obj.softwareVersion +
                    obj.hardwareVersion +
                    obj.bootCodeVersion +
                    obj.connectionString).GetHashCode();
        }
    }
}
