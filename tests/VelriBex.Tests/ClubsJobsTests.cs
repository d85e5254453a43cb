/*
 * Exercises the Clubs tab on a logged-in test phone: searching for a club, the club's info and
 * teams tabs, team detail with its games, competitions and ranking, and the segment layout on iOS.
 * A shared helper logs in on a chosen platform and opens one club through the search, and most
 * tests start from there. Each test quits its phone in a finally block. Offline cases switch the
 * network off and expect an alert with no loader left.
 */
using System;
using System.Linq;
using VelriBex.StandInPhone;
using Xunit;

namespace VelriBex.Tests
{
    /// <summary>
    /// Issue 8: the Clubs tab, club detail and team detail, driven on the phone as the user does.
    /// </summary>
    [Collection("Phone data")]
    public class ClubsJobsTests
    {
        /// <summary>
        /// Logs in on the given platform, searches "rav" and opens the club from the results; the
        /// caller owns the returned phone and must quit it.
        /// </summary>
        static Phone OnClub(string platform = "Android")
        {
            var phone = TestPhone.LoggedIn(platform: platform);
            phone.Do("tap Clubs");
            phone.Do("type Zoek=rav");
            phone.Do("tap BC Ravelo");
            return phone;
        }

        [Fact]
        public void Job1_SearchFiltersAsYouTypeFromThreeLetters_AndOpensTheClub()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                phone.Do("tap Clubs");
                // Two letters are not enough to search, so no list row ("\n  - ") appears yet.
                Assert.DoesNotContain("\n  - ", phone.Do("type Zoek=ba"));
                // From three letters on, the list is filtered as the user types; "bas" keeps only
                // the matching club.
                var screen = phone.Do("type Zoek=bas");
                Assert.Contains("- Basket Lommerbeek", screen);
                Assert.DoesNotContain("BC Ravelo", screen);
                screen = phone.Do("type Zoek=rav");
                Assert.Contains("- BC Ravelo", screen);
                Assert.DoesNotContain("Basket Lommerbeek", screen);

                screen = phone.Do("tap BC Ravelo");
                // On Android the club opens in a tabbed view, starting on its info tab.
                Assert.StartsWith("== BC Ravelo ==  [ClubDetailAndroidTabView > ClubDetailAndroidInfoView]", screen);
                Assert.Contains("Stamnummer 0101", screen);

                // Without network the club does not come: an alert, no loader left.
                phone.Do("back");
                // The club list is already on screen, so only the club request fails once the
                // network is off.
                phone.Do("network off");
                screen = phone.Do("tap BC Ravelo");
                Assert.Contains("| Er liep iets mis bij het ophalen van de club!", screen);
                Assert.DoesNotContain("((", screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job2_InfoTab_OpensMapsPhoneSiteMailAndTheHall()
        {
            var phone = OnClub();
            try
            {
                // Tapping the address fires a VIEW intent to a maps directions URL.
                Assert.Contains(">> intent android.intent.action.VIEW https://www.google.com/maps/dir/?api=1&destination=", phone.Do("tap Sportlaan 12"));
                Assert.Contains(">> uri tel:0470 10 10 01", phone.Do("tap 0470 10 10 01"));
                Assert.Contains(">> uri http://www.bcravelo.example", phone.Do("tap www.bcravelo.example"));
                Assert.Contains(">> uri mailto:info@bcravelo.example", phone.Do("tap info@bcravelo.example"));
                // Tapping a hall's address shows the halls section and fires a directions intent
                // as well.
                var screen = phone.Do("tap Lindestraat 3");
                Assert.Contains("Sporthallen.", screen);
                Assert.Contains(">> intent android.intent.action.VIEW https://www.google.com/maps/dir/", screen);
                Assert.DoesNotContain("((", screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job3_TeamsTab_ListsTheClubsTeamsByName_AndOpensOne()
        {
            var phone = OnClub();
            try
            {
                var screen = phone.Do("tap Teams");
                Assert.StartsWith("== Teams ==", screen);
                // Keeps only the list rows, trimmed, so the comparison ignores headers and
                // indentation.
                var teams = screen.Split('\n').Where(l => l.StartsWith("  - ")).Select(l => l.Trim()).ToList();
                // The four teams come out ordered by name.
                Assert.Equal(new[] { "- BC Ravelo DSE A  >", "- BC Ravelo DSE B  >", "- BC Ravelo HSE A  >", "- BC Ravelo HSE B  >" }, teams);

                // Without network the team does not come: an alert, no loader left.
                phone.Do("network off");
                screen = phone.Do("tap BC Ravelo HSE B");
                Assert.Contains("| Er liep iets mis bij het ophalen van het team!", screen);
                Assert.DoesNotContain("((", screen);
                // Dismiss the alert and restore the network before the next team is tapped.
                phone.Do("tap OK");
                phone.Do("network on");

                screen = phone.Do("tap BC Ravelo HSE A");
                Assert.StartsWith("== BC Ravelo HSE A ==  [TeamDetailAndroidTabView > TeamDetailAndroidInfoView]", screen);
                // The team's info tab shows its colours.
                Assert.Contains("Kleuren: Rood / Wit", screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job4_TeamDetail_PagesGames_OpensAGame_AndACompetitionsRanking_TitleFollowsTheTab()
        {
            var phone = OnClub();
            try
            {
                phone.Do("tap Teams");
                var screen = phone.Do("tap BC Ravelo HSE A");
                // Upcoming games first, played ones (with a result) on demand above them.
                Assert.Contains("[Laad voorbije wedstrijden]", screen);
                Assert.DoesNotContain("78-65", screen);
                screen = phone.Do("tap Laad voorbije wedstrijden");
                // Once past games are loaded, neither load button remains.
                Assert.DoesNotContain("[Laad voorbije wedstrijden]", screen);
                Assert.DoesNotContain("[Laad komende wedstrijden]", screen);
                var rows = screen.Split('\n').Where(l => l.StartsWith("  - ")).ToList();
                // Six games in all, with a played game (score 78-65) at the top and an unplayed
                // one ("-") at index 3.
                Assert.Equal(6, rows.Count);
                Assert.Contains("78-65", rows[0]);
                Assert.Contains("| - |", rows[3]);

                // Tapping the opponent's name opens the game's detail view.
                Assert.StartsWith("== Wedstrijdinfo ==  [GameDetailView]", phone.Do("tap Sporting Heverzele HSE A"));
                phone.Do("back");

                screen = phone.Do("tap Competities");
                Assert.StartsWith("== Competities ==", screen);
                screen = phone.Do("tap Top Division Men 1");
                Assert.StartsWith("== Rangschikking ==  [RankingView]", screen);
                // The competition's ranking lists the team itself.
                Assert.Contains("BC Ravelo HSE A", screen);
                phone.Do("back");
                // Tapping the team detail tab restores the team's name as the page title.
                Assert.StartsWith("== BC Ravelo HSE A ==", phone.Do("tap Team Detail"));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job5_OnIOs_ClubAndTeamUseSegments()
        {
            var phone = OnClub("iOS");
            try
            {
                // On iOS the club opens in a single view whose info content is visible at once.
                Assert.StartsWith("== BC Ravelo ==  [ClubDetailIOsView]", phone.Screen);
                Assert.Contains("Sporthallen.", phone.Screen);
                var screen = phone.Do("tap Teams");
                // The teams segment is selected, shown between asterisks, and the info content
                // disappears.
                Assert.Contains("segment: Info | *Teams*", screen);
                Assert.DoesNotContain("Sporthallen.", screen);

                screen = phone.Do("tap BC Ravelo HSE A");
                Assert.StartsWith("== BC Ravelo HSE A ==  [TeamDetailIOsView]", screen);
                // The team view also uses segments: games are shown first, and hidden once
                // competitions are chosen.
                Assert.Contains("Wedstrijden.", screen);
                screen = phone.Do("tap Competities");
                Assert.DoesNotContain("Wedstrijden.", screen);
                Assert.StartsWith("== Rangschikking ==", phone.Do("tap Top Division Men 1"));
            }
            finally
            {
                phone.Quit();
            }
        }
    }
}
