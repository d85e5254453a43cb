/*
 * Holds a team that Json.NET binds from JSON: its standing in a pool, its shirt colours, and
 * nested lists of games, pools, players and coaches. Club.Teams and Pool.Teams both hold Team
 * objects.
 */
namespace VelriBex.Model
{
    using Newtonsoft.Json;
    using System.Collections.ObjectModel;

    public class Team
    {
        [JsonProperty("guid")]
        public string Id { get; set; }

        [JsonProperty("naam")]
        public string Name { get; set; }

        [JsonProperty("categorie")]
        public string Category { get; set; }

        [JsonProperty("organisationGUID")]
        public string ClubId { get; set; }

        /// <summary>
        /// Rank, counts and points all stay strings as received, so sorting or adding them needs
        /// parsing first; e.g. "10" sorts before "9" as text.
        /// </summary>
        [JsonProperty("rangNr")]
        public string RankNr { get; set; }

        [JsonProperty("wedAant")]
        public string GamesPlayed { get; set; }

        [JsonProperty("wedPunt")]
        public string GamePoints { get; set; }

        [JsonProperty("ptVoor")]
        public string PosPoints { get; set; }

        [JsonProperty("ptTegen")]
        public string NegPoints { get; set; }

        [JsonProperty("opmerk")]
        public string Comments { get; set; }

        [JsonProperty("wedWinst")]
        public string GamesWon { get; set; }

        [JsonProperty("wedGelijk")]
        public string GamesDrawed { get; set; }

        [JsonProperty("wedVerloren")]
        public string GamesLost { get; set; }

        [JsonProperty("shirtKleur")]
        public string ShirtColor { get; set; }

        [JsonProperty("shirtReserve")]
        public string ReserveShirtColor { get; set; }

        /// <summary>
        /// These four lists are null when their keys are missing from the JSON, and enumerating
        /// them then throws.
        /// </summary>
        [JsonProperty("wedstrijden")]
        public ObservableCollection<Game> Games { get; set; }

        [JsonProperty("poules")]
        public ObservableCollection<Pool> Pools { get; set; }

        [JsonProperty("spelers")]
        public ObservableCollection<Player> Players { get; set; }

        [JsonProperty("tVlijst")]
        public ObservableCollection<Coach> Coaches { get; set; }

        /// <summary>
        /// Key and Type use the same JSON keys as in Accommodation and Pool.
        /// </summary>
        [JsonProperty("key")]
        public string Key { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
