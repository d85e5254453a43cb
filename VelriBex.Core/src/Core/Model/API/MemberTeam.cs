using Newtonsoft.Json;

namespace VelriBex.Core.Model.API
{
    /// <summary>
    /// A team a member plays in, with their role.
    /// </summary>
    public class MemberTeam
    {
        [JsonProperty("teamId")]
        public string TeamId { get; set; }

        [JsonProperty("teamName")]
        public string TeamName { get; set; }

        [JsonProperty("role")]
        public string Role { get; set; }
    }
}
