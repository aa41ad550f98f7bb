using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GalteLin
{
    /**
     * The kinds of Event made from event data samples
     */
    public enum EventType
    {
        HISTORY,
        BOTTLE_SAMPLE,
        SUMMARY,
        PROGRAM,
        DIAGNOSTIC
    }

    /**
     * Used to hold Event resource properties, and to serialize to JSON format
     */
    public class Event : IResource
    {
        [JsonProperty("type")]
        public string resourceType
        {
            get {
                return "Event";
            }
        }

        public string site { get; set; }

        public string device { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public EventType eventType { get; set; }

        public string message { get; set; }

        public string details { get; set; }

        public DateTime? startTime { get; set; }

        public DateTime? endTime { get; set; }
    }
}
