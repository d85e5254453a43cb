using Newtonsoft.Json;
using VelriBex.Model;

namespace VelriBex.Core.Model.API.Aldatec
{
    /// <summary>
    /// A game's detail from the league server, which wraps the game in "doc".
    /// </summary>
    public class GameDetail
    {
        [JsonProperty("doc")]
        public Game Game { get; set; }
    }
}
