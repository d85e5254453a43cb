using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using VelriBex.StandInPhone;
using Xunit;

namespace VelriBex.Tests
{
    /// <summary>
    /// The phone and JobAccounts share process-wide state with the other classes in this
    /// collection, so xUnit runs these classes one after another instead of in parallel.
    /// </summary>
    [Collection("Phone data")]
    public class FavoritesJobsTests
    {
        /// <summary>
        /// Starts a phone and taps the option not to register, which leaves the user on the
        /// favourites screen as a guest. The caller owns the returned phone and must quit it.
        /// </summary>
        private static Phone Guest()
        {
            var phone = TestPhone.Start();
            phone.Do("tap Ik kies ervoor om niet te registreren");
            return phone;
        }

        [Fact]
        public void Job1_SearchNeedsThreeLettersAndAHit_StarsAClubAndThePoolShortcuts()
        {
            var phone = Guest();
            try
            {
                // The seeded pool starts picked, shown by the filled circle, and tapping its row
                // unpicks it, which shows that the row toggles.
                Assert.Contains("<img:CircleFilled  Top Division Men 2A>", phone.Screen);
                Assert.Contains("<img:Circle  Top Division Men 2A>", phone.Do("tap Top Division Men 2A"));

                // Two letters give no hits, while four letters show the club with an empty star. A
                // bare "tap img:star" taps the first star on the screen and fills it.
                Assert.DoesNotContain("Sporting Heverzele", phone.Do("type Zoek=Sp"));
                Assert.Contains("- Sporting Heverzele  <img:star>  >", phone.Do("type Zoek=Spor"));
                Assert.Contains("- Sporting Heverzele  <img:starFilled>  >", phone.Do("tap img:star"));
                // A pool further down the search is starred by naming its row.
                phone.Do("type Zoek=Landelijke");
                // "row name img:star" targets the star on that one row, so only 2e Landelijke
                // Dames A fills while 1e Landelijke Dames stays empty.
                var pools = phone.Do("tap 2e Landelijke Dames A img:star");
                Assert.Contains("- 1e Landelijke Dames  <img:star>", pools);
                Assert.Contains("- 2e Landelijke Dames A  <img:starFilled>", pools);
                // No hit hides the search list (the picked list shows again).
                Assert.DoesNotContain("- Sporting Heverzele  <img:star", phone.Do("type Zoek=xyzq"));

                // A pool row has no teams: tapping it stays on the search, with no loader left up.
                phone.Do("type Zoek=Women");
                // "Women" returns pool rows. Tapping a pool's name rather than its star must
                // neither crash nor leave the "Teams ophalen" text on screen.
                var screen = phone.Do("tap Top Division Women 1");
                Assert.DoesNotContain("crash", screen);
                Assert.DoesNotContain("Teams ophalen", screen);
                // The screen text opens with the page title and the view name in brackets, so
                // StartsWith confirms that the view did not change.
                Assert.StartsWith("== Favorieten ==  [FavoritesView]", screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job2_PicksTeamsOneByOneOrAll_KlaarBringsThemBackWithTheirGames()
        {
            var phone = Guest();
            try
            {
                // Leaving with the bar's arrow drops the picks.
                phone.Do("type Zoek=Westr");
                phone.Do("tap BC Westrand");
                phone.Do("tap BC Westrand HSE A");
                // After going up, the club still has an empty star, and clearing the search shows
                // the picked list without the team tapped before.
                Assert.Contains("- BC Westrand  <img:star>  >", phone.Do("up"));
                Assert.DoesNotContain("BC Westrand HSE A", phone.Do("type Zoek="));

                phone.Do("type Zoek=Westr");
                Assert.Contains("- BC Westrand DSE B", phone.Do("tap BC Westrand"));
                // With one of the club's teams picked, the add-all button carries an orange star
                // and the picked team's star is filled.
                var teams = phone.Do("tap BC Westrand HSE B");
                Assert.Contains("<Voeg alle teams toe  img:starOrange.png>", teams);
                Assert.Contains("- BC Westrand HSE B  img:starFilled", teams);
                // Klaar returns to the search with the club's star orange. The empty search then
                // lists only the picked team, marked with the orange eye.
                Assert.Contains("- BC Westrand  <img:starOrange>  >", phone.Do("tap Klaar"));
                var picked = phone.Do("type Zoek=");
                Assert.Contains("- BC Westrand HSE B  <img:eyeoranje>", picked);
                Assert.DoesNotContain("BC Westrand DSE A", picked);

                phone.Do("type Zoek=Westr");
                phone.Do("tap BC Westrand");
                // Add-all fills every team's star. After Klaar the empty search lists DSE A as
                // well, although it was never tapped on its own.
                Assert.Contains("img:starFilled.png", phone.Do("tap Voeg alle teams toe"));
                phone.Do("tap Klaar");
                // Teams added all at once load their games like teams picked one by one.
                Assert.Contains("- BC Westrand DSE A  <img:eyeoranje>", phone.Do("type Zoek="));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job2_AClubOpenedAgainKeepsItsPickedTeams_AndADeletedTeamGoesForGood()
        {
            var phone = Guest();
            try
            {
                // Two teams are picked on the first visit, so the second visit can unpick one and
                // still leave a partial pick.
                phone.Do("type Zoek=Westr");
                phone.Do("tap BC Westrand");
                phone.Do("tap BC Westrand HSE A");
                phone.Do("tap BC Westrand HSE B");
                phone.Do("tap Klaar");
                // Opened again, both teams are picked: dropping one leaves the other, so the star stays orange.
                phone.Do("tap BC Westrand");
                Assert.Contains("<Voeg alle teams toe  img:starOrange.png>", phone.Do("tap BC Westrand HSE A"));
                phone.Do("tap Klaar");
                // HSE B came back from both visits; deleting it takes it away.
                phone.Do("type Zoek=");
                // "row name img:delete" targets that row's delete, which removes the team from the
                // picked list.
                Assert.DoesNotContain("BC Westrand HSE B", phone.Do("tap BC Westrand HSE B img:delete"));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job3_EyeOffKeepsAFavouriteOutOfTheCalendar_DeleteDropsIt()
        {
            // A freshly registered account means no favourites from earlier tests can affect the
            // server-side check below.
            var email = JobAccounts.Register();
            var phone = TestPhone.LoggedIn(email);
            try
            {
                phone.Do("tap Kalender");
                phone.Do("tap img:favoritesIcon.png");
                // Each search puts that club's star first on the screen, so tapping the first star
                // favourites the club that was searched for.
                foreach (var name in new[] { "Westrand", "Ravelo", "Lommerbeek" })
                {
                    phone.Do("type Zoek=" + name);
                    phone.Do("tap img:star");
                }
                phone.Do("type Zoek=");
                // The second row's eye, then the first row's delete.
                var picked = phone.Do("tap BC Ravelo img:eyeoranje");
                Assert.Contains("- BC Westrand  <img:eyeoranje>", picked);
                Assert.Contains("- BC Ravelo  <img:eyeblack>", picked);
                // A bare "tap img:delete" taps the first delete on the screen, which belongs to
                // Westrand's row.
                Assert.DoesNotContain("BC Westrand", phone.Do("tap img:delete"));

                // Today's games: Westrand HSE A v Lommerbeek HSE A is shown, Heverzele v Ravelo is not.
                var calendar = phone.Do("tap Klaar");
                Assert.Contains("Basket Lommerbeek HSE A", calendar);
                Assert.DoesNotContain("BC Ravelo HSE A", calendar);
                // The deleted club's games are not fetched either (Heverzele HSE B v Westrand HSE B).
                Assert.DoesNotContain("BC Westrand HSE B", calendar);
                // Only the hidden club and Lommerbeek stay stored, in the order they were starred.
                // Hiding a favourite keeps it on the account; deleting it removes it.
                var stored = JobAccounts.Account(email)["favorites"].AsArray().Select(f => (string)f["guid"]).ToList();
                Assert.Equal(new[] { "CL000101", "CL000103" }, stored);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job4_KlaarStoresClubsTeamsAndPoolsWithTags_AndTheyComeBackAfterTheNextLogin()
        {
            var email = JobAccounts.Register();
            var phone = TestPhone.LoggedIn(email);
            try
            {
                phone.Do("tap Kalender");
                phone.Do("tap img:favoritesIcon.png");
                phone.Do("type Zoek=Lomm");
                phone.Do("tap img:star");
                phone.Do("type Zoek=Westr");
                phone.Do("tap BC Westrand");
                phone.Do("tap BC Westrand HSE B");
                phone.Do("tap Klaar");
                phone.Do("type Zoek=Women");
                phone.Do("tap img:star");
                // From the calendar's favourites, Klaar saves and goes back to the calendar tab.
                Assert.Contains("[MainTabView > GameCalendarView]", phone.Do("tap Klaar"));

                // Each stored favourite is its kind code and its GUID: 100 for the club, 102 for
                // the team and 103 for the pool, in the order they were added.
                var expected = "100 CL000103,102 CL000104HSE2,103 PL00TDW1";
                // Reads the account from the server on each call, so the check after the new login
                // sees the latest save.
                string Stored() => string.Join(",", JobAccounts.Account(email)["favorites"].AsArray().Select(f => (int)f["entity"] + " " + (string)f["guid"]));
                Assert.Equal(expected, Stored());
                // The push tags file holds each GUID prefixed by a digit for its kind: 2 for the
                // club, 3 for the team and 6 for the pool.
                var tags = File.ReadAllText(Path.Combine(Xamarin.Essentials.StandInSettings.DataFolder, "onesignal-tags.json"));
                Assert.Contains("\"2CL000103\"", tags);
                Assert.Contains("\"3CL000104HSE2\"", tags);
                Assert.Contains("\"6PL00TDW1\"", tags);

                // Logged in again, the favourites come back with their kinds, so a new save keeps them.
                phone.Do("tap Profiel");
                phone.Do("tap Afmelden");
                phone.Do("type Gebruikersnaam=" + email);
                phone.Do("type Wachtwoord=geheim123");
                phone.Do("tap Login");
                phone.Do("tap Kalender");
                // The team picked before logging out is back after the new login. The save on
                // Klaar must then write the same three entries with the same kinds.
                var picked = phone.Do("tap img:favoritesIcon.png");
                Assert.Contains("- BC Westrand HSE B  <img:eyeoranje>", picked);
                phone.Do("tap Klaar");
                Assert.Equal(expected, Stored());
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job4_ASaveTheServerRefusesGivesTheAlertAndStaysOnTheFavourites()
        {
            var email = JobAccounts.Register();
            var phone = TestPhone.LoggedIn(email);
            try
            {
                // The password is changed on the server behind the phone's back, so the login the
                // phone holds no longer matches and its save is refused.
                JobAccounts.Send(HttpMethod.Post, "account/password", email + ":geheim123", "{\"newPassword\":\"anders99\"}");
                phone.Do("tap Kalender");
                phone.Do("tap img:favoritesIcon.png");
                phone.Do("type Zoek=Lomm");
                phone.Do("tap img:star");
                var screen = phone.Do("tap Klaar");
                // A refused save shows the alert and leaves the favourites screen open instead of
                // going back.
                Assert.StartsWith("== Favorieten ==  [FavoritesView]", screen);
                Assert.Contains("| Er liep iets mis met het opslagen van de favorieten!", screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job5_ReopenedFromTheProfile_KlaarSavesAndReturnsToTheProfile()
        {
            var email = JobAccounts.Register();
            var phone = TestPhone.LoggedIn(email);
            try
            {
                phone.Do("tap Profiel");
                phone.Do("tap Lidnummer Sportbond toevoegen");
                phone.Do("type Sportbond lidnummer=100890");
                phone.Do("tap OK");
                phone.Do("tap Ga naar mijn favorieten");
                phone.Do("type Zoek=Ravelo");
                phone.Do("tap img:star");
                // Opened from the profile, Klaar goes back to the profile tab rather than the
                // calendar. The one starred club is the first stored favourite.
                Assert.Contains("[MainTabView > ProfileView]", phone.Do("tap Klaar"));
                Assert.Equal("CL000101", (string)JobAccounts.Account(email)["favorites"][0]["guid"]);
            }
            finally
            {
                phone.Quit();
            }
        }
    }
}
