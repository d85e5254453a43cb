using Newtonsoft.Json;

namespace VelriBex.Core.Model
{
    /// <summary>
    /// Blog post from the CMS; the member names are the CMS's JSON keys.
    /// </summary>
    public class BlogItem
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
        /// Unix timestamp in seconds.
        /// </summary>
        [JsonProperty("publish_on")]
        public string publish_on { get; set; }
    }
}
