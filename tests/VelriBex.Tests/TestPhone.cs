using System;
using System.IO;
using System.Net.Http;
using System.Text.Json.Nodes;
using VelriBex.StandInPhone;
using Xunit;

namespace VelriBex.Tests
{
    /// <summary>
    /// Starts the app on the stand-in phone against the test run's league server, with a new data
    /// folder (a freshly installed app). Its users are in the "Phone data" collection.
    /// </summary>
    public static class TestPhone
    {
        public static Phone Start(string platform = "Android", bool offline = false, string dataFolder = null, string[] apps = null)
        {
            LeagueServerFixture.Started.GetAwaiter().GetResult();
            return Phone.Start(new PhoneOptions
            {
                DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "velribex-phone-tests-" + Guid.NewGuid().ToString("N")),
                Platform = platform,
                Offline = offline,
                Apps = apps ?? new string[0]
            });
        }

        /// <summary>The app started and logged in with the given account (the seeded user by default).</summary>
        public static Phone LoggedIn(string email = "jan@example.be", string password = "geheim123", string platform = "Android")
        {
            var phone = Start(platform);
            phone.Do("type Gebruikersnaam=" + email);
            phone.Do("type Wachtwoord=" + password);
            phone.Do("tap Login");
            return phone;
        }
    }

    /// <summary>Fresh accounts on the shared test server, and what it stores for them.</summary>
    public static class JobAccounts
    {
        public static string NewEmail() => "job" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.be";

        public static (System.Net.HttpStatusCode Status, string Body) Send(HttpMethod method, string path, string credentials, string json = null)
        {
            return LeagueServerTests.Send(method, "/bridator/api/" + path, LeagueServerTests.Basic(credentials + ":YOUR_CLIENT_TOKEN"), json).GetAwaiter().GetResult();
        }

        /// <summary>Registers a new account (password "geheim123" unless given) and returns its e-mail.</summary>
        public static string Register(string firstName = "Test", string lastName = "Lid", string password = "geheim123", string email = null)
        {
            email ??= NewEmail();
            var body = new JsonObject { ["userName"] = email, ["email"] = email, ["password"] = password, ["lastName"] = lastName, ["firstName"] = firstName };
            Assert.Contains("OK", Send(HttpMethod.Post, "account/register", ":", body.ToJsonString()).Body);
            return email;
        }

        public static JsonNode Account(string email) => JsonNode.Parse(Send(HttpMethod.Get, "account", email + ":geheim123").Body);
    }
}
