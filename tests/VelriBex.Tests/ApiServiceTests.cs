using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using VelriBex.Core.API;
using VelriBex.Core.API.Enrichers;
using VelriBex.Core.Interfaces;
using VelriBex.Core.Model;
using VelriBex.Core.Model.API;
using VelriBex.Core.Model.API.Aldatec;
using VelriBex.Core.Model.Enum;
using VelriBex.Model;
using Xamarin.Essentials;
using Xunit;

namespace VelriBex.Tests
{
    /// <summary>
    /// StandInSettings.DataFolder is one static value for the whole process, so this class shares
    /// the "Phone data" collection and does not run alongside the phone tests.
    /// </summary>
    [Collection("Phone data")]
    public class ApiServiceTests : IDisposable
    {
        private readonly ApiService _api = new ApiService(new EnrichingHandlerProvider());

        public ApiServiceTests()
        {
            // This is set before any storage call, so one test's credentials and favourites cannot
            // leak into the next.
            StandInSettings.DataFolder = Path.Combine(Path.GetTempPath(), "velribex-apitests-" + Guid.NewGuid().ToString("N"));
            // Blocks until the test server is up, because a constructor cannot await; GetResult
            // rethrows a start failure as is, not wrapped in an AggregateException.
            LeagueServerFixture.Started.GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            // Directory.Delete throws for a missing folder, which is what a test that stored
            // nothing leaves; true also removes the files inside.
            if (Directory.Exists(StandInSettings.DataFolder)) Directory.Delete(StandInSettings.DataFolder, true);
        }

        /// <summary>Runs the app's AuthenticationEnricher on each request, as the phone's handler does.</summary>
        private class EnrichingHandlerProvider : IHttpMessageHandlerProvider
        {
            public HttpMessageHandler Create() => new Handler();

            private class Handler : DelegatingHandler
            {
                public Handler() : base(new HttpClientHandler()) { }

                protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
                {
                    // The enricher runs before the request is sent, so whatever it adds to the
                    // request goes out with it.
                    await new AuthenticationEnricher().Enrich(request, cancellationToken);
                    return await base.SendAsync(request, cancellationToken);
                }
            }
        }

        /// <summary>
        /// Each row names an API call, its id argument and the runtime type that the callers cast
        /// the object result to.
        /// </summary>
        [Theory]
        [InlineData(APIMethods.GetAllClubs, "", typeof(ObservableCollection<Club>))]
        [InlineData(APIMethods.GetAllPools, "", typeof(ObservableCollection<Pool>))]
        [InlineData(APIMethods.GetClubGames, "CL000101", typeof(ObservableCollection<Game>))]
        [InlineData(APIMethods.GetTeamGames, "CL000101HSE1", typeof(ObservableCollection<Game>))]
        [InlineData(APIMethods.GetCompetitionGames, "PL00TDM1", typeof(ObservableCollection<Game>))]
        [InlineData(APIMethods.GetBlogItems, "", typeof(List<BlogItem>))]
        [InlineData(APIMethods.GetBlogItemsByCategory, "jeugd", typeof(List<BlogItem>))]
        [InlineData(APIMethods.GetEventItems, "", typeof(List<EventItem>))]
        [InlineData(APIMethods.GetEventItemsByCategory, "clinics", typeof(List<EventItem>))]
        [InlineData(APIMethods.GetBlogCategories, "", typeof(List<GenericListClass>))]
        [InlineData(APIMethods.GetEventCategories, "", typeof(List<GenericListClass>))]
        public async Task Execute_ListsHaveTheTypesTheCallersCastTo(APIMethods method, string id, Type expected)
        {
            var result = await _api.Execute(id, method);
            Assert.IsType(expected, result);
            // Execute returns an object, so it is cast to IEnumerable to check that the server
            // gave at least one item.
            Assert.NotEmpty((IEnumerable)result);
            // Unknown ids give an empty list, never null.
            if (id != "") Assert.IsType(expected, await _api.Execute("ONBEKEND", method));
        }

        [Fact]
        public async Task Execute_DetailsCarryWhatTheViewModelsRead()
        {
            var detail = (GameDetail)await _api.Execute("G0000007", APIMethods.GetMatchDetail);
            // One Assert.Equal on a tuple checks both team ids and the pool name together.
            Assert.Equal(("CL000102HSE1", "CL000101HSE1", "Top Division Men 1"), (detail.Game.FirstTeamDetailId, detail.Game.SecondTeamDetailId, detail.Game.PoolName));
            // The server dates this game today, and the app gets it as text: two-digit day and
            // month, in day-month-year order with hyphens.
            Assert.Equal(DateTime.Today.ToString("dd-MM-yyyy"), detail.Game.Date);
            Assert.NotNull(detail.Game.AccomodationDetail.Address);

            var team = (Team)await _api.Execute(detail.Game.FirstTeamDetailId, APIMethods.GetTeamDetail);
            Assert.Single(team.Pools, p => p.Id == detail.Game.PoolId);
            // The first eight characters of a team id are its club's id: CL000102HSE1 gives
            // CL000102.
            var club = (Club)await _api.Execute(team.Id.Substring(0, 8), APIMethods.GetClubDetail);
            Assert.All(club.Teams, t => Assert.NotNull(t.Pools));
            var pool = (Pool)await _api.Execute(detail.Game.PoolId, APIMethods.GetPoolDetail);
            Assert.Equal(new[] { "1", "2", "3", "4" }, pool.Teams.Select(t => t.RankNr));

            Assert.Equal("competitie", ((BlogItem)await _api.Execute("seizoensstart", APIMethods.GetBlogItemDetail)).category_url);
            Assert.NotNull(((EventItem)await _api.Execute("paastornooi", APIMethods.GetEventItemDetail)).ends_on);
            // Unlike the lists, a detail with an unknown id is null.
            Assert.Null(await _api.Execute("ONBEKEND", APIMethods.GetMatchDetail));
            Assert.Null(await _api.Execute("ONBEKEND", APIMethods.GetClubDetail));

            // "" is page 1 and "2" the next page, which the calendar appends.
            var first = (List<BlogItem>)await _api.Execute("", APIMethods.GetBlogItems);
            var second = (List<BlogItem>)await _api.Execute("2", APIMethods.GetBlogItems);
            // Judged by url, no blog item from page 1 turns up again on page 2.
            Assert.Empty(first.Select(b => b.url).Intersect(second.Select(b => b.url)));

            Assert.Equal("icon.png", await _api.GetLogo("CL000102"));
            Assert.Equal("icon.png", await _api.GetLogo("ONBEKEND"));
        }

        [Fact]
        public async Task Register_StoresTheCredentials_SoTheNewAccountLogsIn()
        {
            Assert.Null(await _api.GetUser());
            // User name and e-mail are the same address; the sixth argument may be null or left
            // out, as the next call shows.
            Assert.Equal(ApiErrorMessageType.OK, await _api.Register("piet@example.be", "piet@example.be", "pw1", "Peeters", "Piet", null));
            Assert.Equal("Piet", (await _api.GetUser()).Firstname);
            Assert.Equal(ApiErrorMessageType.ACCOUNTALREADYEXISTS, await _api.Register("piet@example.be", "piet@example.be", "pw1", "Peeters", "Piet"));

            Assert.True(await _api.ChangePassWord("pw2"));
            // The new password replaces the stored one, so the next GetUser still logs in.
            Assert.Equal("pw2", await SecureStorage.GetAsync("PASSWORD_KEY"));
            Assert.NotNull(await _api.GetUser());

            Assert.Equal(ApiErrorMessageType.ERROR, await _api.ForgotPassword("niemand@example.be"));
            Assert.Equal(ApiErrorMessageType.OK, await _api.ForgotPassword("piet@example.be"));
            // The server has replaced the password, so the one still stored no longer logs in and
            // GetUser gives null.
            Assert.Null(await _api.GetUser());
        }

        [Fact]
        public async Task Account_FavoritesByType_LinkAndProfile()
        {
            // Stores the login of an account the server already has, under the keys the app reads,
            // as if the user had logged in on the phone.
            Preferences.Set("EMAIL_KEY", "jan@example.be");
            await SecureStorage.SetAsync("PASSWORD_KEY", "geheim123");
            var favorites = new ObservableCollection<Favorite>
            {
                new Favorite { Id = "CL000103", Name = "Basket Lommerbeek", Type = FavType.Club },
                new Favorite { Id = "CL000104HSE1", Name = "BC Westrand HSE A", Type = FavType.Team, Entity = "100" },
                new Favorite { Id = "PL0TDM2A", Name = "Top Division Men 2A", Type = FavType.Reeks }
            };
            Assert.True(await _api.UpdateUserFavorites(favorites));
            var user = await _api.GetUser();
            // The server sets each favourite's entity number from its type: 100 for a club, 102
            // for a team, 103 for a reeks. The team's Entity of "100" comes back as 102.
            Assert.Equal(new[] { "100 CL000103", "102 CL000104HSE1", "103 PL0TDM2A" }, user.Favorites.Select(f => $"{f.Entity} {f.Guid}"));

            Assert.False(await _api.LinkAccount("999999"));
            Assert.True(await _api.LinkAccount("100890"));
            // Linking set RelationGuid on the user, and this call resolves it to the relation's
            // details.
            var relation = await _api.GetUserRelationDetails((await _api.GetUser()).RelationGuid);
            Assert.Equal(("Koen", 2), (relation.FirstName, relation.PreviousClubsMembershipHistories.Count));

            var profile = new UserInfo { Email = "jan.peeters@example.be", Firstname = "Jan", Lastname = "Peeters", Length = 190, Weight = 80, Position = "Center", IssGuid = user.IssGuid };
            Assert.True(await _api.UpdateUser(profile));
            profile.IssGuid = "ANDERE";
            // The same profile with a different IssGuid is refused.
            Assert.False(await _api.UpdateUser(profile));
            Assert.Equal(("jan.peeters@example.be", "Center", 190), ((await _api.GetUser()).Email, (await _api.GetUser()).Position, (await _api.GetUser()).Length));
        }

        [Fact]
        public async Task EnterGameResult_NeedsThePin_ThenTheGamesShowIt()
        {
            // A wrong pin comes back as the text WRONG_PIN, not as an exception.
            Assert.Equal("WRONG_PIN", await _api.EnterGameResult("G0000022", " 55- 50", "1111", "CL000104DSE2", "CL000101DSE2"));
            Assert.Equal("OK", await _api.EnterGameResult("G0000022", " 55- 50", "7918", "CL000104DSE2", "CL000101DSE2"));
            var games = (ObservableCollection<Game>)await _api.Execute("PL0LD2DA", APIMethods.GetCompetitionGames);
            // Read back through the competition games, the score has no spaces: " 55- 50" reads
            // 55-50.
            Assert.Equal("55-50", games.Single(g => g.Id == "G0000022").ScoreText);
            Assert.True(await _api.SendPush("6PL0LD2DA", "6PL0LD2DA", "De eindscore van de wedstrijd is 55-50"));
        }
    }
}
