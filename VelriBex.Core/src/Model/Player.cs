/*
 * Holds one player entry of Team.Players, bound by Json.NET. Both dates stay unparsed strings.
 */
namespace VelriBex.Model
{
    using Newtonsoft.Json;

    public class Player
    {
        [JsonProperty("lidNr")]
        public string MemberId { get; set; }

        [JsonProperty("naam")]
        public string Name { get; set; }

        [JsonProperty("sGebDat")]
        public string DateOfBirth { get; set; }

        [JsonProperty("sAanslDat")]
        public string DateOfJoining { get; set; }
    }
}
