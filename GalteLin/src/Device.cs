/*
 * Holds the descriptive properties of a device as a resource that Json.NET can serialize, with a
 * fixed type of Device and a fixed status of Active. The ten settable properties come from the
 * constructor's optional arguments. ToString lists only the properties that are set.
 */
using System.Text;
using Newtonsoft.Json;

namespace GalteLin
{
    /**
     * Used to hold Device resource properties, and to serialize to and initialize from JSON format
     */
    public class Device : IResource
    {
        /// <summary>
        /// Named arguments let callers set any subset, such as new Device(site: s, serialNumber:
        /// n); the rest stay null and are left out of ToString.
        /// </summary>
        public Device (
            string site = null,
            string name = null,
            string modelName = null,
            string modelNumber = null,
            string serialNumber = null,
            string softwareVersion = null,
            string hardwareVersion = null,
            string bootCodeVersion = null,
            string connectionString = null,
            string configDetails = null
        )
        {
            this.site = site;
            this.name = name;
            this.modelName = modelName;
            this.modelNumber = modelNumber;
            this.serialNumber = serialNumber;
            this.softwareVersion = softwareVersion;
            this.hardwareVersion = hardwareVersion;
            this.bootCodeVersion = bootCodeVersion;
            this.connectionString = connectionString;
            this.configDetails = configDetails;
        }

        /// <summary>
        /// Serialized under the key type rather than the property name; with no setter, every
        /// Device reports Device.
        /// </summary>
        [JsonProperty("type")]
        public string resourceType
        {
            get {
                return "Device";
            }
        }

        /// <summary>
        /// There is no setter or backing field, so every instance reports Active and it cannot be
        /// changed per device.
        /// </summary>
        public string status
        {
            get {
                return "Active";
            }
        }

        public string site { get; set; }

        public string name { get; set; }

        public string modelName { get; set; }

        public string modelNumber { get; set; }

        public string serialNumber { get; set; }

        public string softwareVersion { get; set; }

        public string hardwareVersion { get; set; }

        public string bootCodeVersion { get; set; }

        public string connectionString { get; set; }

        public string configDetails { get; set; }

        /**
         * Produces an informative string containing all the property values that have been set
         */
        public override string ToString ()
        {
            // Each property is appended only when not null or empty, as name='value' with a
            // trailing space; status is always Active, so it always appears. For example, a Device
            // with only name X and serialNumber 7 gives [Device: status='Active' name='X'
            // serialNumber='7' ].
            StringBuilder description = new StringBuilder();
            description.Append("[Device: ");
            if (!string.IsNullOrEmpty(status)) {
                description.Append("status='" + status + "' ");
            }
            if (!string.IsNullOrEmpty(site)) {
                description.Append("site='" + site + "' ");
            }
            if (!string.IsNullOrEmpty(name)) {
                description.Append("name='" + name + "' ");
            }
            if (!string.IsNullOrEmpty(modelName)) {
                description.Append("modelName='" + modelName + "' ");
            }
            if (!string.IsNullOrEmpty(modelNumber)) {
                description.Append("modelNumber='" + modelNumber + "' ");
            }
            if (!string.IsNullOrEmpty(serialNumber)) {
                description.Append("serialNumber='" + serialNumber + "' ");
            }
            if (!string.IsNullOrEmpty(softwareVersion)) {
                description.Append("softwareVersion='" + softwareVersion + "' ");
            }
            if (!string.IsNullOrEmpty(hardwareVersion)) {
                description.Append("hardwareVersion='" + hardwareVersion + "' ");
            }
            if (!string.IsNullOrEmpty(bootCodeVersion)) {
                description.Append("bootCodeVersion='" + bootCodeVersion + "' ");
            }
            if (!string.IsNullOrEmpty(connectionString)) {
                description.Append("connectionString='" + connectionString + "' ");
            }
            if (!string.IsNullOrEmpty(configDetails)) {
                description.Append("configDetails='" + configDetails + "' ");
            }
            description.Append("]");

            return description.ToString();
        }
    }
}
