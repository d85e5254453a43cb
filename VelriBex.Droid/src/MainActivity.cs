using Android.App;
using Android.Content.PM;
using Android.OS;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using Plugin.CurrentActivity;
using VelriBex.Core.Model.Messages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace VelriBex.Droid
{
    /// <summary>
    /// The activity Android launches. It sets up Forms, the platform services and the push handler
    /// before the app is created. Rotations are handled by the activity itself, so the renderers get
    /// OnConfigurationChanged instead of being recreated.
    /// </summary>
    [Activity(Label = "VelriBex", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = true,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            CrossCurrentActivity.Current.Init(this, bundle);
            Forms.Init(this, bundle);
            // The container locks at the first resolve, so every registration comes before the app.
            VelriBex.Droid.Infrastructure.Setup.Init();
            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").HandleNotificationOpened(OnNotificationOpened).EndInit();

            LoadApplication(new App());
        }

        /// <summary>
        /// A push about a game was opened. The calendar gets the game id ("id") and the message
        /// ("message") from the notification's additional data, and whether the app was awake: then it
        /// asks before opening the game, otherwise it opens the game at once.
        /// </summary>
        private void OnNotificationOpened(OSNotificationOpenedResult result)
        {
            var data = result.notification?.payload?.additionalData;
            object id = null;
            object message = null;
            data?.TryGetValue("id", out id);
            data?.TryGetValue("message", out message);

            MessagingCenter.Send(new OnPushOpenedMessage
            {
                ID = id?.ToString(),
                Message = message?.ToString(),
                IsActive = Preferences.Get("IS_AWAKE_KEY", false)
            }, "open push");
        }
    }
}
