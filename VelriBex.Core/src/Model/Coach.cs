/*
 * Holds one coach entry of Team.Coaches, bound by Json.NET from the JSON keys named in the
 * attributes.
 */
namespace VelriBex.Model
{
    using Newtonsoft.Json;

    public class Coach
    {
        [JsonProperty("lidNr")]
        public string MemberId { get; set; }

        [JsonProperty("naam")]
        public string Name { get; set; }

        [JsonProperty("tvCaC")]
        public string Function { get; set; }

        [JsonProperty("tvNr")]
        public string TeamLeaderId { get; set; }
    }
}
