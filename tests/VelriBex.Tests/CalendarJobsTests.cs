/*
 * Drives the app's calendar, game detail, result entry, push handling, ranking tab and main tabs
 * through a logged-in test phone, asserting on the screen text that each phone.Do command returns.
 * Every test starts its own phone and quits it in a finally block. Several tests also act outside
 * the phone: one posts a result straight to the league server, one geocodes an address, one
 * captures console output to check the pushes sent. The ranking test changes the screen
 * orientation and sets it back to portrait, because that setting is shared with the other tests in
 * the collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Android.StandIn;
using VelriBex.StandInPhone;
using Xamarin.Essentials;
using Xunit;

namespace VelriBex.Tests
{
    // Issue 7: the calendar, the games, results, pushes, rankings and the main tabs, on the phone as
    // the seeded user (favourites: club BC Ravelo, team Sporting Heverzele HSE A, pool Top Division Men 1).
    [Collection("Phone data")]
    public class CalendarJobsTests
    {
        /// <summary>
        /// Formats a day relative to today with the current culture's "dd MMM yyyy" pattern, so it
        /// matches the calendar header only when the app formats with the same culture; Day(0) is
        /// today and Day(-2) is the day before yesterday.
        /// </summary>
        static string Day(int days) => DateTime.Today.AddDays(days).ToString("dd MMM yyyy");

        [Fact]
        public void Calendar_BrowsesDayByDay_WithArrowsAndSwipes()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                Assert.Contains("<datum: {" + Day(0) + "}>", phone.Do("tap Kalender"));
                // Yesterday has no game of the favourites: "<" goes on to the day before, with its scores.
                var screen = phone.Do("tap <");
                // The "<" arrow skips the empty yesterday, so one tap lands two days back on the
                // nearest day that has a favourite's game.
                Assert.Contains("<datum: {" + Day(-2) + "}>", screen);
                Assert.Contains("| BC Ravelo HSE A | img:clubs | 59-74 | Sporthal De Linde | BC Westrand HSE A", screen);
                // ">" skips the empty yesterday in the other direction as well, which is why one
                // tap from Day(-2) returns straight to today.
                Assert.Contains("<datum: {" + Day(0) + "}>", phone.Do("tap >"));
                // Swiping shows the neighbour day, an empty one says so.
                screen = phone.Do("swipe right");
                // Unlike the arrows, a swipe does not skip empty days: swiping right from today
                // shows yesterday, together with its no-games message.
                Assert.Contains("<datum: {" + Day(-1) + "}>", screen);
                Assert.Contains("Vandaag zijn er geen wedstrijden", screen);
                Assert.Contains("<datum: {" + Day(0) + "}>", phone.Do("swipe left"));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public async System.Threading.Tasks.Task Calendar_DatePickerJumpsToTheDay_AndPullToRefreshReloadsTheGames()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                phone.Do("tap Kalender");
                // The down image opens the date picker, and the returned screen text reports that
                // it is open.
                Assert.Contains("(datumkiezer open", phone.Do("tap img:down"));
                // The picker takes the date as "yyyy-MM-dd", six days from today; the header
                // should then read Day(6).
                var screen = phone.Do("date " + DateTime.Today.AddDays(6).ToString("yyyy-MM-dd"));
                Assert.Contains("<datum: {" + Day(6) + "}>", screen);
                // A game that has no result yet shows "-" in the score column.
                Assert.Contains("- 19:15 | Basket Lommerbeek HSE A | img:clubs | - | Sporthal Ter Beek | Sporting Heverzele HSE A", screen);

                // A result entered elsewhere shows after pulling the list down.
                await LeagueServerFixture.Started;
                // The result is posted directly to the league server's games/result endpoint
                // rather than through the phone, so the phone can only learn of it by reloading.
                using var client = new HttpClient();
                var request = new HttpRequestMessage(HttpMethod.Post, LeagueServerFixture.Url + "/bridator/api/games/result");
                // The Basic Authorization header is built from the UTF-8 bytes of a fixed
                // credential string; TryAddWithoutValidation adds the header without checking its
                // format.
                request.Headers.TryAddWithoutValidation("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("::YOUR_CLIENT_TOKEN")));
                request.Content = new StringContent(new JsonObject { ["guid"] = "G0000012", ["uitslag"] = " 61- 60", ["pin"] = "6620",
                    ["teamThuisGUID"] = "CL000103HSE1", ["teamUitGUID"] = "CL000102HSE1" }.ToJsonString(), Encoding.UTF8, "application/json");
                // The test stops here unless the server's response body is exactly "OK".
                Assert.Equal("OK", await (await client.SendAsync(request)).Content.ReadAsStringAsync());
                // The "refresh" command pulls the list down; the same 19:15 game now shows the
                // posted score in place of "-".
                Assert.Contains("- 19:15 | Basket Lommerbeek HSE A | img:clubs | 61-60 | Sporthal Ter Beek | Sporting Heverzele HSE A", phone.Do("refresh"));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void GameDetail_OpensFromTheCalendar()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                phone.Do("tap Kalender");
                // The list runs its command again with null after the tap: no crash, no loader left.
                var screen = phone.Do("tap Sporting Heverzele HSE A");
                // Tapping a team name in the calendar opens its game's detail page, showing
                // today's 20:00 game.
                Assert.StartsWith("== Wedstrijdinfo ==", screen);
                // The detail lists the long-format date, the time, home team, score ("-" when
                // unplayed), hall and away team, each on its own indented line.
                Assert.Contains("  " + DateTime.Today.ToString("dd MMMM yyyy") + "\n  20:00\n  Sporting Heverzele HSE A\n  -\n  Sportcentrum Heverzele\n  BC Ravelo HSE A", screen);
                Assert.Contains("Scheidsrechters.\n  P. Janssens, K. Peeters", screen);
                Assert.Contains("<Parkweg 1", screen);
                Assert.Contains("<Top Division Men 1: Heren Senioren>", screen);
                Assert.Contains("Wedstrijdcode:  TDM1007", screen);
                // Here and in the later tests, a missing "((" on screen is the check that no
                // loader is left showing.
                Assert.DoesNotContain("((", screen);
                Assert.DoesNotContain("crash", screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void GameDetail_RoutesToTheVenue_AndOpensThePoolRanking()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                phone.Do("tap Kalender");
                phone.Do("tap BC Westrand HSE A");
                // Geocodes the venue's address through Xamarin.Essentials and takes the first
                // result, so the expected route uses the same coordinates the app should compute.
                var where = Geocoding.GetLocationsAsync("Zandweg 22 \n2610 Antwerpen \nBelgië").Result.First();
                var screen = phone.Do("tap Zandweg");
                // Tapping the street line fires an Android VIEW intent with a maps directions URL,
                // set to driving, that ends at the geocoded point.
                Assert.Contains($">> intent android.intent.action.VIEW https://www.google.com/maps/dir/?api=1&destination={where.Latitude},{where.Longitude}&travelmode=driving", screen);
                Assert.DoesNotContain("((", screen);
                // Without network the geocoder fails: the route goes to the fixed point, no loader left.
                phone.Do("network off");
                screen = phone.Do("tap Zandweg");
                // With the network off, the route uses the fixed destination 51.13,4.25 instead of
                // a geocoded one.
                Assert.Contains("destination=51.13,4.25&travelmode=driving", screen);
                Assert.DoesNotContain("((", screen);
                // The network is switched back on before the pool link is tapped, so the ranking
                // can load.
                phone.Do("network on");

                screen = phone.Do("tap Top Division Men 1: Heren Senioren");
                Assert.StartsWith("== Rangschikking ==  [RankingView]", screen);
                // The ranking opens in portrait columns (NR, NAAM, #, PT), with its first row
                // numbered 1.
                Assert.Contains("TOP DIVISION MEN 1\n  NR  NAAM  #  PT\n  - 1", screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void EnterResult_WrongCodeRefused_InputsChecked_RightCodeStoresTheScoreAndPushes()
        {
            // Keeps the real console writer so it can be restored; push messages are read from
            // console output.
            var console = Console.Out;
            var pushes = new StringWriter();
            var phone = TestPhone.LoggedIn();
            try
            {
                phone.Do("tap Kalender");
                phone.Do("tap BC Westrand HSE A");
                phone.Do("tap Uitslag invoeren");
                // A wrong security code still opens the score dialog on the next tap; the refusal
                // only comes after the score is submitted.
                phone.Do("type Security code=1111");
                Assert.Contains("+-- Vul de uitslag in --", phone.Do("tap OK"));
                // Submitting empty fields keeps the dialog open, names the away score in the
                // warning and marks the empty home field red.
                var screen = phone.Do("tap OK");
                Assert.Contains("| 'Uitslag uitteam' moet numeriek zijn en niet meer dan 3 cijfers hebben.", screen);
                Assert.Contains("| Uitslag thuisteam: {} (rood)", screen);
                phone.Do("type Uitslag thuisteam=1234");
                // The number field takes digits only.
                Assert.Contains("| Uitslag uitteam: {7}", phone.Do("type Uitslag uitteam=-7"));
                screen = phone.Do("tap OK");
                Assert.Contains("| 'Uitslag thuisteam' moet numeriek zijn en niet meer dan 3 cijfers hebben.", screen);
                phone.Do("type Uitslag thuisteam=80");
                // With valid scores but the wrong code, the submit fails and the game in the page
                // behind still shows "-".
                screen = phone.Do("tap OK");
                Assert.Contains("+-- Mislukt! --\n| Er liep iets mis bij het ingeven van je score!", screen);
                Assert.Contains("BC Westrand HSE A\n  -\n", screen);

                phone.Do("tap OK");
                phone.Do("tap Uitslag invoeren");
                phone.Do("type Security code=6489");
                phone.Do("tap OK");
                phone.Do("type Uitslag thuisteam=80");
                phone.Do("type Uitslag uitteam=75");
                // Output is captured only around the successful submit, through a synchronized
                // writer, and the console is restored immediately afterwards so unrelated output
                // is not mixed into the push check.
                Console.SetOut(TextWriter.Synchronized(pushes));
                screen = phone.Do("tap OK");
                Console.SetOut(console);
                Assert.Contains("+-- Succes! --", screen);
                Assert.Contains("BC Westrand HSE A\n  80-75\n", screen);
                var text = ": De eindscore van de wedstrijd in de reeks Top Division Men 1 tussen BC Westrand HSE A en Basket Lommerbeek HSE A is 80-75";
                // One push per tag: both teams prefixed "3", both clubs "2" and the pool "6", each
                // logged as "tag=tag" followed by the score text.
                foreach (var tag in new[] { "3CL000104HSE1", "3CL000103HSE1", "2CL000104", "2CL000103", "6PL00TDM1" })
                    Assert.Contains("[push] " + tag + "=" + tag + text, pushes.ToString());

                phone.Do("tap OK");
                // Going back, the calendar row for the game shows the stored 80-75.
                Assert.Contains("- 19:15 | BC Westrand HSE A | img:clubs | 80-75 | Sporthal Westrand | Basket Lommerbeek HSE A", phone.Do("back"));
                phone.Do("tap Rangschikking");
                // The pool ranking now includes the home team's new line, with the values 4 and
                // 11.
                Assert.Contains("BC Westrand HSE A  4  11", phone.Do("tap Top Division Men 1"));
            }
            finally
            {
                // Restoring the console again here covers an assertion failing while the writer
                // was still redirected.
                Console.SetOut(console);
                phone.Quit();
            }
        }

        [Fact]
        public void Push_OpensTheGame_AfterAskingInFront_AndStraightFromTheBackground()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                var screen = phone.Do("push G0000007 Nieuwe uitslag");
                // With the app in front, a push first asks the user, offering to go to the game
                // detail or cancel.
                Assert.Contains("+-- Nieuw bericht --\n| Bericht: Nieuwe uitslag\n| [Ga naar wedstrijddetail] [Annuleer]", screen);
                // Cancelling leaves the user on the news tab.
                Assert.StartsWith("== Nieuws ==", phone.Do("tap Annuleer"));
                phone.Do("push G0000007 Nieuwe uitslag");
                screen = phone.Do("tap Ga naar wedstrijddetail");
                Assert.StartsWith("== Wedstrijdinfo ==", screen);
                Assert.Contains("Wedstrijdcode:  TDM1007", screen);

                phone.Do("back");
                // The "home" command sends the app to the background; a push then opens the game
                // detail directly, without the question.
                phone.Do("home");
                screen = phone.Do("push G0000016 Andere uitslag");
                Assert.StartsWith("== Wedstrijdinfo ==", screen);
                Assert.Contains("Wedstrijdcode:  TDM2B002", screen);
                Assert.DoesNotContain("Nieuw bericht", screen);

                // A push for a game the server does not know: an alert, no loader left.
                phone.Do("back");
                phone.Do("push G9999999 Oud bericht");
                screen = phone.Do("tap Ga naar wedstrijddetail");
                // A push for a game the server does not know leads to the "cannot find one of the
                // teams" alert instead of a detail page.
                Assert.Contains("| Kan een van de teams niet vinden!", screen);
                Assert.DoesNotContain("((", screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void RankingTab_ShowsAFavouritesRanking_InPortraitAndLandscapeColumns()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                var screen = phone.Do("tap Rangschikking");
                // The ranking tab lists the favourite team and the favourite pool.
                Assert.Contains("  - Sporting Heverzele HSE A  >\n  - Top Division Men 1  >", screen);
                // A team's ranking is its (first) pool's.
                Assert.Contains("TOP DIVISION MEN 1\n  NR  NAAM  #  PT\n", phone.Do("tap Sporting Heverzele HSE A"));
                // Rotating to landscape adds the W, G, V, DV and DT columns; rotating again
                // returns to the four portrait columns.
                Assert.Contains("TOP DIVISION MEN 1\n  NR  NAAM  #  W  G  V  DV  DT  PT\n", phone.Do("rotate"));
                Assert.Contains("  NR  NAAM  #  PT\n", phone.Do("rotate"));
            }
            finally
            {
                // Orientation is a shared setting, so it is reset to portrait even when an
                // assertion fails mid-test.
                StandInSettings.SetOrientation(DisplayOrientation.Portrait);
                phone.Quit();
            }
        }

        [Fact]
        public void Tabs_TitleFollowsTheTab_AlsoAfterSavingFavourites_AndBackClosesTheApp()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                Assert.StartsWith("== Nieuws ==", phone.Screen);
                // Each tab name maps to the page title expected in the "== title ==" header; the
                // calendar tab's title differs from its tab name.
                foreach (var (tab, title) in new[] { ("Kalender", "Wedstrijdkalender"), ("Rangschikking", "Rangschikking"), ("Clubs", "Clubs"),
                    ("Agenda", "Agenda"), ("Profiel", "Profiel"), ("Instellingen", "Instellingen"), ("Contact", "Contact"), ("Nieuws", "Nieuws") })
                    Assert.StartsWith("== " + title + " ==", phone.Do("tap " + tab));

                // "Klaar" on the favourites opens a new main page on the calendar tab.
                phone.Do("tap Kalender");
                // The favourites icon opens the favourites page; "Klaar" then rebuilds the main
                // page on the calendar tab.
                phone.Do("tap img:favoritesIcon.png");
                Assert.StartsWith("== Wedstrijdkalender ==", phone.Do("tap Klaar"));
                // Switching tabs after that rebuild must still update the title.
                Assert.StartsWith("== Rangschikking ==", phone.Do("tap Rangschikking"));

                // Back from the main page closes the app, which the screen reports as a finish
                // call.
                Assert.Contains("== (app gesloten) ==\n>> finish", phone.Do("back"));
            }
            finally
            {
                phone.Quit();
            }
        }
    }
}
