using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using VelriBex.Core;
using VelriBex.Core.API.Enrichers;
using VelriBex.Core.Extensions;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Interfaces;
using Xamarin.Essentials;
using Xunit;

namespace VelriBex.Tests
{
    // Tests that use the phone's stored data (Preferences, StandInSettings) share this collection,
    // so they do not run at the same time.
    [CollectionDefinition("Phone data")]
    public class PhoneDataCollection
    {
    }

    [Collection("Phone data")]
    public class CoreTests
    {
        private static string Base64(string value) => Convert.ToBase64String(Encoding.UTF8.GetBytes(value));

        private static async Task<string> AuthorizationFor(string url)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            await new AuthenticationEnricher().Enrich(request, CancellationToken.None);
            return string.Join(",", request.Headers.GetValues("Authorization"));
        }

        [Fact]
        public async Task AuthenticationEnricher_ChoosesCredentialsByServer()
        {
            StandInSettings.DataFolder = Path.Combine(Path.GetTempPath(), "velribex-coretests-" + Guid.NewGuid().ToString("N"));
            try
            {
                Preferences.Set("EMAIL_KEY", "jan@club.example");
                await SecureStorage.SetAsync("PASSWORD_KEY", "geheim");
                var league = "http://127.0.0.1:5080/bridator/api/account";
                var cms = "http://127.0.0.1:5080/cms/api/blog/items";
                var blogCredentials = "Basic " + Base64($"{Core.Constants.ApiResources.BlogApiUsername}:{Core.Constants.ApiResources.BlogApiPassword}");

                // League calls carry the user's email, password and the client token.
                Assert.Equal("Basic " + Base64($"jan@club.example:geheim:{Core.Constants.ApiResources.ClientTokenKey}"), await AuthorizationFor(league));
                Assert.Equal(blogCredentials, await AuthorizationFor(cms));

                // A stored auth header replaces the user credentials on league calls only.
                Preferences.Set("AUTH_HEADER_KEY", "dG9rZW4=");
                Assert.Equal("Basic dG9rZW4=", await AuthorizationFor(league));
                Assert.Equal(blogCredentials, await AuthorizationFor(cms));

                // A guest (nothing stored) still sends the client token.
                Preferences.Clear();
                SecureStorage.Remove("PASSWORD_KEY");
                Assert.Equal("Basic " + Base64($"::{Core.Constants.ApiResources.ClientTokenKey}"), await AuthorizationFor(league));
            }
            finally
            {
                Directory.Delete(StandInSettings.DataFolder, true);
            }
        }

        private class Enricher : IHttpRequestEnricher
        {
            public Enricher(int priority) => Priority = priority;
            public int Priority { get; }
            public Task Enrich(HttpRequestMessage request, CancellationToken cancellationToken) => Task.CompletedTask;
        }

        private class OtherEnricher : Enricher
        {
            public OtherEnricher(int priority) : base(priority) { }
        }

        [Fact]
        public void EnricherComparer_OrdersNullThenPriorityThenTypeName()
        {
            var authentication = new AuthenticationEnricher();
            var low = new OtherEnricher(1);
            var sameLow = new Enricher(1);
            var high = new Enricher(5);
            var list = new List<IHttpRequestEnricher> { high, low, null, sameLow, authentication };

            list.Sort(HttpRequestEnricherComparer.Comparer);

            // Same priority: ordered by full type name ("...CoreTests+Enricher" before "...+OtherEnricher").
            Assert.Equal(new IHttpRequestEnricher[] { null, authentication, sameLow, low, high }, list);
            Assert.Equal(0, HttpRequestEnricherComparer.Comparer.Compare(high, high));
        }

        [Fact]
        public void CustomCommand_IgnoresNullArgumentButPlainCommandRuns()
        {
            var received = new List<string>();
            var command = new CustomCommand<string>(received.Add);
            var plainRuns = 0;
            var plain = new CustomCommand(() => plainRuns++);

            // ListViewEx: the tapped item, then null when it clears the selection.
            command.Execute("Team A");
            command.Execute(null);
            // ExtendedSwitch executes with null.
            plain.Execute(null);

            Assert.Equal(new[] { "Team A" }, received);
            Assert.Equal(1, plainRuns);
        }

        [Fact]
        public void CalendarDayMatchesFeedDates()
        {
            var day = new DateTime(2024, 10, 5);

            // The calendar keeps a game when its feed date equals the day's short format.
            Assert.Equal("05-10-2024".CheckIfDateNull(), day.ToFormattedString(true));
            // A game without a date gets a date that still parses, and never matches a real day.
            Assert.Equal(DateTime.MinValue.Date, DateTime.ParseExact(((string)null).CheckIfDateNull(), "dd-MM-yyyy", null));
            // The selected date is read back with DateTime.Parse.
            Assert.Equal(day, DateTime.Parse(day.ToFormattedString()));
            // Games of a day are ordered by their start time "HH.mm".
            Assert.Equal(new[] { "9.00", "14.30", "20.15" }, new[] { "20.15", "9.00", "14.30" }.OrderBy(x => x.ToDouble()));
        }

        [Theory]
        [InlineData("1727776800", "2024-10-01T10:00:00")]
        [InlineData(null, "1970-01-01T00:00:00")]
        public void UnixTimeStampToDateTime_ReadsCmsSeconds(string stamp, string utc)
        {
            var expected = DateTime.Parse(utc, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
            Assert.Equal(expected, stamp.UnixTimeStampToDateTime().ToUniversalTime());
        }
    }
}
