/*
 * These tests drive the app on a scripted phone, where each Do call sends one typed, tapped or
 * system input and returns the resulting screen as text. They cover per-favourite push tags in the
 * settings screen, links from the contact screen, the iOS "Meer" tab, and starting or resuming
 * with no network. Each test checks three things: the screen text, the URIs the host records in
 * AndroidHost.Opened, and the keys in the OneSignal tag dictionary. The class sits in the "Phone
 * data" collection, so xUnit never runs it in parallel with other tests that use these static
 * lists.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Android.StandIn;
using VelriBex.StandInPhone;
using Xunit;

namespace VelriBex.Tests
{
    // Issue 11: settings (push tags per favourite), contact, the social media links, the iOS "Meer"
    // tab and the app's start and resume without network, on the phone.
    [Collection("Phone data")]
    public class SettingsContactJobsTests
    {
        /// <summary>
        /// Taps through the two opening screens as an unregistered user, so each caller starts from
        /// the main screen as a guest.
        /// </summary>
        static Phone Guest(string platform = "Android", string[] apps = null)
        {
            var phone = TestPhone.Start(platform, apps: apps);
            phone.Do("tap Ik kies ervoor om niet te registreren");
            phone.Do("tap Klaar");
            return phone;
        }

        /// <summary>
        /// The lock is taken on the Opened list itself, as the social-links test also does. The
        /// method returns null if nothing has been opened yet.
        /// </summary>
        static string LastOpened()
        {
            lock (AndroidHost.Opened)
                return AndroidHost.Opened.LastOrDefault();
        }

        /// <summary>
        /// Sorting the keys makes the joined string independent of dictionary order. An empty tag
        /// set gives an empty string.
        /// </summary>
        static string Tags() => string.Join(",", Com.OneSignal.OneSignal.Tags.Keys.OrderBy(k => k));

        [Fact]
        public void Settings_SwitchesPushTagsPerFavourite_AndReadsThemBackWhenOpened()
        {
            // Both app starts below share this one folder. That lets the second start find the
            // login and switch states the first start left behind.
            var data = Path.Combine(Path.GetTempPath(), "velribex-phone-tests-" + Guid.NewGuid().ToString("N"));
            // An account of its own with the seeded user's three favourites.
            var email = JobAccounts.NewEmail();
            JobAccounts.Register("Tess", "Test", "push123", email);
            // Stores three favourites on the server for the new account before the app first logs
            // in.
            JobAccounts.Send(HttpMethod.Put, "account/favorites", email + ":push123", "[{\"entity\":100,\"guid\":\"CL000101\",\"name\":\"BC Ravelo\"},"
                + "{\"entity\":102,\"guid\":\"CL000102HSE1\",\"name\":\"Sporting Heverzele HSE A\"},{\"entity\":103,\"guid\":\"PL00TDM1\",\"name\":\"Top Division Men 1\"}]");
            var phone = TestPhone.Start(dataFolder: data);
            try
            {
                phone.Do("type Gebruikersnaam=" + email);
                phone.Do("type Wachtwoord=push123");
                phone.Do("tap Login");
                // After login, every favourite is listed with its switch on.
                Assert.Contains("  - BC Ravelo  [x]\n  - Sporting Heverzele HSE A  [x]\n  - Top Division Men 1  [x]", phone.Do("tap Instellingen"));
                phone.Do("toggle BC Ravelo");
                phone.Do("toggle Top Division Men 1");
                // With two switches turned off, only one tag key is left.
                Assert.Equal("3CL000102HSE1", Tags());
                phone.Quit();

                // This start reuses the same data folder, so it shows the remembered user's
                // AANMELDEN button instead of a fresh login form.
                phone = TestPhone.Start(dataFolder: data);
                phone.Do("tap AANMELDEN");
                // The switch states match what was left before quitting, so they were read back on
                // opening.
                Assert.Contains("  - BC Ravelo  [ ]\n  - Sporting Heverzele HSE A  [x]\n  - Top Division Men 1  [ ]", phone.Do("tap Instellingen"));
                phone.Do("toggle BC Ravelo");
                phone.Do("toggle Sporting Heverzele HSE A");
                // Turning one favourite on and another off changes the tag set to a different
                // single key.
                Assert.Equal("2CL000101", Tags());
            }
            finally
            {
                phone.Quit();
            }
        }

        [Theory]
        [InlineData("Android", "tap Instellingen")]
        [InlineData("iOS", "tap Meer\ntap Instellingen")]
        public void Settings_OffersAGuestInloggen(string platform, string inputs)
        {
            var phone = Guest(platform);
            try
            {
                // The iOS row puts two inputs in one string: first open the "Meer" tab, then
                // settings.
                foreach (var input in inputs.Split('\n'))
                    phone.Do(input);
                // The appended newline lets the expected text, which ends in a newline, match even
                // when the message is the last line of the screen.
                Assert.Contains("toolbar: [Inloggen]\n  Om je instellingen te beheren, moet je je eerst registreren.\n", phone.Screen + "\n");
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Contact_OpensTheAddressInMaps_AndCallsMailsAndBrowses()
        {
            var phone = Guest();
            try
            {
                phone.Do("tap Contact");
                phone.Do("tap Voorbeeldstraat 1");
                // Only the prefix is checked; the encoded address after "destination=" is not
                // pinned.
                Assert.StartsWith("intent android.intent.action.VIEW https://www.google.com/maps/dir/?api=1&destination=", LastOpened());
                phone.Do("tap 09 000 00 00");
                Assert.Equal("uri tel:09 000 00 00", LastOpened());
                phone.Do("tap info@federation.example");
                Assert.Equal("uri mailto:info@federation.example", LastOpened());
                phone.Do("tap http://www.federation.example");
                Assert.Equal("uri http://www.federation.example", LastOpened());
            }
            finally
            {
                phone.Quit();
            }
        }

        [Theory]
        [InlineData(new[] { "youtube", "fb", "twitter" }, "youtube://channel/UC0000000000000000000000 fb://profile/000000000000000 twitter://user?screen_name=examplefederation")]
        [InlineData(new string[0], "https://www.youtube.com/channel/UC0000000000000000000000 https://www.facebook.com/000000000000000 https://twitter.com/examplefederation")]
        public void Social_OpensTheAppLink_OrTheWebAddressWithoutTheApp(string[] apps, string expected)
        {
            // The apps parameter lists the apps installed on the phone. The first row installs the
            // three social apps; the second installs none.
            var phone = Guest(apps: apps);
            try
            {
                phone.Do("tap Contact");
                // The instagram link is tapped in both rows, and it always opens the web address,
                // which is appended to expected.
                foreach (var link in new[] { "youtube kanaal", "facebook pagina", "twitter pagina", "instagram pagina" })
                    phone.Do("tap Open " + link);
                lock (AndroidHost.Opened)
                    Assert.Equal((expected + " https://www.instagram.com/example.federation/").Split(' ').Select(u => "uri " + u), AndroidHost.Opened);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void MoreTab_OnAnIosPhone_OpensEachScreen()
        {
            var phone = Guest("iOS");
            try
            {
                // The "Meer" tab lists four rows, each with an icon and a chevron.
                Assert.Contains("  - img:clubs.png  Agenda  >\n  - img:profile.png  Profiel  >\n  - img:settings.png  Instellingen  >\n  - img:contact.png  Contact  >", phone.Do("tap Meer"));
                foreach (var row in new[] { "Agenda", "Profiel", "Instellingen", "Contact" })
                {
                    // Maps each row label to its view name. For example, "Instellingen" gives
                    // "[SettingsView]", "Profiel" gives "[ProfileView]", and "Agenda" stays
                    // "[AgendaView]".
                    Assert.Contains("[" + (row == "Instellingen" ? "Settings" : row == "Profiel" ? "Profile" : row) + "View]", phone.Do("tap " + row));
                    // Each screen except Contact goes back to the tab, so the loop ends on the
                    // contact screen.
                    if (row != "Contact")
                        Assert.Contains("[MainTabView > MoreTabView]", phone.Do("back"));
                }
                // The contact screen of its own (ContactViewModel) opens the links too.
                phone.Do("tap Open twitter pagina");
                Assert.Equal("uri https://twitter.com/examplefederation", LastOpened());
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Offline_StartShowsTheLoginForm_WhoseButtonsSayNotConnected()
        {
            // The phone starts with no network and no data folder from an earlier run.
            var phone = TestPhone.Start(offline: true);
            try
            {
                Assert.Contains("[Login]", phone.Screen);
                foreach (var button in new[] { "Login", "Registreer" })
                {
                    // Both buttons give the same connection error, and OK closes it before the
                    // next button is tried.
                    Assert.Contains("+-- Fout bij het verbinden! --\n| Je bent niet verbonden.", phone.Do("tap " + button));
                    phone.Do("tap OK");
                }
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Offline_ResumeReturnsToLogin_WhereAanmeldenSaysNotConnectedAndFreesTheScreen()
        {
            var email = JobAccounts.NewEmail();
            JobAccounts.Register("Tess", "Test", "weg123", email);
            var phone = TestPhone.LoggedIn(email, "weg123");
            try
            {
                // Sends the app to the background, then cuts the network before reopening it.
                phone.Do("home");
                phone.Do("network off");
                // On resume the app returns to a login screen that greets the stored user by first
                // name.
                Assert.StartsWith("== [LoginView] ==\n  Hallo\n  Tess\n  [AANMELDEN]", phone.Do("open"));
                Assert.Contains("+-- Fout bij het verbinden! --", phone.Do("tap AANMELDEN"));
                // Once the dialog is dismissed, the screen must no longer contain "((" anywhere.
                Assert.DoesNotContain("((", phone.Do("tap OK"));
            }
            finally
            {
                phone.Quit();
            }
        }
    }
}
