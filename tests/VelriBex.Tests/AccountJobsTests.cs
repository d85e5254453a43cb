using System;
using System.IO;
using System.Net;
using System.Net.Http;
using VelriBex.StandInPhone;
using Xunit;

namespace VelriBex.Tests
{
    // Issue 5: the account jobs on the phone against the test server (login, the remembered user,
    // forgot password, register, skip as a guest).
    [Collection("Phone data")]
    public class AccountJobsTests
    {
        /// <summary>
        /// A path that does not exist yet; the GUID in N format (32 hex digits) makes it unique, so
        /// a phone started on it finds no stored login.
        /// </summary>
        static string NewFolder() => Path.Combine(Path.GetTempPath(), "velribex-phone-tests-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void Login_AlertsForAnEmptyThenAWrongPassword_ThenOpensTheNews()
        {
            // The account is created on the server before the phone starts, so the phone only has
            // to log in.
            var email = JobAccounts.NewEmail();
            JobAccounts.Register("Tess", "Test", "goed123", email);
            var phone = TestPhone.Start();
            try
            {
                phone.Do("type Gebruikersnaam=" + email);
                // Only the user name is filled in, so the empty password gets the form alert; the
                // text Do returns includes the alert box.
                Assert.Contains("+-- Fout bij het inloggen! --\n| Niet alle velden zijn (juist) ingevuld!", phone.Do("tap Login"));
                phone.Do("tap OK");
                phone.Do("type Wachtwoord=fout");
                phone.Do("tap Login");
                // A wrong password that is filled in reaches the server and gets a different alert
                // than the empty one.
                Assert.Contains("+-- Fout! --\n| Je wachtwoord/e-mailadres klopt niet.", phone.Screen);
                phone.Do("tap OK");
                phone.Do("type Wachtwoord=goed123");
                phone.Do("tap Login");
                Assert.Contains("== Nieuws ==  [MainTabView > NewsView]", phone.Screen);
            }
            finally
            {
                // Runs even when an assertion fails, so the phone is still stopped.
                phone.Quit();
            }
        }

        [Fact]
        public void RememberedUser_ContinuesWithAanmeldenAfterARestart_AndLogsOutWithUitloggen()
        {
            // Each restart below reads what the previous run left in this folder.
            var data = NewFolder();
            var email = JobAccounts.NewEmail();
            JobAccounts.Register("Tess", "Test", "terug123", email);
            var phone = TestPhone.Start(dataFolder: data);
            try
            {
                phone.Do("type Gebruikersnaam=" + email);
                phone.Do("type Wachtwoord=terug123");
                phone.Do("tap Login");
                phone.Quit();
                // The password is kept in secure storage, in no file of the phone as typed.
                Assert.All(Directory.GetFiles(data), f => Assert.DoesNotContain("terug123", File.ReadAllText(f)));

                // A remembered user is greeted by first name and offered to continue or log out,
                // instead of the empty form.
                phone = TestPhone.Start(dataFolder: data);
                Assert.StartsWith("== [LoginView] ==\n  Hallo\n  Tess\n  [AANMELDEN]\n  [UITLOGGEN]", phone.Screen);
                phone.Do("tap AANMELDEN");
                Assert.Contains("[MainTabView > NewsView]", phone.Screen);
                phone.Quit();

                phone = TestPhone.Start(dataFolder: data);
                // UITLOGGEN brings back the login form with an empty user name.
                Assert.Contains("Gebruikersnaam: {}", phone.Do("tap UITLOGGEN"));
                // GetAsync gives null for a key with no entry, so null means logging out deleted
                // the stored password.
                Assert.Null(Xamarin.Essentials.SecureStorage.GetAsync("PASSWORD_KEY").Result);
                phone.Quit();
                // Logged out for good: the next start shows the login form again.
                phone = TestPhone.Start(dataFolder: data);
                Assert.DoesNotContain("[AANMELDEN]", phone.Screen);
            }
            finally
            {
                // phone is reassigned at each start, so this stops the last one started; the
                // earlier ones were quit in the body.
                phone.Quit();
            }
        }

        [Fact]
        public void ForgotPassword_MailsANewPasswordForAKnownAddress_AndFailsForAnUnknownOne()
        {
            var email = JobAccounts.NewEmail();
            JobAccounts.Register("Tess", "Test", "oud123", email);
            var phone = TestPhone.Start();
            try
            {
                Assert.Contains("+-- Wachtwoord vergeten --", phone.Do("tap Wachtwoord vergeten?"));
                phone.Do("type E-mailadres=" + email);
                Assert.Contains("+-- Succes! --\n| Er is een mail verstuurd naar " + email, phone.Do("tap OK"));
                // The server replaced the password.
                Assert.Equal(HttpStatusCode.Unauthorized, JobAccounts.Send(HttpMethod.Get, "account", email + ":oud123").Status);
                phone.Do("tap OK");
                phone.Do("tap Wachtwoord vergeten?");
                // Putting "niemand." in front gives an address that was never registered.
                phone.Do("type E-mailadres=niemand." + email);
                Assert.Contains("+-- Mislukt! --\n| Er liep iets mis bij het verzenden van de e-mail!", phone.Do("tap OK"));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Register_AlertsForAnInvalidAddress_ThenCreatesTheAccountAndOpensTheFavourites()
        {
            var email = JobAccounts.NewEmail();
            var phone = TestPhone.Start();
            try
            {
                Assert.Contains("[RegisterView]", phone.Do("tap Registreer"));
                phone.Do("type E-mailadres=" + email.Replace(".be", ""));
                phone.Do("type Wachtwoord=nieuw123");
                phone.Do("type Bevestig wachtwoord=nieuw123");
                phone.Do("type Voornaam=Nel");
                phone.Do("type Achternaam=Nieuw");
                Assert.Contains("+-- Fout bij het registreren! --\n| Niet alle velden zijn (juist) ingevuld!", phone.Do("tap Registreer"));
                phone.Do("tap OK");
                // Only the address is typed again; the other fields keep their values from before
                // the alert.
                phone.Do("type E-mailadres=" + email);
                phone.Do("tap Registreer");
                Assert.Contains("== Favorieten ==  [FavoritesView]", phone.Screen);
                // The server now accepts the new address with the password chosen on the phone.
                Assert.Equal(HttpStatusCode.OK, JobAccounts.Send(HttpMethod.Get, "account", email + ":nieuw123").Status);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Register_AnExistingAccount_SaysItExists()
        {
            var email = JobAccounts.NewEmail();
            JobAccounts.Register("Tess", "Test", "al123", email);
            var phone = TestPhone.Start();
            try
            {
                phone.Do("tap Registreer");
                phone.Do("type E-mailadres=" + email);
                phone.Do("type Wachtwoord=ander1");
                phone.Do("type Bevestig wachtwoord=ander1");
                phone.Do("type Voornaam=Al");
                phone.Do("type Achternaam=Bestaand");
                phone.Do("tap Registreer");
                Assert.Contains("Deze account bestaat al!", phone.Screen);
                // The refused registration left the first password in place.
                Assert.Equal(HttpStatusCode.OK, JobAccounts.Send(HttpMethod.Get, "account", email + ":al123").Status);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Skip_BrowsesAsAGuest()
        {
            var phone = TestPhone.Start();
            try
            {
                // Skipping registration still passes through the favourites view.
                phone.Do("tap Ik kies ervoor om niet te registreren");
                Assert.Contains("[FavoritesView]", phone.Screen);
                phone.Do("tap Klaar");
                Assert.Contains("tabs: *Nieuws*", phone.Screen);
                // As a guest, the profile tab only asks you to register.
                Assert.Contains("Om je profiel te zien, moet je je eerst registreren.", phone.Do("tap Profiel"));
            }
            finally
            {
                phone.Quit();
            }
        }
    }
}
