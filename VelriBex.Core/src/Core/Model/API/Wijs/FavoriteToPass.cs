using Newtonsoft.Json;

namespace VelriBex.Core.Model.API.Wijs
{
    /// <summary>
    /// A favourite as the league server stores it with the account. Entity 100 is a club, 102 a
    /// team, 103 a pool.
    /// </summary>
    public class FavoriteToPass
    {
        [JsonProperty("entity")]
        public int Entity { get; set; }

        [JsonProperty("guid")]
        public string Guid { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
