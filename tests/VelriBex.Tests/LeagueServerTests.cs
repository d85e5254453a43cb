/*
 * Tests the in-process league server over HTTP: which credentials each route accepts, the rules
 * for registering and whether accounts persist, result entry and the standings it feeds, and the
 * paged blog feed. LeagueServerFixture starts one shared server lazily, and Send awaits it before
 * every request, so no test has to start it itself. The restart test runs its own servers on the
 * next port with their own folder, which leaves the shared server's state alone. Data changed on
 * the shared server, such as an entered result, stays changed for every later test that uses it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Xunit;

namespace VelriBex.Tests
{
    /// <summary>
    /// The one stand-in league server of the test run, started in-process on 127.0.0.1:5080 with a
    /// fresh state folder. Its users are in the "Phone data" collection (ApiService reads the
    /// phone's Preferences), so they never run at the same time.
    /// </summary>
    public static class LeagueServerFixture
    {
        /// <summary>
        /// Read from the app's constants, so the server listens at the address the phone's
        /// ApiService sends its requests to.
        /// </summary>
        public static readonly string Url = Core.Constants.ApiResources.ServerUrl;

        /// <summary>
        /// Lazy runs the start only once, however many callers read Started, and keeps the same
        /// task afterwards, including a task that failed.
        /// </summary>
        private static readonly Lazy<Task<WebApplication>> Server = new Lazy<Task<WebApplication>>(() =>
            LeagueServer.Program.StartAsync(Url, NewFolder()));

        public static Task Started => Server.Value;

        /// <summary>
        /// A GUID in "N" format makes a new folder name on every call, so each server starts with
        /// no earlier state.
        /// </summary>
        public static string NewFolder() => Path.Combine(Path.GetTempPath(), "velribex-server-tests-" + Guid.NewGuid().ToString("N"));
    }

    [Collection("Phone data")]
    public class LeagueServerTests
    {
        /// <summary>
        /// Credentials are sent as Basic "user:password:token". An empty user and password with
        /// this token make the anonymous client.
        /// </summary>
        private const string Token = "YOUR_CLIENT_TOKEN";

        /// <summary>
        /// Builds a Basic header value from the raw text, encoded as UTF-8 and then as Base64.
        /// </summary>
        internal static string Basic(string value) => "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(value));

        /// <summary>
        /// Returns the status and body of any response, because SendAsync does not throw on 4xx or
        /// 5xx; this lets tests assert on refusals. url replaces the shared server's base address,
        /// and a null auth or json leaves out the header or the body.
        /// </summary>
        internal static async Task<(HttpStatusCode Status, string Body)> Send(HttpMethod method, string path, string auth, string json = null, string url = null)
        {
            await LeagueServerFixture.Started;
            using var client = new HttpClient();
            var request = new HttpRequestMessage(method, (url ?? LeagueServerFixture.Url) + path);
            // TryAddWithoutValidation adds the header as given, without parsing it, so badly
            // formed values still reach the server.
            if (auth != null) request.Headers.TryAddWithoutValidation("Authorization", auth);
            if (json != null) request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await client.SendAsync(request);
            return (response.StatusCode, await response.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Data routes need the client token. Account routes also need a matching user and
        /// password, with the e-mail matched regardless of case. Relation details are refused to
        /// the anonymous client, and the CMS route accepts only its own user and password.
        /// </summary>
        [Theory]
        [InlineData("/bridator/api/clubs", null, HttpStatusCode.Unauthorized)]
        [InlineData("/bridator/api/clubs", "::WRONG_TOKEN", HttpStatusCode.Unauthorized)]
        [InlineData("/bridator/api/clubs", "::" + Token, HttpStatusCode.OK)]
        [InlineData("/bridator/api/account", "::" + Token, HttpStatusCode.Unauthorized)]
        [InlineData("/bridator/api/account", "jan@example.be:fout:" + Token, HttpStatusCode.Unauthorized)]
        [InlineData("/bridator/api/account", "JAN@example.be:geheim123:" + Token, HttpStatusCode.OK)]
        [InlineData("/bridator/api/relations/detail?guid=REL00001", "::" + Token, HttpStatusCode.Unauthorized)]
        [InlineData("/cms/api/blog/items", "::" + Token, HttpStatusCode.Unauthorized)]
        [InlineData("/cms/api/blog/items", "YOUR_BLOG_API_USERNAME:YOUR_BLOG_API_PASSWORD", HttpStatusCode.OK)]
        public async Task Auth_ChecksTokenAccountAndCmsCredentials(string path, string credentials, HttpStatusCode expected)
        {
            var response = await Send(HttpMethod.Get, path, credentials == null ? null : Basic(credentials));
            Assert.Equal(expected, response.Status);
        }

        /// <summary>
        /// An empty last name or password gives WRONGINPUT. An address that is already registered
        /// gives ACCOUNTALREADYEXISTS, here written with different casing.
        /// </summary>
        [Theory]
        [InlineData("piet@example.be", "piet@example.be", "pw", "", "Piet", "WRONGINPUT")]
        [InlineData("piet@example.be", "piet@example.be", "", "Peeters", "Piet", "WRONGINPUT")]
        [InlineData("Jan@Example.be", "Jan@Example.be", "pw", "Peeters", "Jan", "ACCOUNTALREADYEXISTS")]
        public async Task Register_RefusesEmptyFieldsAndDuplicates(string userName, string email, string password, string lastName, string firstName, string expected)
        {
            var body = new JsonObject { ["userName"] = userName, ["email"] = email, ["password"] = password, ["lastName"] = lastName, ["firstName"] = firstName }.ToJsonString();
            var response = await Send(HttpMethod.Post, "/bridator/api/account/register", Basic("::" + Token), body);
            Assert.Equal(expected, (string)JsonNode.Parse(response.Body)["result"]);
        }

        [Fact]
        public async Task Register_CreatesLinkedAccountThatSurvivesARestart()
        {
            // The next port keeps this server apart from the shared one, which is already bound to
            // the configured port.
            var url = new UriBuilder(LeagueServerFixture.Url) { Port = new Uri(LeagueServerFixture.Url).Port + 1 }.Uri.ToString().TrimEnd('/');
            var folder = LeagueServerFixture.NewFolder();
            var user = Basic("lotte@example.be:sterk:" + Token);
            var body = "{\"userName\":\"lotte@example.be\",\"email\":\"lotte@example.be\",\"password\":\"sterk\",\"lastName\":\"Claes\",\"firstName\":\"Lotte\",\"relationNr\":\"100567\"}";
            try
            {
                // Disposing the application at the end of the block stops it, so the second start
                // can bind the same address and load from the same folder.
                await using (await LeagueServer.Program.StartAsync(url, folder))
                {
                    var created = await Send(HttpMethod.Post, "/bridator/api/account/register", Basic("::" + Token), body, url);
                    Assert.Equal("OK", (string)JsonNode.Parse(created.Body)["result"]);
                }

                await using (await LeagueServer.Program.StartAsync(url, folder))
                {
                    var account = await Send(HttpMethod.Get, "/bridator/api/account", user, null, url);
                    Assert.Equal(HttpStatusCode.OK, account.Status);
                    // The member number 100567 given at registration is still linked after the
                    // restart, as relation REL00002.
                    Assert.Equal("REL00002", (string)JsonNode.Parse(account.Body)["relationGuid"]);
                }
            }
            finally
            {
                // The folder is removed even when an assertion fails.
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Fetches a pool's detail as the anonymous client and returns its teams array.
        /// </summary>
        private static async Task<JsonArray> Standings(string pool)
        {
            var response = await Send(HttpMethod.Get, "/bridator/api/pools/detail?guid=" + pool, Basic("::" + Token));
            return JsonNode.Parse(response.Body)["teams"].AsArray();
        }

        /// <summary>
        /// Flattens a team to "rangNr guid wedAant/wedWinst/wedGelijk/wedVerloren wedPunt
        /// ptVoor-ptTegen", for example "1 CL000102HSE2 1/1/0/0 3 75-71".
        /// </summary>
        private static string Row(JsonNode team) =>
            $"{team["rangNr"]} {team["guid"]} {team["wedAant"]}/{team["wedWinst"]}/{team["wedGelijk"]}/{team["wedVerloren"]} {team["wedPunt"]} {team["ptVoor"]}-{team["ptTegen"]}";

        [Fact]
        public async Task EnterResult_ChecksGameTeamsPinAndScore_ThenStandingsFollow()
        {
            Assert.Equal(new[] { "1 CL000102HSE2 1/1/0/0 3 75-71", "2 CL000104HSE2 1/0/0/1 1 71-75" }, (await Standings("PL0TDM2B")).Select(Row));

            async Task<string> Enter(string guid, string score, string pin, string home = "CL000104HSE2", string away = "CL000102HSE2")
            {
                var body = new JsonObject { ["guid"] = guid, ["uitslag"] = score, ["pin"] = pin, ["teamThuisGUID"] = home, ["teamUitGUID"] = away }.ToJsonString();
                return (await Send(HttpMethod.Post, "/bridator/api/games/result", Basic("::" + Token), body)).Body;
            }

            // Each refused call breaks exactly one thing and gets its own result code: an unknown
            // game, home and away swapped, a wrong pin, or a score that is not a number.
            Assert.Equal("UNKNOWN_GAME", await Enter("G9999999", " 80- 60", "8835"));
            Assert.Equal("TEAM_MISMATCH", await Enter("G0000016", " 80- 60", "8835", "CL000102HSE2", "CL000104HSE2"));
            Assert.Equal("WRONG_PIN", await Enter("G0000016", " 80- 60", "0000"));
            Assert.Equal("BAD_SCORE", await Enter("G0000016", "tachtig", "8835"));
            // Worked example: the home side CL000104HSE2 wins 80-60 and goes from 1/0/0/1, 1
            // point, 71-75 to 2/1/0/1, 4 points, 151-135, while the away side goes from 75-71 to
            // 135-151. The expected rows fit 3 points for a win and 1 for a loss.
            Assert.Equal("OK", await Enter("G0000016", " 80- 60", "8835"));

            // The seeded results count as well, a draw included (TDM1: Heverzele 66-66 Westrand).
            Assert.Equal(new[] { "1 CL000104HSE2 2/1/0/1 4 151-135", "2 CL000102HSE2 2/1/0/1 4 135-151" }, (await Standings("PL0TDM2B")).Select(Row));
            // The third row of PL00TDM1, 3/1/1/1 with 6 points, fits 3 points for the win, 2 for
            // the draw and 1 for the loss.
            Assert.Equal("3 CL000102HSE1 3/1/1/1 6 221-228", Row((await Standings("PL00TDM1"))[2]));
        }

        [Fact]
        public async Task Blog_IsPagedNewestFirst_AndFilteredByCategoryWhole()
        {
            var cms = Basic("YOUR_BLOG_API_USERNAME:YOUR_BLOG_API_PASSWORD");
            var pages = new JsonArray[4];
            for (var page = 1; page <= 4; page++)
            {
                // Four pages are fetched so that one page past the end is included.
                pages[page - 1] = JsonNode.Parse((await Send(HttpMethod.Get, "/cms/api/blog/items?page=" + page, cms)).Body).AsArray();
            }

            // Twelve items at five per page give 5, 5 and 2, and page 4 comes back as an empty
            // array.
            Assert.Equal(new[] { 5, 5, 2, 0 }, pages.Select(p => p.Count));
            var stamps = pages.SelectMany(p => p).Select(b => long.Parse((string)b["publish_on"])).ToList();
            // publish_on is a numeric string, and the joined pages must already be in descending
            // order across page boundaries.
            Assert.Equal(stamps.OrderByDescending(s => s), stamps);
            Assert.Equal(12, pages.SelectMany(p => p).Select(b => (string)b["url"]).Distinct().Count());

            var jeugd = JsonNode.Parse((await Send(HttpMethod.Get, "/cms/api/blog/items?category=jeugd", cms)).Body).AsArray();
            Assert.Equal(4, jeugd.Count);
            // Every item the filter returns has exactly "jeugd" as its category_url.
            Assert.All(jeugd, b => Assert.Equal("jeugd", (string)b["category_url"]));
        }
    }
}
