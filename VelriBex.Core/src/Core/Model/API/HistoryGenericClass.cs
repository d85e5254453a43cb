using System.Collections.Generic;

namespace VelriBex.Core.Model.API
{
    /// <summary>
    /// What the history page shows: a member's record, or one club or team of it. The history
    /// page makes a row of each property it knows by name, so these stay properties.
    /// </summary>
    public class HistoryGenericClass
    {
        public string MemberNr { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string BirthDate { get; set; }

        public string Gender { get; set; }

        public string Category { get; set; }

        public string CurrentClubs { get; set; }

        public string CurrentClubStamNumbers { get; set; }

        public MemberShipHistory CurrentClubMembershipHistory { get; set; }

        public List<MemberShipHistory> CurrentClubsMembershipHistories { get; set; }

        public List<MemberShipHistory> PreviousClubsMembershipHistories { get; set; }

        public List<MemberTeam> Teams { get; set; }

        public string RelationGuid { get; set; }

        public string RelationKey { get; set; }

        public string RelationType { get; set; }

        public string TeamId { get; set; }

        public string TeamName { get; set; }

        public string Role { get; set; }

        public string ClubId { get; set; }

        public string ClubName { get; set; }

        public string CategoryId { get; set; }

        public string MemberFromDate { get; set; }

        public string MemberUntilDate { get; set; }

        public List<MemberShipHistory> AllCurrentClubs { get; set; }

        public List<MemberShipHistory> AllPreviousClubs { get; set; }

        public List<MemberTeam> AllTeams { get; set; }
    }
}
