/*
 * Describes a site as a serializable resource with a fixed type of Site and a fixed status of
 * Active. It has an optional name, address, coordinates, comment and manhole, plus a log of
 * timestamped comments held as SiteLogItem objects. The log starts null and is created by the
 * first addLogItem call, so a site with no entries has a null list rather than an empty one.
 * ToString lists only the values that are set, including the log items when there are any.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace GalteLin
{
    /**
     * A single timestamped comment in a Site's log
     */
    public class SiteLogItem
    {
        public SiteLogItem (DateTime timestamp, string comment)
        {
            this.timestamp = timestamp;
            this.comment = comment;
        }

        public DateTime timestamp
        {
            get;
            set;
        }

        public string comment
        {
            get;
            set;
        }
    }

    /**
     * Used to hold Site resource properties, and to serialize to and initialize from JSON format.
     */
    public class Site : IResource
    {
        /// <summary>
        /// Coordinates are nullable, so an unknown position stays null instead of 0, which would
        /// read as a real location.
        /// </summary>
        public Site (
            string name = null,
            string address = null,
            double? longitude = null,
            double? latitude = null,
            double? altitude = null,
            string comment = null,
            string manhole = null
        )
        {
            this.name = name;
            this.address = address;
            this.longitude = longitude;
            this.latitude = latitude;
            this.altitude = altitude;
            this.comment = comment;
            this.manhole = manhole;
            // this.log is null to start, but it does get serialized
            this.log = null;
        }

        /// <summary>
        /// Serialized under the key type; with no setter, every Site reports Site.
        /// </summary>
        [JsonProperty("type")]
        public string resourceType
        {
            get {
                return "Site";
            }
        }

        public string status
        {
            get {
                return "Active";
            }
        }

        public string name { get; set; }

        public string address { get; set; }

        public double? longitude { get; set; }

        public double? latitude { get; set; }

        public double? altitude { get; set; }

        public string comment { get; set; }

        public string manhole { get; set; }

        /// <summary>
        /// Only code in this assembly can replace the list; other callers add entries through
        /// addLogItem or, once it exists, through the list itself.
        /// </summary>
        public List<SiteLogItem> log { get; internal set; }

        /// <summary>
        /// Creates the list on the first call, so log stays null until an item is added; the item
        /// is appended as given, with no check for null or duplicates.
        /// </summary>
        public void addLogItem (SiteLogItem item)
        {
            if (log == null) {
                log = new List<SiteLogItem>();
            }
            log.Add(item);
        }

        /**
         * Produces an informative string containing all the property values that have been set
         */
        public override string ToString ()
        {
            StringBuilder description = new StringBuilder();
            description.Append("[Site: ");
            if (!string.IsNullOrEmpty(status)) {
                description.Append("status='" + status + "' ");
            }
            if (!string.IsNullOrEmpty(name)) {
                description.Append("name='" + name + "' ");
            }
            if (!string.IsNullOrEmpty(address)) {
                description.Append("address='" + address + "' ");
            }
            // Coordinates appear only when set and without quotes, so a site at latitude 51.5
            // shows latitude=51.5 in the output.
            if (longitude.HasValue) {
                description.Append(String.Format("longitude={0} ", longitude));
            }
            if (latitude.HasValue) {
                description.Append(String.Format("latitude={0} ", latitude));
            }
            if (altitude.HasValue) {
                description.Append(String.Format("altitude={0} ", altitude));
            }
            if (!string.IsNullOrEmpty(comment)) {
                description.Append("comment='" + comment + "' ");
            }
            if (!string.IsNullOrEmpty(manhole)) {
                description.Append("manhole='" + manhole + "' ");
            }
            // The log is listed only when it holds at least one item; each item is passed to
            // String.Format and wrapped in double quotes.
            if (this.log != null && this.log.Count > 0) {
                description.Append("log=[");
                foreach (var item in this.log) {
                    description.Append(String.Format("\"{0}\" ", item));
                }
                description.Append("]");
            }
            description.Append("]");

            return description.ToString();
        }
    }
}
