/*
 * Holds a pool that Json.NET binds from JSON, with its teams and games. Team.Pools also nests Pool
 * objects, so pools and teams can hold each other as deep as the JSON goes.
 */
namespace VelriBex.Model
{
    using Newtonsoft.Json;
    using System.Collections.ObjectModel;

    public class Pool
    {
        [JsonProperty("guid")]
        public string Id { get; set; }

        [JsonProperty("naam")]
        public string Name { get; set; }

        [JsonProperty("sort")]
        public string SortType { get; set; }

        [JsonProperty("teams")]
        public ObservableCollection<Team> Teams { get; set; }

        [JsonProperty("categorie")]
        public string Category { get; set; }

        [JsonProperty("regioGUID")]
        public string RegionId { get; set; }

        [JsonProperty("regioNaam")]
        public string Region { get; set; }

        /// <summary>
        /// Stays null when the JSON has no matching key.
        /// </summary>
        [JsonProperty("wedstrijden")]
        public ObservableCollection<Game> Games { get; set; }

        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
