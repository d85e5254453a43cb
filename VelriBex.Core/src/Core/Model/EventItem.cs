using Newtonsoft.Json;

namespace VelriBex.Core.Model
{
    /// <summary>
    /// Event from the CMS; the member names are the CMS's JSON keys.
    /// </summary>
    public class EventItem
    {
        [JsonProperty("url")]
        public string url { get; set; }

        [JsonProperty("title")]
        public string title { get; set; }

        [JsonProperty("introduction")]
        public string introduction { get; set; }

        [JsonProperty("text")]
        public string text { get; set; }

        [JsonProperty("image")]
        public string image { get; set; }

        [JsonProperty("category_url")]
        public string category_url { get; set; }

        /// <summary>
        /// Unix timestamps in seconds; ends_on may be null.
        /// </summary>
        [JsonProperty("starts_on")]
        public string starts_on { get; set; }

        [JsonProperty("ends_on")]
        public string ends_on { get; set; }

        [JsonProperty("location")]
        public string location { get; set; }
    }
}
