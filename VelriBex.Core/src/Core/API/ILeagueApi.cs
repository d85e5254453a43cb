/*
 * Declares the league/account endpoints for Refit, together with the JSON bodies sent to them and
 * read back. Reads take a guid that Refit sends as a query parameter. Writes send a request object
 * as the JSON body, and the answers are a SuccessResponse flag, a ResultResponse name, a plain
 * string or a model. ApiService builds each request object, calls through Call and reduces the
 * answers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Refit;
using VelriBex.Core.Model.API;
using VelriBex.Core.Model.API.Aldatec;
using VelriBex.Core.Model.API.Wijs;
using VelriBex.Model;

namespace VelriBex.Core.API
{
    /// <summary>
    /// The league/account API (Constants.ApiResources.LeagueApiBaseUrl). Its URL contains
    /// "bridator", so AuthenticationEnricher sends the user's credentials and the client token.
    /// </summary>
    public interface ILeagueApi
    {
        [Get("/clubs")]
        Task<ObservableCollection<Club>> GetAllClubs();

        [Get("/clubs/detail")]
        Task<Club> GetClubDetail(string guid);

        [Get("/clubs/games")]
        Task<ObservableCollection<Game>> GetClubGames(string guid);

        [Get("/clubs/logo")]
        Task<string> GetLogo(string guid);

        [Get("/teams/detail")]
        Task<Team> GetTeamDetail(string guid);

        [Get("/teams/games")]
        Task<ObservableCollection<Game>> GetTeamGames(string guid);

        [Get("/pools")]
        Task<ObservableCollection<Pool>> GetAllPools();

        [Get("/pools/detail")]
        Task<Pool> GetPoolDetail(string guid);

        [Get("/pools/games")]
        Task<ObservableCollection<Game>> GetCompetitionGames(string guid);

        [Get("/games/detail")]
        Task<GameDetail> GetMatchDetail(string guid);

        /// <summary>
        /// Request bodies go out under the keys in their JsonProperty attributes, written by
        /// ApiService's Newtonsoft serializer.
        /// </summary>
        [Post("/games/result")]
        Task<string> EnterGameResult([Body] GameResultRequest result);

        [Post("/push")]
        Task<SuccessResponse> SendPush([Body] PushRequest push);

        [Post("/account/register")]
        Task<ResultResponse> Register([Body] RegisterRequest account);

        [Post("/account/forgot-password")]
        Task<ResultResponse> ForgotPassword([Body] ForgotPasswordRequest request);

        /// <summary>
        /// GET and PUT share the /account route; the HTTP method decides between reading and
        /// updating the account.
        /// </summary>
        [Get("/account")]
        Task<UserInfo> GetUser();

        [Put("/account")]
        Task<SuccessResponse> UpdateUser([Body] UserInfo user);

        [Put("/account/favorites")]
        Task<SuccessResponse> UpdateUserFavorites([Body] List<FavoriteToPass> favorites);

        [Post("/account/password")]
        Task<SuccessResponse> ChangePassword([Body] ChangePasswordRequest request);

        [Post("/account/link")]
        Task<SuccessResponse> LinkAccount([Body] LinkAccountRequest request);

        /// <summary>
        /// guid becomes a query parameter; ApiService skips this call when guid is null or empty.
        /// </summary>
        [Get("/relations/detail")]
        Task<RelationDetail> GetUserRelationDetails(string guid);
    }

    /// <summary>
    /// Body of POST /games/result. ApiService fills Guid with the game id, Result with the score
    /// string and Pin with the pin code.
    /// </summary>
    public class GameResultRequest
    {
        [JsonProperty("guid")]
        public string Guid { get; set; }

        [JsonProperty("uitslag")]
        public string Result { get; set; }

        [JsonProperty("pin")]
        public string Pin { get; set; }

        [JsonProperty("teamThuisGUID")]
        public string HomeTeamId { get; set; }

        [JsonProperty("teamUitGUID")]
        public string AwayTeamId { get; set; }
    }

    public class PushRequest
    {
        [JsonProperty("tag")]
        public string Tag { get; set; }

        [JsonProperty("tagVal")]
        public string TagVal { get; set; }

        [JsonProperty("msgText")]
        public string MsgText { get; set; }
    }

    /// <summary>
    /// RelationNr is empty when no number is given, and it is then written as an empty string
    /// rather than left out.
    /// </summary>
    public class RegisterRequest
    {
        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("password")]
        public string Password { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("relationNr")]
        public string RelationNr { get; set; }
    }

    public class ForgotPasswordRequest
    {
        [JsonProperty("userName")]
        public string UserName { get; set; }
    }

    /// <summary>
    /// When UserName or OldPassword is empty, ApiService treats the change as one for the stored
    /// account.
    /// </summary>
    public class ChangePasswordRequest
    {
        [JsonProperty("newPassword")]
        public string NewPassword { get; set; }

        [JsonProperty("userName")]
        public string UserName { get; set; }

        [JsonProperty("oldPassword")]
        public string OldPassword { get; set; }
    }

    public class LinkAccountRequest
    {
        [JsonProperty("memberNr")]
        public string MemberNr { get; set; }
    }

    /// <summary>Answer of register and forgot-password: the name of an ApiErrorMessageType.</summary>
    public class ResultResponse
    {
        /// <summary>
        /// ApiService.ParseResult reads this case-sensitively; a null or unknown name becomes
        /// ERROR.
        /// </summary>
        [JsonProperty("result")]
        public string Result { get; set; }
    }

    /// <summary>
    /// Answer of the update, push, password and link calls; a missing success key leaves the
    /// default false.
    /// </summary>
    public class SuccessResponse
    {
        [JsonProperty("success")]
        public bool Success { get; set; }
    }
}
