/*
 * Turns the app's API requests into Refit calls against two HTTP clients, one for the
 * league/account server and one for the CMS, both built in the constructor from the handler
 * provider and one Newtonsoft serializer. Execute picks a call by its APIMethods value and, for
 * list results, puts an empty collection in place of the null that Call gives on failure. The
 * account members each build a request body, run it through Call and reduce the answer to a bool,
 * an ApiErrorMessageType or the model itself. Register and ChangePassWord also write the stored
 * user name and password when the server accepts them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Refit;
using VelriBex.Core.Interfaces;
using VelriBex.Core.Model;
using VelriBex.Core.Model.API;
using VelriBex.Core.Model.API.Wijs;
using VelriBex.Core.Model.Enum;
using VelriBex.Core.Services;
using VelriBex.Model;
using Xamarin.Essentials;

namespace VelriBex.Core.API
{
    /// <summary>
    /// Calls the league/account API and the CMS over the enriched message handler (which adds the
    /// Basic authorization). Lists come back empty and details null when a call fails, as the view
    /// models expect.
    /// </summary>
    public class ApiService : IApiService
    {
        /// <summary>
        /// Both clients are created once here and reused for every call, each with its own
        /// HttpClient and its own handler from handlerProvider.Create().
        /// </summary>
        private readonly ILeagueApi _league;
        private readonly ICmsApi _cms;

        public ApiService(IHttpMessageHandlerProvider handlerProvider)
        {
            // One settings object serves both clients, so bodies and answers of both APIs are
            // written and read through NewtonsoftContentSerializer and the models' JsonProperty
            // names.
            var settings = new RefitSettings(new NewtonsoftContentSerializer());
            // The interface's relative routes, such as "/clubs/detail", are appended to
            // BaseAddress; a malformed base URL constant makes the Uri constructor throw here, at
            // construction.
            _league = RestService.For<ILeagueApi>(new HttpClient(handlerProvider.Create()) { BaseAddress = new Uri(Constants.ApiResources.LeagueApiBaseUrl) }, settings);
            _cms = RestService.For<ICmsApi>(new HttpClient(handlerProvider.Create()) { BaseAddress = new Uri(Constants.ApiResources.CmsApiBaseUrl) }, settings);
        }

        /// <summary>
        /// The result is typed object, so callers cast it to the type of the chosen call:
        /// ObservableCollection for league lists, List for CMS lists, a single model or null for
        /// details. Calls that take no argument ignore id.
        /// </summary>
        public async Task<object> Execute(string id, APIMethods methodToExecute)
        {
            switch (methodToExecute)
            {
                case APIMethods.GetAllClubs:
                    // The ?? applies after the await: when the server is unreachable, Call gives
                    // null and the caller gets an empty ObservableCollection<Club>.
                    return await Call(() => _league.GetAllClubs()) ?? new ObservableCollection<Club>();
                case APIMethods.GetClubDetail:
                    // Detail calls have no fallback, so a failed call hands null to the caller.
                    return await Call(() => _league.GetClubDetail(id));
                case APIMethods.GetClubGames:
                    return await Call(() => _league.GetClubGames(id)) ?? new ObservableCollection<Game>();
                case APIMethods.GetTeamDetail:
                    return await Call(() => _league.GetTeamDetail(id));
                case APIMethods.GetTeamGames:
                    return await Call(() => _league.GetTeamGames(id)) ?? new ObservableCollection<Game>();
                case APIMethods.GetAllPools:
                    return await Call(() => _league.GetAllPools()) ?? new ObservableCollection<Pool>();
                case APIMethods.GetPoolDetail:
                    return await Call(() => _league.GetPoolDetail(id));
                case APIMethods.GetCompetitionGames:
                    return await Call(() => _league.GetCompetitionGames(id)) ?? new ObservableCollection<Game>();
                case APIMethods.GetMatchDetail:
                    return await Call(() => _league.GetMatchDetail(id));
                // id must be empty or a whole number. int.Parse runs inside the lambda, so a
                // FormatException passes through Call, which catches only API and HTTP exceptions.
                // For example, id "3" asks the CMS for page 3.
                case APIMethods.GetBlogItems:
                    // "" is the first page; "MEER NIEUWS" asks for the next page by number.
                    return await Call(() => _cms.GetBlogItems(string.IsNullOrEmpty(id) ? 1 : int.Parse(id))) ?? new List<BlogItem>();
                case APIMethods.GetBlogItemsByCategory:
                    return await Call(() => _cms.GetBlogItemsByCategory(id)) ?? new List<BlogItem>();
                case APIMethods.GetBlogItemDetail:
                    return await Call(() => _cms.GetBlogItemDetail(id));
                case APIMethods.GetBlogCategories:
                    // Categories is applied to the raw result, so a failed call gives an empty
                    // list rather than null.
                    return Categories(await Call(() => _cms.GetBlogCategories()), ApiItemType.Blog);
                case APIMethods.GetEventItems:
                    return await Call(() => _cms.GetEventItems()) ?? new List<EventItem>();
                case APIMethods.GetEventItemsByCategory:
                    return await Call(() => _cms.GetEventItemsByCategory(id)) ?? new List<EventItem>();
                case APIMethods.GetEventItemDetail:
                    return await Call(() => _cms.GetEventItemDetail(id));
                case APIMethods.GetEventCategories:
                    return Categories(await Call(() => _cms.GetEventCategories()), ApiItemType.Event);
                default:
                    // The account calls have their own members; nothing passes them (or
                    // GetClubMembers) to Execute.
                    throw new NotSupportedException(methodToExecute.ToString());
            }
        }

        /// <summary>
        /// A failed call gives "icon.png" instead of null, so the caller always gets a value.
        /// </summary>
        public async Task<string> GetLogo(string id)
        {
            return await Call(() => _league.GetLogo(id)) ?? "icon.png";
        }

        /// <summary>
        /// teamId1 is sent as the home team and teamId2 as the away team. The server's answer
        /// string is returned as it is, and "ERROR" is returned only when the call fails.
        /// </summary>
        public async Task<string> EnterGameResult(string id, string score, string pinCode, string teamId1, string teamId2)
        {
            var request = new GameResultRequest { Guid = id, Result = score, Pin = pinCode, HomeTeamId = teamId1, AwayTeamId = teamId2 };
            return await Call(() => _league.EnterGameResult(request)) ?? "ERROR";
        }

        public async Task<ApiErrorMessageType> Register(string userName, string email, string password, string lastName, string firstName, string relationNr = "")
        {
            var request = new RegisterRequest { UserName = userName, Email = email, Password = password, LastName = lastName, FirstName = firstName, RelationNr = relationNr };
            // ParseResult maps both a failed call (null) and an unknown result name to
            // ApiErrorMessageType.ERROR.
            var result = ParseResult(await Call(() => _league.Register(request)));
            if (result == ApiErrorMessageType.OK)
            {
                // After a skip the app logs the new account in (GetUser) before it stores these
                // itself, so they are stored here.
                Preferences.Set(Constants.PreferencesKeys.EmailKey, userName);
                // EmailKey holds userName, not email; ChangePassWord compares against this same
                // stored value.
                await SecureStorage.SetAsync(Constants.PreferencesKeys.PasswordKey, password);
            }
            return result;
        }

        /// <summary>
        /// Call's task is returned directly, so a refused or failed request gives a null UserInfo.
        /// </summary>
        public Task<UserInfo> GetUser()
        {
            return Call(() => _league.GetUser());
        }

        /// <summary>
        /// The stored password is replaced only when the server reports success and the change
        /// concerns the stored account: userName or oldPassWord is empty, or userName matches the
        /// stored EmailKey ignoring case. For example, "User1" against a stored "user1" updates the
        /// store, while any other name leaves it unchanged.
        /// </summary>
        public async Task<bool> ChangePassWord(string newPassWord, string userName = "", string oldPassWord = "")
        {
            var request = new ChangePasswordRequest { NewPassword = newPassWord, UserName = userName, OldPassword = oldPassWord };
            // A failed call (null) and an answer with Success false both give false.
            var changed = (await Call(() => _league.ChangePassword(request)))?.Success ?? false;
            var ownAccount = string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(oldPassWord)
                             || string.Equals(userName, Preferences.Get(Constants.PreferencesKeys.EmailKey, Constants.PreferencesKeys.EmailDefault), StringComparison.OrdinalIgnoreCase);
            if (changed && ownAccount) await SecureStorage.SetAsync(Constants.PreferencesKeys.PasswordKey, newPassWord);
            return changed;
        }

        /// <summary>
        /// Returns the server's result name as an ApiErrorMessageType; a failed call or an unknown
        /// name gives ERROR.
        /// </summary>
        public async Task<ApiErrorMessageType> ForgotPassword(string userName)
        {
            return ParseResult(await Call(() => _league.ForgotPassword(new ForgotPasswordRequest { UserName = userName })));
        }

        /// <summary>
        /// favorites must not be null: Select runs on it before any request is made, so null throws
        /// here instead of returning false. The whole collection goes out in one PUT, and an empty
        /// collection sends an empty array.
        /// </summary>
        public async Task<bool> UpdateUserFavorites(ObservableCollection<Favorite> favorites)
        {
            // The entity code comes from the favourite's type: Favorite.Entity is not kept in step
            // with it (team favourites carry "100", the club code).
            var toPass = favorites.Select(f => new FavoriteToPass
            {
                Entity = f.Type == FavType.Club ? 100 : f.Type == FavType.Team ? 102 : 103,
                Guid = f.Id,
                Name = f.Name
            }).ToList();
            return (await Call(() => _league.UpdateUserFavorites(toPass)))?.Success ?? false;
        }

        /// <summary>
        /// The whole UserInfo, Favorites included, is sent as the body. The result is false on
        /// refusal, on network failure and on Success false.
        /// </summary>
        public async Task<bool> UpdateUser(UserInfo user)
        {
            return (await Call(() => _league.UpdateUser(user)))?.Success ?? false;
        }

        /// <summary>
        /// The three strings are sent unchanged under the JSON keys tag, tagVal and msgText.
        /// </summary>
        public async Task<bool> SendPush(string tag, string tagVal, string msgText)
        {
            return (await Call(() => _league.SendPush(new PushRequest { Tag = tag, TagVal = tagVal, MsgText = msgText })))?.Success ?? false;
        }

        /// <summary>
        /// A null or empty id returns null without a request, the same result a failed call gives,
        /// so callers cannot tell the two apart.
        /// </summary>
        public async Task<RelationDetail> GetUserRelationDetails(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            return await Call(() => _league.GetUserRelationDetails(id));
        }

        public async Task<bool> LinkAccount(string memberNr)
        {
            return (await Call(() => _league.LinkAccount(new LinkAccountRequest { MemberNr = memberNr })))?.Success ?? false;
        }

        /// <summary>Runs a call; a refused request (401, 404, ...) or a network failure gives null.</summary>
        private static async Task<T> Call<T>(Func<Task<T>> call) where T : class
        {
            // Only ApiExceptionBase and HttpRequestException become null; exceptions of any other
            // type pass through to the caller. T is constrained to class so that null is a valid
            // result.
            try
            {
                return await call();
            }
            catch (ApiExceptionBase)
            {
                // A refused request (ApiException), or none sent: no network (ApiRequestException).
                return null;
            }
            catch (HttpRequestException)
            {
                return null;
            }
        }

        private static ApiErrorMessageType ParseResult(ResultResponse response)
        {
            // A null response has a null Result, for which TryParse returns false and the result
            // is ERROR. The match is case-sensitive: "OK" gives OK, but "ok" does not. A number
            // string such as "0" is accepted and maps to the enum value with that number.
            return Enum.TryParse(response?.Result, out ApiErrorMessageType result) ? result : ApiErrorMessageType.ERROR;
        }

        private static List<GenericListClass> Categories(List<CmsCategory> categories, ApiItemType type)
        {
            // Null input, which Call gives on failure, becomes an empty list. Each category's Url
            // becomes the Id and its Title the Name, and type is set so that blog and event
            // categories stay apart.
            return (categories ?? new List<CmsCategory>())
                .Select(c => new GenericListClass { Id = c.Url, Name = c.Title, ApiItemType = type })
                .ToList();
        }

        /// <summary>Refit's JSON through Newtonsoft, so the models' [JsonProperty] names apply.</summary>
        private class NewtonsoftContentSerializer : IHttpContentSerializer
        {
            /// <summary>
            /// Newtonsoft's default settings are used, so null properties are written as null
            /// rather than left out.
            /// </summary>
            public HttpContent ToHttpContent<T>(T item)
            {
                return new StringContent(JsonConvert.SerializeObject(item), Encoding.UTF8, "application/json");
            }

            public async Task<T> FromHttpContentAsync<T>(HttpContent content, CancellationToken cancellationToken = default)
            {
                // An empty body or a literal "null" deserializes to null for reference types,
                // which the callers treat like a failed call.
                return JsonConvert.DeserializeObject<T>(await content.ReadAsStringAsync(cancellationToken));
            }

            public string GetFieldNameForProperty(PropertyInfo propertyInfo)
            {
                // Refit asks for field names here; a property without JsonProperty gives null.
                return propertyInfo.GetCustomAttribute<JsonPropertyAttribute>(true)?.PropertyName;
            }
        }
    }
}
