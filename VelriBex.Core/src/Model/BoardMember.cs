/*
 * Holds one board entry that Json.NET binds from the JSON keys named in the attributes, and that
 * is listed in Club.BoardMembers. Every value, phone numbers included, stays a string.
 */
namespace VelriBex.Model
{
    using Newtonsoft.Json;

    public class BoardMember
    {
        [JsonProperty("kmGroep")]
        public string BoardType { get; set; }

        [JsonProperty("kenmerk")]
        public string BoardFunction { get; set; }

        [JsonProperty("naam")]
        public string Name { get; set; }

        [JsonProperty("telefoon")]
        public string PhoneNr { get; set; }

        [JsonProperty("mobiel")]
        public string MobileNr { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }
    }
}
