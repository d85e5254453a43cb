using System;
using System.IO;
using VelriBex.StandInPhone;
using Xunit;

namespace VelriBex.Tests
{
    // The phone sets the process-wide Forms state (Application.Current, Device.PlatformServices, the
    // container, StandInSettings), so it runs with the other tests that use them.
    [Collection("Phone data")]
    public class PhoneTests
    {
        [Fact]
        public void Phone_StartsOnTheLoginScreen_AndShowsWhatIsTypedIntoTheEmailEntry()
        {
            var data = Path.Combine(Path.GetTempPath(), "velribex-phonetests-" + Guid.NewGuid().ToString("N"));
            var phone = Phone.Start(new PhoneOptions { DataFolder = data });
            try
            {
                // No remembered login: the login form, not the welcome block.
                Assert.StartsWith("== [LoginView] ==", phone.Screen);
                Assert.Contains("Gebruikersnaam: {}", phone.Screen);
                Assert.Contains("Wachtwoord: {}", phone.Screen);
                Assert.Contains("[Login]", phone.Screen);
                Assert.Contains("[Registreer]", phone.Screen);
                Assert.DoesNotContain("[AANMELDEN]", phone.Screen);

                var screen = phone.Do("type Gebruikersnaam=x@y.be");
                Assert.Contains("Gebruikersnaam: {x@y.be}", screen);
            }
            finally
            {
                phone.Quit();
                if (Directory.Exists(data))
                    Directory.Delete(data, true);
            }
        }
    }
}
