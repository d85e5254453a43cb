/*
 * Holds a game that Json.NET binds from JSON, and derives display text from it. Team data comes
 * under two sets of keys: the derived ids and names prefer the first set and fall back to the
 * second. DateText, ScoreText and AccomodationText turn raw strings into labels, and the logo
 * properties build image URLs from the first eight characters of the team ids.
 */
namespace VelriBex.Model
{
    using Newtonsoft.Json;
    using System;

    public class Game
    {
        [JsonProperty("guid")]
        public string Id { get; set; }

        [JsonProperty("wedID")]
        public string GameId { get; set; }

        [JsonProperty("tTGUID")]
        public string FirstTeamId { get; set; }

        [JsonProperty("teamThuisGUID")]
        public string FirstTeamDetailId { get; set; }

        [JsonProperty("tTNaam")]
        public string FirstTeamName { get; set; }

        [JsonProperty("teamThuisNaam")]
        public string FirstTeamDetailName { get; set; }

        [JsonProperty("tUGUID")]
        public string SecondTeamId { get; set; }

        [JsonProperty("teamUitGUID")]
        public string SecondTeamDetailId { get; set; }

        [JsonProperty("tUNaam")]
        public string SecondTeamName { get; set; }

        [JsonProperty("teamUitNaam")]
        public string SecondTeamDetailName { get; set; }

        [JsonProperty("jsDTCode")]
        public string JSDTCode { get; set; }

        [JsonProperty("accGUID")]
        public string AccomodationId { get; set; }

        [JsonProperty("accommGUID")]
        public string AccomodationDetailId { get; set; }

        [JsonProperty("accommodatieDoc")]
        public Accommodation AccomodationDetail { get; set; }

        [JsonProperty("accNaam")]
        public string AccomodationName { get; set; }

        [JsonProperty("accommOmschr")]
        public string AccomodationDescr { get; set; }

        [JsonProperty("pouleGUID")]
        public string PoolId { get; set; }

        [JsonProperty("pouleNaam")]
        public string PoolName { get; set; }

        [JsonProperty("uitslag")]
        public string Result { get; set; }

        [JsonProperty("beginTijd")]
        public string StartTime { get; set; }

        [JsonProperty("wedOff")]
        public string[] Referees { get; set; }

        [JsonProperty("key")]
        public string GameKey { get; set; }

        [JsonProperty("type")]
        public string GameType { get; set; }

        /// <summary>
        /// DateText parses this value with the pattern dd-mm-yyyy, so the value must have that
        /// shape.
        /// </summary>
        [JsonProperty("datumString")]
        public string Date { get; set; } = "01-01-1992";   // standaard ivm null

        /// <summary>
        /// Chooses whether DateText puts the date before the time. This property and the next two
        /// have no JsonProperty, so Json.NET binds them only to keys that match their names.
        /// </summary>
        public bool ShowDate { get; set; }

        public string FirstTeamClubDetailId { get; set; }

        public string SecondTeamClubDetailId { get; set; }

        [JsonIgnore]
        public string DateText
        {
            get
            {
                // An empty or null StartTime gives a fixed message, whatever ShowDate is.
                if (!string.IsNullOrEmpty(StartTime))
                {
                    // Without the date, only the time is shown, e.g. "19.30" becomes "19:30".
                    if (!ShowDate)
                    {
                        return StartTime.Replace('.', ':');
                    }

                    // ParseExact throws FormatException when Date does not fit the pattern.
                    DateTime date = DateTime.ParseExact(Date, "dd-mm-yyyy", null);

                    return date.ToString("dd-mm-yyyy") + " " + StartTime.Replace('.', ':');
                }
                else
                {
                    return "Geen starttijd bekend.";
                }
            }
        }

        /// <summary>
        /// Prefers the id under the short key and falls back to the detail key. It is null only
        /// when both are missing.
        /// </summary>
        [JsonIgnore]
        public string FirstClubId => FirstTeamId ?? FirstTeamDetailId;
        
        [JsonIgnore]
        public string FirstClubName => FirstTeamName ?? FirstTeamDetailName;

        /// <summary>
        /// Needs a FirstClubId of at least eight characters. A null id throws
        /// NullReferenceException and a shorter one throws ArgumentOutOfRangeException.
        /// </summary>
        [JsonIgnore]
        public string FirstTeamLogo => $"http://logos.example/clubdata/organisatie/{FirstClubId.Substring(0, 8)}_Small.jpg";

        [JsonIgnore]
        public string SecondClubId => SecondTeamId ?? SecondTeamDetailId;

        [JsonIgnore]
        public string SecondClubName => SecondTeamName ?? SecondTeamDetailName;

        [JsonIgnore]
        public string SecondTeamLogo => $"http://logos.example/clubdata/organisatie/{SecondClubId.Substring(0, 8)}_Small.jpg";

        /// <summary>
        /// Uppercasing makes the check case-insensitive, so a pool named "Beker A" gives "results"
        /// and other pools give "clubs". A null PoolName throws.
        /// </summary>
        [JsonIgnore]
        public string GameImageSource => PoolName.ToUpper().Contains("BEKER") ? "results" : "clubs";
        [JsonIgnore]
        public string ScoreText
        {
            get
            {
                // Removes every space, e.g. "3 - 1" becomes "3-1". An empty or null result shows
                // "-".
                if (!string.IsNullOrEmpty(Result))
                {
                    return Result.Replace(" ", string.Empty);
                }
                else
                {
                    return "-";
                }
            }
        }

        [JsonIgnore]
        public string AccomodationText
        {
            get
            {
                // Falls back from the flat name to the nested accommodation's Name. It gives an
                // empty string, never null, when both are missing.
                return this.AccomodationName ?? this.AccomodationDetail?.Name ?? string.Empty;
            }
        }
    }
}
