using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace VelriBex.Tests
{
    /// <summary>
    /// Issue 9: the news list, the agenda, the category filter and the item screen, driven on the
    /// phone as the user does.
    /// </summary>
    [Collection("Phone data")]
    public class NewsJobsTests
    {
        /// <summary>
        /// Rows are the lines that begin with two spaces, a dash and a space. That four-character
        /// prefix is cut off, and every other line, such as headers or buttons, is skipped.
        /// </summary>
        static List<string> Rows(string screen)
        {
            return screen.Split('\n').Where(l => l.StartsWith("  - ")).Select(l => l.Substring(4)).ToList();
        }

        [Fact]
        public void Job1_NewsList_DecodedTitlesAndDates_RefreshStartsThePagingOver()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                var rows = Rows(phone.Screen);
                Assert.Equal(5, rows.Count);
                // Each row ends with " | " followed by a date made of two digits, a capitalised
                // month name and four digits.
                Assert.All(rows, r => Assert.Matches(@" \| \d{2} [A-Z][a-z]+ \d{4}$", r));
                // Loads page 2, so the refresh below has more than the first page to drop.
                phone.Do("tap MEER NIEUWS");

                // The refresh brings the list back to five rows.
                Assert.Equal(5, Rows(phone.Do("refresh")).Count);
                // After the refresh the next page is page 2 again, not the one after the last loaded.
                var screen = phone.Do("tap MEER NIEUWS");
                Assert.Contains("- U14 van Lommerbeek kampioen", screen);
                Assert.Contains("- Heverzele kiest een \"nieuwe\" voorzitter", screen);
                // No "&quot;" remains in the text, so quotes in titles are shown as real quote
                // marks.
                Assert.DoesNotContain("&quot;", screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job2_MoreNews_AppendsTheNextPagesWithoutRepeats()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                var first = Rows(phone.Screen);
                var second = Rows(phone.Do("tap MEER NIEUWS"));
                // The second tap keeps the first five rows in place and appends five more.
                Assert.Equal(first, second.Take(5));
                Assert.Equal(10, second.Count);
                var all = Rows(phone.Do("tap MEER NIEUWS"));
                // The third page adds the last two items, and 12 distinct rows mean no item
                // repeats across pages.
                Assert.Equal(12, all.Count);
                Assert.Equal(12, all.Distinct().Count());
                // A further tap gets the empty fourth page and leaves the list unchanged.
                Assert.Equal(12, Rows(phone.Do("tap MEER NIEUWS")).Count);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job3_FilterNewsByCategory_AndClearIt()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                phone.Do("tap MEER NIEUWS");
                // The empty filter icon opens the list of categories.
                Assert.Contains("- Jeugd  >", phone.Do("tap img:filterempty.png"));
                var screen = phone.Do("tap Jeugd");
                Assert.Contains("[img:filterfull.png]", screen);
                // While a filter is on, the MEER NIEUWS button is gone and the rows are the four
                // jeugd items.
                Assert.DoesNotContain("[MEER NIEUWS]", screen);
                Assert.Equal(new[] { "Inschrijvingen jeugdkamp open", "U14 van Lommerbeek kampioen", "Opleiding voor jeugdtrainers", "Minibasketdag groot succes" },
                    Rows(screen).Select(r => r.Split(" | ")[0]));

                screen = phone.Do("tap img:filterfull.png");
                Assert.Contains("[img:filterempty.png]", screen);
                // Clearing the filter switches the icon back and brings back five rows.
                Assert.Equal(5, Rows(screen).Count);
                // The restored list is the first page: "MEER NIEUWS" goes on with page 2.
                Assert.Contains("- U14 van Lommerbeek kampioen", phone.Do("tap MEER NIEUWS"));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job4_NewsItem_ShowsTitleDateAndText_ImagesFromTheSite_LinksOpenOutside()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                var screen = phone.Do("tap Scheidsrechters gezocht");
                Assert.StartsWith("== Nieuws ==  [ItemDetailView]", screen);
                // The title, the date and the "Geplaatst in" category line follow each other
                // directly.
                Assert.Matches(@"\n  Scheidsrechters gezocht\n  \d{2} [A-Z][a-z]+ \d{4}\n  Geplaatst in competitie\n", screen);
                Assert.Contains("Word scheidsrechter en fluit mee: schrijf je in.", screen);
                // The image is loaded from the site by its full address.
                Assert.Contains("img:http://www.app.example/src/Frontend/Files/blog/images/800x500/scheidsrechters-gezocht.jpg", screen);

                screen = phone.Do("tap https://www.scheidsrechters.example/inschrijven");
                // Tapping a link in the text hands it to the platform as an Android VIEW intent,
                // while the item screen stays open.
                Assert.Contains(">> intent android.intent.action.VIEW https://www.scheidsrechters.example/inschrijven", screen);
                Assert.Contains("[ItemDetailView]", screen);

                // Without network the item does not come: an alert, no loader left.
                phone.Do("back");
                phone.Do("network off");
                screen = phone.Do("tap Scheidsrechters gezocht");
                Assert.Contains("| Er liep iets mis bij het ophalen van het item!", screen);
                Assert.DoesNotContain("((", screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job5_Agenda_EventsByStart_WithTheirEndDate()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                var rows = Rows(phone.Do("tap Agenda"));
                // Events are listed in order of their start date.
                Assert.Equal(new[] { "Clinic: verdedigen", "Paastornooi jeugd", "Clinic: shooting", "3x3-tornooi Westrand" }, rows.Select(r => r.Split(" | ")[0]));
                Assert.Matches(@"^Clinic: verdedigen \| \d{2} [A-Z][a-z]+ \d{4}$", rows[0]);
                // An event that lasts several days shows its start and end joined by "tot en met",
                // while a one-day event shows a single date.
                Assert.Matches(@"^Paastornooi jeugd \| \d{2} [A-Z][a-z]+ \d{4} tot en met \d{2} [A-Z][a-z]+ \d{4}$", rows[1]);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job6_FilterAgendaByCategory_AndClearIt()
        {
            var phone = TestPhone.LoggedIn();
            try
            {
                phone.Do("tap Agenda");
                Assert.Contains("- Tornooien  >", phone.Do("tap img:filterempty.png"));
                var screen = phone.Do("tap Tornooien");
                Assert.Contains("[img:filterfull.png]", screen);
                // Tornooien keeps two of the four events, still in start order.
                Assert.Equal(new[] { "Paastornooi jeugd", "3x3-tornooi Westrand" }, Rows(screen).Select(r => r.Split(" | ")[0]));

                screen = phone.Do("tap img:filterfull.png");
                Assert.Contains("[img:filterempty.png]", screen);
                Assert.Equal(4, Rows(screen).Count);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job7_OnIOs_AgendaScreenFiltered_OpensAnEvent()
        {
            // On iOS the Agenda is reached through the Meer tab and opens as its own AgendaView.
            var phone = TestPhone.LoggedIn(platform: "iOS");
            try
            {
                phone.Do("tap Meer");
                Assert.StartsWith("== Agenda ==  [AgendaView]", phone.Do("tap Agenda"));
                phone.Do("tap img:filterempty.png");
                Assert.Equal(new[] { "Clinic: verdedigen", "Clinic: shooting" }, Rows(phone.Do("tap Clinics")).Select(r => r.Split(" | ")[0]));

                var screen = phone.Do("tap Clinic: shooting");
                Assert.StartsWith("== Agenda ==  [ItemDetailView]", screen);
                // An event screen also shows a "Locatie:" line and the venue before the text.
                Assert.Matches(@"\n  Clinic: shooting\n  \d{2} [A-Z][a-z]+ \d{4}\n  Geplaatst in clinics\n  Locatie:\n  Sporthal Ter Beek, Lommel\n  Werk aan je schot.", screen);

                phone.Do("back");
                phone.Do("network off");
                screen = phone.Do("tap Clinic: verdedigen");
                // As with news items, a fetch without network shows the alert.
                Assert.Contains("| Er liep iets mis bij het ophalen van het item!", screen);
                Assert.DoesNotContain("((", screen);
            }
            finally
            {
                phone.Quit();
            }
        }
    }
}
