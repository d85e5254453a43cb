/*
 * These tests exercise app pieces directly in process, without the phone. They cover
 * NavigationService registration and constructor choice, building a XAML tab page, two value
 * converters, and the paging and tab title logic of TeamDetailViewModel. Page construction needs
 * Device.PlatformServices, a static value set at most once by the first test that finds it unset
 * and then reused by later ones. The converter test changes CultureInfo.CurrentCulture and
 * restores it in a finally block.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using VelriBex.Converters;
using VelriBex.Core.Model;
using VelriBex.Core.Model.Enum;
using VelriBex.Core.ViewModels;
using VelriBex.Model;
using VelriBex.Services;
using VelriBex.Views;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace VelriBex.Tests
{
    // Device.PlatformServices is shared by every test that builds pages.
    [Collection("Phone data")]
    public class UiTests
    {
        private class FirstPage : ContentPage { }

        private class SecondPage : ContentPage { }

        /// <summary>
        /// Has two constructors, so the tests can see which one GetPage picked from its argument
        /// types.
        /// </summary>
        private class FirstViewModel
        {
            /// <summary>
            /// Records which constructor ran, together with its argument.
            /// </summary>
            public string Picked { get; }

            public FirstViewModel(string text) { Picked = "string " + text; }

            public FirstViewModel(int number) { Picked = "int " + number; }
        }

        /// <summary>
        /// Never built, because the second registration under the same key is ignored.
        /// </summary>
        private class SecondViewModel { }

        [Fact]
        public void NavigationService_FirstRegistrationWins_AndArgumentsPickTheConstructor()
        {
            var navigation = new NavigationService();
            // Two registrations under one key: the first stays, so both lookups below build
            // FirstPage.
            navigation.Register("Key", typeof(FirstViewModel), typeof(FirstPage));
            navigation.Register("Key", typeof(SecondViewModel), typeof(SecondPage));

            var byString = (Page)navigation.GetPage("Key", "a");
            // An int argument selects the int constructor, giving "int 7", while "a" selects the
            // string one.
            var byInt = (Page)navigation.GetPage("Key", 7);

            Assert.IsType<FirstPage>(byString);
            Assert.Equal("string a", ((FirstViewModel)byString.BindingContext).Picked);
            Assert.Equal("int 7", ((FirstViewModel)byInt.BindingContext).Picked);
        }

        [Fact]
        public void NavigationService_UnknownKeyOrUnmatchedArguments_GiveAnEmptyPage()
        {
            var navigation = new NavigationService();
            navigation.Register("Key", typeof(FirstViewModel), typeof(FirstPage));

            // These are an unknown key, no arguments (FirstViewModel has no parameterless
            // constructor) and a bool (no matching constructor). Each one yields a plain Page with
            // no binding context.
            foreach (var page in new[] { navigation.GetPage("Other", "a"), navigation.GetPage("Key"), navigation.GetPage("Key", true) })
            {
                // Exact type check, so a FirstPage with a failed model would not pass.
                Assert.Equal(typeof(Page), page.GetType());
                Assert.Null(((Page)page).BindingContext);
            }
        }

        // Forms asks the platform for font sizes and the like when pages are built from XAML; this
        // answers only what building a page needs.
        private class TestPlatformServices : IPlatformServices
        {
            /// <summary>
            /// Reports no thread switching, so Forms runs everything on the calling test thread.
            /// </summary>
            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;
            /// <summary>
            /// Runs the action at once, synchronously.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action) => action();
            /// <summary>
            /// Every named font size resolves to 14.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public Color GetNamedColor(string name) => Color.Default;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            /// <summary>
            /// Members that building a page should not need throw, so any unexpected use fails the
            /// test loudly.
            /// </summary>
            public Ticker CreateTicker() => throw new NotSupportedException();
            /// <summary>
            /// Returns every assembly loaded into the test AppDomain.
            /// </summary>
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
        }

        [Fact]
        public void TeamDetailTabView_GetsItsViewModel_AndTabSwitchesSetTheTitle()
        {
            try
            {
                // Reading the property throws InvalidOperationException while it is unset. The
                // catch then installs the test services once, and later runs keep them.
                _ = Device.PlatformServices;
            }
            catch (InvalidOperationException)
            {
                Device.PlatformServices = new TestPlatformServices();
            }
            var navigation = new NavigationService();
            navigation.Register(nameof(TeamDetailViewModel), typeof(TeamDetailViewModel), typeof(TeamDetailAndroidTabView));
            var team = new Team { Name = "Heren A", Pools = new ObservableCollection<Pool>() };

            // The club's own team entry may be null; the five-argument constructor still matches.
            var page = (TeamDetailAndroidTabView)navigation.GetPage(nameof(TeamDetailViewModel), team, new Club(), (Team)null, new ObservableCollection<Game>(), "logo.jpg");

            var model = Assert.IsType<TeamDetailViewModel>(page.BindingContext);
            // The first tab's ListView is bound to the very GamesSource instance of the view
            // model.
            Assert.Same(model.GamesSource, ((ListView)((ContentPage)page.Children[0]).Content).ItemsSource);
            Assert.Equal("Heren A", page.Title);
            // Switching tabs sets the page title: the second tab shows "Competities", and going
            // back to the first shows the team name.
            page.CurrentPage = page.Children[1];
            Assert.Equal("Competities", page.Title);
            page.CurrentPage = page.Children[0];
            Assert.Equal("Heren A", page.Title);
        }

        [Theory]
        [InlineData(ApiItemType.Event, "1551787200", "1552132800", null, "05 March 2019 tot en met 09 March 2019")]
        [InlineData(ApiItemType.Event, "1551787200", null, null, "05 March 2019")]
        [InlineData(ApiItemType.Event, null, null, null, "Onbekend")]
        [InlineData(ApiItemType.Blog, "1551787200", null, "1579089600", "15 January 2020")]
        public void DateConverter_EventsShowTheirSpan_NewsItsPublicationDate(ApiItemType type, string starts, string ends, string published, string expected)
        {
            // The original culture is saved for the finally block and passed to Convert as its
            // culture argument.
            var culture = CultureInfo.CurrentCulture;
            // Invariant culture gives English month names such as "March" in the expected texts.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var item = new ApiItem { ItemType = type, StartsOn = starts, EndsOn = ends, PublishedOn = published };
                var converter = new BlogItemDateTextToFormattedTextValueConverter();

                // Events show their start date, or start and end joined by " tot en met ". News
                // uses PublishedOn and ignores StartsOn. An event with no dates gives "Onbekend".
                Assert.Equal(expected, converter.Convert(item, typeof(string), null, culture));
                // A value that is not an ApiItem also gives "Onbekend".
                Assert.Equal("Onbekend", converter.Convert("no item", typeof(string), null, culture));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData("&quot;Derby&quot; &amp; co&#039;s", "\"Derby\" & co's")]
        [InlineData("&amp;quot;", "&quot;")]
        [InlineData(null, "")]
        public void TitleConverter_DecodesThreeEntitiesInOrder(string title, string expected)
        {
            // "&amp;quot;" becomes "&quot;" and not a quote mark, so &quot; is decoded before
            // &amp;. A null title gives an empty string.
            Assert.Equal(expected, new BlogItemTitleToLabelTextValueConverter().Convert(title, typeof(string), null, CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TeamDetail_ShowsUpcomingGamesFirst_AndPagesBackAndForth()
        {
            var games = new ObservableCollection<Game>();
            // Builds 25 games on days 01 to 25 of March; days 1 to 12 have a result and the rest
            // are upcoming.
            for (int day = 1; day <= 25; day++)
            {
                games.Add(new Game { Id = "G" + day, Date = day.ToString("00") + "-03-2024", StartTime = "20.00", Result = day <= 12 ? "1-0" : null });
            }
            var team = new Team { Name = "Heren A", ShirtColor = "rood", Pools = new ObservableCollection<Pool> { new Pool { Id = "P1", Name = "Reeks 1" } } };

            // Club, club team and logo are null here; the constructor still succeeds.
            var model = new TeamDetailViewModel(team, null, null, games, null);

            // The first view shows ten games, G13 to G22, starting at the first game without a
            // result.
            Assert.Equal(new[] { "G13", "G22" }, new[] { model.GamesSource.First().Id, model.GamesSource.Last().Id });
            Assert.True(model.HasNextGames);
            Assert.True(model.HasPreviousGames);
            Assert.Equal("Kleuren: rood / Geen informatie gevonden.", model.TeamColors);
            Assert.Equal("Reeks 1", model.CompetitionsSource.Single().Name);

            // Next appends the last three games (G23 to G25), and previous prepends ten earlier
            // ones (G3 to G12). The list grows to 23 entries and is not replaced.
            model.LoadNextGamesCommand.Execute(null);
            model.LoadPreviousGamesCommand.Execute(null);
            Assert.Equal(new[] { "G3", "G25" }, new[] { model.GamesSource.First().Id, model.GamesSource.Last().Id });
            Assert.False(model.HasNextGames);
            Assert.True(model.HasPreviousGames);

            // The remaining two games, G1 and G2, are prepended, so all 25 show and there is
            // nothing earlier left.
            model.LoadPreviousGamesCommand.Execute(null);
            Assert.Equal(Enumerable.Range(1, 25).Select(d => "G" + d), model.GamesSource.Select(x => x.Id));
            Assert.False(model.HasPreviousGames);
            // Date and StartTime are joined, with the dot in "20.00" becoming a colon.
            Assert.Equal("01-03-2024 20:00", model.GamesSource.First().DateText);

            // The command takes the tab's menu value and sets TabTitle to match.
            model.CurrentPageChangedCommand.Execute(MenuItemsEnum.Competities);
            Assert.Equal("Competities", model.TabTitle);
            model.CurrentPageChangedCommand.Execute(MenuItemsEnum.TeamDetail);
            Assert.Equal("Heren A", model.TabTitle);
        }
    }
}
