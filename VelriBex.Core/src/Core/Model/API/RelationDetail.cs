/*
 * JSON model of the relations/detail answer, read by Newtonsoft through the JsonProperty names.
 * GetUserRelationDetails returns it, or null when the call fails or the id is empty. Nested
 * memberships and teams stay null when their keys are missing from the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace VelriBex.Core.Model.API
{
    /// <summary>
    /// A member's record (relation) from the league server: who they are, their clubs and teams.
    /// </summary>
    public class RelationDetail
    {
        [JsonProperty("relationGuid")]
        public string RelationGuid { get; set; }

        [JsonProperty("relationKey")]
        public string RelationKey { get; set; }

        [JsonProperty("relationType")]
        public string RelationType { get; set; }

        [JsonProperty("memberNr")]
        public string MemberNr { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("birthDate")]
        public string BirthDate { get; set; }

        [JsonProperty("gender")]
        public string Gender { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        /// <summary>
        /// CurrentClubs and CurrentClubStamNumbers are single strings, while the club histories
        /// below are lists of MemberShipHistory.
        /// </summary>
        [JsonProperty("currentClubs")]
        public string CurrentClubs { get; set; }

        [JsonProperty("currentClubStamNumbers")]
        public string CurrentClubStamNumbers { get; set; }

        [JsonProperty("currentClubMembershipHistory")]
        public MemberShipHistory CurrentClubMembershipHistory { get; set; }

        [JsonProperty("currentClubsMembershipHistories")]
        public List<MemberShipHistory> CurrentClubsMembershipHistories { get; set; }

        [JsonProperty("previousClubsMembershipHistories")]
        public List<MemberShipHistory> PreviousClubsMembershipHistories { get; set; }

        [JsonProperty("teams")]
        public List<MemberTeam> Teams { get; set; }
    }
}
