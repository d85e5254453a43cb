using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using VelriBex.StandInPhone;
using Xunit;

namespace VelriBex.Tests
{
    // Issue 5: the account jobs on the phone against the test server (login, the remembered user,
    // forgot password, register, skip as a guest).
    [Collection("Phone data")]
    public class AccountJobsTests
    {
        internal static string NewEmail() => "acc" + Guid.NewGuid().ToString("N").Substring(0, 10) + "@example.be";

        static string NewFolder() => Path.Combine(Path.GetTempPath(), "velribex-phone-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>The screen once the loader of the last input is gone.</summary>
        static string Settled(Phone phone)
        {
            for (var i = 0; i < 5 && phone.Screen.Contains("(( "); i++)
                phone.Do("screen");
            return phone.Screen;
        }

        internal static HttpStatusCode Server(string path, string credentials, string json = null, string method = null)
        {
            LeagueServerFixture.Started.GetAwaiter().GetResult();
            using var client = new HttpClient();
            var request = new HttpRequestMessage(new HttpMethod(method ?? (json == null ? "GET" : "POST")), LeagueServerFixture.Url + "/bridator/api" + path);
            request.Headers.TryAddWithoutValidation("Authorization", "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials + ":YOUR_CLIENT_TOKEN")));
            if (json != null)
                request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            return client.Send(request).StatusCode;
        }

        static HttpStatusCode Account(string email, string password) => Server("/account", email + ":" + password);

        internal static void RegisterOnServer(string email, string password)
        {
            Server("/account/register", ":", "{\"userName\":\"" + email + "\",\"email\":\"" + email + "\",\"password\":\"" + password + "\",\"lastName\":\"Test\",\"firstName\":\"Tess\"}");
            Assert.Equal(HttpStatusCode.OK, Account(email, password));
        }

        [Fact]
        public void Login_AlertsForAnEmptyThenAWrongPassword_ThenOpensTheNews()
        {
            var email = NewEmail();
            RegisterOnServer(email, "goed123");
            var phone = TestPhone.Start();
            try
            {
                phone.Do("type Gebruikersnaam=" + email);
                Assert.Contains("+-- Fout bij het inloggen! --\n| Niet alle velden zijn (juist) ingevuld!", phone.Do("tap Login"));
                phone.Do("tap OK");
                phone.Do("type Wachtwoord=fout");
                phone.Do("tap Login");
                Assert.Contains("+-- Fout! --\n| Je wachtwoord/e-mailadres klopt niet.", Settled(phone));
                phone.Do("tap OK");
                phone.Do("type Wachtwoord=goed123");
                phone.Do("tap Login");
                Assert.Contains("== Nieuws ==  [MainTabView > NewsView]", Settled(phone));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void RememberedUser_ContinuesWithAanmeldenAfterARestart_AndLogsOutWithUitloggen()
        {
            var data = NewFolder();
            var email = NewEmail();
            RegisterOnServer(email, "terug123");
            var phone = TestPhone.Start(dataFolder: data);
            try
            {
                phone.Do("type Gebruikersnaam=" + email);
                phone.Do("type Wachtwoord=terug123");
                phone.Do("tap Login");
                Settled(phone);
                phone.Quit();

                phone = TestPhone.Start(dataFolder: data);
                Assert.StartsWith("== [LoginView] ==\n  Hallo\n  Tess\n  [AANMELDEN]\n  [UITLOGGEN]", phone.Screen);
                phone.Do("tap AANMELDEN");
                Assert.Contains("[MainTabView > NewsView]", Settled(phone));
                phone.Quit();

                phone = TestPhone.Start(dataFolder: data);
                Assert.Contains("Gebruikersnaam: {}", phone.Do("tap UITLOGGEN"));
                phone.Quit();
                // Logged out for good: the next start shows the login form again.
                phone = TestPhone.Start(dataFolder: data);
                Assert.DoesNotContain("[AANMELDEN]", phone.Screen);
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void ForgotPassword_MailsANewPasswordForAKnownAddress_AndFailsForAnUnknownOne()
        {
            var email = NewEmail();
            RegisterOnServer(email, "oud123");
            var phone = TestPhone.Start();
            try
            {
                Assert.Contains("+-- Wachtwoord vergeten --", phone.Do("tap Wachtwoord vergeten?"));
                phone.Do("type E-mailadres=" + email);
                Assert.Contains("+-- Succes! --\n| Er is een mail verstuurd naar " + email, phone.Do("tap OK"));
                // The server replaced the password.
                Assert.Equal(HttpStatusCode.Unauthorized, Account(email, "oud123"));
                phone.Do("tap OK");
                phone.Do("tap Wachtwoord vergeten?");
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
            var email = NewEmail();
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
                phone.Do("type E-mailadres=" + email);
                phone.Do("tap Registreer");
                Assert.Contains("== Favorieten ==  [FavoritesView]", Settled(phone));
                Assert.Equal(HttpStatusCode.OK, Account(email, "nieuw123"));
            }
            finally
            {
                phone.Quit();
            }
        }

        [Fact]
        public void Register_AnExistingAccount_SaysItExists()
        {
            var email = NewEmail();
            RegisterOnServer(email, "al123");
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
                Assert.Contains("Deze account bestaat al!", Settled(phone));
                Assert.Equal(HttpStatusCode.OK, Account(email, "al123"));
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
                phone.Do("tap Ik kies ervoor om niet te registreren");
                Assert.Contains("[FavoritesView]", Settled(phone));
                phone.Do("tap Klaar");
                Assert.Contains("tabs: *Nieuws*", Settled(phone));
                Assert.Contains("Om je profiel te zien, moet je je eerst registreren.", phone.Do("tap Profiel"));
            }
            finally
            {
                phone.Quit();
            }
        }
    }
}
