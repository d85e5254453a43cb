/*
 * JSON model of the GET /account answer, also sent whole as the body of PUT /account. The keys are
 * the lowercase names in the JsonProperty attributes, for example firstname and lastname.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using VelriBex.Core.Model.API.Wijs;
using VelriBex.Model;

namespace VelriBex.Core.Model.API
{
    /// <summary>
    /// The user's account from the league server. A skip (guest) user has no Id.
    /// </summary>
    public class UserInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("issGuid")]
        public string IssGuid { get; set; }

        [JsonProperty("username")]
        public string Username { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("firstname")]
        public string Firstname { get; set; }

        [JsonProperty("lastname")]
        public string Lastname { get; set; }

        [JsonProperty("phone")]
        public string Phone { get; set; }

        [JsonProperty("address")]
        public Address Address { get; set; }

        [JsonProperty("dateOfBirth")]
        public string DateOfBirth { get; set; }

        /// <summary>
        /// Weight and Length are ints: a missing key leaves 0, and a JSON null makes Newtonsoft
        /// throw while reading.
        /// </summary>
        [JsonProperty("weight")]
        public int Weight { get; set; }

        [JsonProperty("length")]
        public int Length { get; set; }

        [JsonProperty("position")]
        public string Position { get; set; }

        [JsonProperty("relationGuid")]
        public string RelationGuid { get; set; }

        /// <summary>
        /// Favorites use the server's entity codes, in the same FavoriteToPass shape that
        /// UpdateUserFavorites sends.
        /// </summary>
        [JsonProperty("favorites")]
        public List<FavoriteToPass> Favorites { get; set; }
    }
}
