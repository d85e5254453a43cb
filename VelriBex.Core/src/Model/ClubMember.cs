/*
 * Holds a club member record that Json.NET binds from the JSON keys in the attributes. The birth
 * date stays an unparsed string, and the member points to its club through three string fields.
 */
namespace VelriBex.Model
{
    using Newtonsoft.Json;

    public class ClubMember
    {
        [JsonProperty("naam")]
        public string Name { get; set; }

        [JsonProperty("vnaam")]
        public string PreName { get; set; }

        [JsonProperty("gebDat")]
        public string BirthOfDate { get; set; }

        [JsonProperty("mvo")]
        public string Gender { get; set; }

        [JsonProperty("orguid1")]
        public string ClubId { get; set; }

        [JsonProperty("orgLMS")]
        public string ClubData { get; set; }

        [JsonProperty("orgstam")]
        public string ClubStamNr { get; set; }
    }
}
