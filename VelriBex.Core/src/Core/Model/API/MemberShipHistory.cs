/*
 * JSON model of one club membership as RelationDetail carries it: singly for the current club, and
 * in lists for current and previous clubs. The dates stay the strings the server sent.
 */
using Newtonsoft.Json;

namespace VelriBex.Core.Model.API
{
    /// <summary>
    /// A member's time at one club.
    /// </summary>
    public class MemberShipHistory
    {
        [JsonProperty("clubId")]
        public string ClubId { get; set; }

        [JsonProperty("clubName")]
        public string ClubName { get; set; }

        [JsonProperty("categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty("memberFromDate")]
        public string MemberFromDate { get; set; }

        [JsonProperty("memberUntilDate")]
        public string MemberUntilDate { get; set; }
    }
}
