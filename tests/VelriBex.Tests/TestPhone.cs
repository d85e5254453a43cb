using System;
using System.IO;
using VelriBex.StandInPhone;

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
}
