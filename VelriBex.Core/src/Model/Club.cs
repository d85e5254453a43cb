/*
 * Holds a club record that Json.NET binds from JSON, with its address and nested lists of
 * accommodations, board members and teams. Each Team in turn carries games, pools, players and
 * coaches.
 */
namespace VelriBex.Model
{
    using Newtonsoft.Json;
    using System.Collections.ObjectModel;

    public class Club
    {
        [JsonProperty("guid")]
        public string Id { get; set; }

        [JsonProperty("stamNr")]
        public string StamNr { get; set; }

        [JsonProperty("naam")]
        public string Name { get; set; }

        [JsonProperty("plaats")]
        public string Place { get; set; }

        [JsonProperty("regionaam")]
        public string Region { get; set; }

        [JsonProperty("website")]
        public string WebSite { get; set; }

        [JsonProperty("adres")]
        public Address Address { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        /// <summary>
        /// ObservableCollection lets bound views follow adds and removes. Each list stays null if
        /// its key is missing from the JSON.
        /// </summary>
        [JsonProperty("accomms")]
        public ObservableCollection<Accommodation> Accommodations { get; set; }

        [JsonProperty("bestuur")]
        public ObservableCollection<BoardMember> BoardMembers { get; set; }

        [JsonProperty("teams")]
        public ObservableCollection<Team> Teams { get; set; }

        /// <summary>
        /// It has no JsonProperty, so Json.NET fills it only from a key that matches the property
        /// name.
        /// </summary>
        public string LogoSource { get; set; }
    }
}
