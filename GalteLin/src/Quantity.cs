using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalteLin
{
    /**
     * Used to hold Quantity resource properties (a data set of a device and its data items), and to serialize to JSON format
     */
    public class Quantity : IResource
    {
        [JsonProperty("type")]
        public string resourceType
        {
            get {
                return "Quantity";
            }
        }

        public string site { get; set; }

        public string device { get; set; }

        public string name { get; set; }

        public string dataType { get; set; }

        public string unit { get; set; }

        /// <summary>
        /// Stays null until the first addData.
        /// </summary>
        public List<DataItem> data { get; internal set; }

        public void addData (DataItem item)
        {
            if (data == null) {
                data = new List<DataItem>();
            }
            data.Add(item);
        }
    }
}
