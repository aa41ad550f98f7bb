using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GalteLin
{
    /**
     * The severity of an Alarm
     */
    public enum AlarmSeverity
    {
        MODERATE
    }

    /**
     * Used to hold Alarm resource properties, and to serialize to JSON format
     */
    public class Alarm : IResource
    {
        [JsonProperty("type")]
        public string resourceType
        {
            get {
                return "Alarm";
            }
        }

        public string site { get; set; }

        public string device { get; set; }

        public string trigger { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public AlarmSeverity severity { get; set; }

        public DateTime? startTime { get; set; }

        public DateTime? endTime { get; set; }
    }
}
