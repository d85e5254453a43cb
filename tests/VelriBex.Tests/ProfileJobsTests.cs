using System;
using System.IO;
using Xamarin.Essentials;
using Xunit;

namespace VelriBex.Tests
{
    [Collection("Phone data")]
    public class ProfileJobsTests
    {
        [Fact]
        public void Job1_ShowsMyProfile_AGuestIsAskedToRegisterAndIsLoggedInByRegistering()
        {
            // Starts without a login, so the guest path is taken.
            var phone = TestPhone.Start();
            try
            {
                phone.Do("tap Ik kies ervoor om niet te registreren");
                phone.Do("tap Klaar");
                // As a guest, the profile tab only asks the user to register.
                Assert.Contains("Om je profiel te zien, moet je je eerst registreren.", phone.Do("tap Profiel"));
                Assert.Contains("[Annuleer]", phone.Do("tap Inloggen"));

                // Ten hex characters of a new GUID make the address unique, so registering does
                // not run into an existing account.
                var email = "gast" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.be";
                phone.Do("tap Registreer");
                phone.Do("type E-mailadres=" + email);
                phone.Do("type Wachtwoord=geheim123");
                phone.Do("type Bevestig wachtwoord=geheim123");
                phone.Do("type Voornaam=Gert");
                phone.Do("type Achternaam=Gast");
                // Back on the login page: Annuleer returns to the tabs, now logged in.
                Assert.Contains("[Annuleer]", phone.Do("tap Registreer"));
                var profile = phone.Do("tap Annuleer");
                Assert.Contains("Gert Gast", profile);
                Assert.Contains(email, profile);
                // A new account has no weight or length, and both are shown as 0.
                Assert.Contains("Gewicht  0", profile);
                Assert.Contains("Lengte  0", profile);
                Assert.Contains("Geboortedatum", profile);
                // The edit form is filled with the names given at registration.
                Assert.Contains("Voornaam*: {Gert}", phone.Do("tap Wijzig"));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job2_TheCameraChooserPicksAPhotoShownOnTheProfile_CancelChangesNothing()
        {
            var phone = TestPhone.LoggedIn(JobAccounts.Register());
            try
            {
                phone.Do("tap Profiel");
                // Tapping the placeholder picture opens an action sheet with three choices.
                Assert.Contains("| [Neem een foto] [Kies een foto] [Annuleer]", phone.Do("tap img:icon_transparent"));
                // Cancelling leaves the placeholder picture in place.
                Assert.Contains("<img:icon_transparent>", phone.Do("tap Annuleer"));
                phone.Do("tap img:icon_transparent");
                // Choosing a photo shows a library picture stored under the phone's data folder.
                Assert.Contains("<img:" + Path.Combine(StandInSettings.DataFolder, "Pictures", "library_"), phone.Do("tap Kies een foto"));
            }
            finally
            {
                phone.Quit();
            }
        }

        /// <summary>Links the member number on the Profiel tab; returns the screen after OK.</summary>
        private static string Link(VelriBex.StandInPhone.Phone phone, string number)
        {
            phone.Do("tap Profiel");
            phone.Do("tap Lidnummer Sportbond toevoegen");
            phone.Do("type Sportbond lidnummer=" + number);
            return phone.Do("tap OK");
        }

        [Fact]
        public void Job3_AnUnknownMemberNumberGivesTheAlert_AKnownOneShowsMyClubs()
        {
            var email = JobAccounts.Register();
            var phone = TestPhone.LoggedIn(email);
            try
            {
                // The alert must be dismissed with OK before the number can be linked again.
                Assert.Contains("| Er liep iets mis bij het ophalen van de relatiegegevens!", Link(phone, "999999"));
                phone.Do("tap OK");
                var screen = Link(phone, "100890");
                Assert.Contains("Sportbond lidnummer  100890", screen);
                // The clubs are listed under the current and previous headers in the order shown.
                Assert.Contains("# Mijn huidige clubs.\n  - Basket Lommerbeek", screen);
                Assert.Contains("# Mijn vorige clubs.\n  - Sporting Heverzele  >\n  - BC Ravelo", screen);
                // The server account now carries the relation GUID that belongs to member 100890.
                Assert.Equal("REL00003", (string)JobAccounts.Account(email)["relationGuid"]);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job4And5_HistoryDrillsDownToAClub_AndAClubOfMineOpensItsDetail()
        {
            var phone = TestPhone.LoggedIn(JobAccounts.Register());
            try
            {
                Link(phone, "100890");
                // Without network the member's details do not come: an alert, no crash.
                phone.Do("network off");
                // The network goes off only after linking, so it is the history fetch that fails.
                var screen = phone.Do("tap Aansluitingshistoriek");
                Assert.Contains("| Er liep iets mis bij het ophalen van de relatiegegevens!", screen);
                Assert.DoesNotContain("crash", screen);
                phone.Do("tap OK");
                // With the alert dismissed and the network back, the same tap succeeds.
                phone.Do("network on");
                Assert.Contains("- Aangesloten teams  >", phone.Do("tap Aansluitingshistoriek"));
                Assert.Contains("- BC Ravelo  >", phone.Do("tap Lidmaatschap vorige clubs"));
                var club = phone.Do("tap BC Ravelo");
                Assert.Contains("- Categorie ID  U21", club);
                Assert.Contains("- Lid tot  30-06-2010", club);
                // Two backs return from the club detail to the history. The three backs after the
                // team detail return to the profile, where a current club opens its own detail.
                phone.Do("back");
                phone.Do("back");
                phone.Do("tap Aangesloten teams");
                Assert.Contains("- Rol  Coach", phone.Do("tap Basket Lommerbeek HSE A"));
                phone.Do("back");
                phone.Do("back");
                phone.Do("back");
                // "Stamnummer 0102" shows that the club detail opened from the profile's club
                // list.
                Assert.Contains("Stamnummer 0102", phone.Do("tap Sporting Heverzele"));
            }
            finally
            {
                phone.Quit();
            }
        }

        /// <summary>
        /// The same edit path runs on both platforms, and on iOS the Profiel tab sits under Meer.
        /// </summary>
        [Theory]
        [InlineData("Android")]
        [InlineData("iOS")]
        public void Job6_EditChecksTheFields_StoresTheChangesAndShowsThem(string platform)
        {
            // An address whose domain ends in four letters is a valid one.
            var email = JobAccounts.Register("Piet", "Smet", email: JobAccounts.NewEmail().Replace(".be", ".info"));
            var phone = TestPhone.LoggedIn(email, platform: platform);
            try
            {
                if (platform == "iOS")
                    phone.Do("tap Meer");
                phone.Do("tap Profiel");
                phone.Do("tap Wijzig");
                // An address without a top-level domain fails the field check, so Opslaan shows
                // the alert instead of saving.
                phone.Do("type E-mailadres*=piet@voorbeeld");
                Assert.Contains("| Niet alle velden zijn (juist) ingevuld!", phone.Do("tap Opslaan"));
                phone.Do("tap OK");
                phone.Do("type E-mailadres*=" + email);
                phone.Do("type Voornaam*=Pieter");
                // An emptied Gewicht is accepted, and Lengte is saved to the account as the number
                // 188.
                phone.Do("type Gewicht=");
                phone.Do("type Lengte (in cm)=188");
                var profile = phone.Do("tap Opslaan");
                Assert.Contains("Pieter Smet", profile);
                Assert.Contains("Lengte  188", profile);

                var stored = JobAccounts.Account(email);
                Assert.Equal("Pieter", (string)stored["firstname"]);
                Assert.Equal(188, (int)stored["length"]);
                // The next edit starts from the saved names.
                Assert.Contains("Voornaam*: {Pieter}", phone.Do("tap Wijzig"));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Job7_LogoutReturnsToTheLoginAndClearsTheStoredLoginAndMemberLink()
        {
            var phone = TestPhone.LoggedIn(JobAccounts.Register());
            try
            {
                Link(phone, "100890");
                // Linking stores the member number in Preferences under DORREZO_NUMBER.
                Assert.Equal("100890", Preferences.Get("DORREZO_NUMBER", ""));
                var screen = phone.Do("tap Afmelden");
                Assert.StartsWith("== [LoginView] ==", screen);
                Assert.Contains("Gebruikersnaam: {}", screen);
                // Logging out empties the stored member number and e-mail and sets
                // HAS_LOGGED_ON_KEY back to false.
                Assert.Equal("", Preferences.Get("DORREZO_NUMBER", ""));
                Assert.Equal("", Preferences.Get("EMAIL_KEY", ""));
                Assert.False(Preferences.Get("HAS_LOGGED_ON_KEY", false));
            }
            finally
            {
                phone.Quit();
            }
        }
    }
}
