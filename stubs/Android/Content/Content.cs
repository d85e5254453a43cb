// Stand-in for Android.Content, Android.Content.Res, Android.Net, Android.OS and Android.Runtime
// (Mono.Android): Context (resources, StartActivity), ActivityNotFoundException, Intent, the dialog click types, Configuration,
// Resources, Uri and Bundle. A started activity is recorded in AndroidHost.Opened.
using System;
using Android.StandIn;
using Android.Util;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public virtual Android.Content.Res.Resources Resources => new Android.Content.Res.Resources();

        /// <summary>
        /// Nothing is launched off-device: the intent is recorded as "intent &lt;action&gt; &lt;data&gt;".
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            AndroidHost.Record("intent " + intent.Action + " " + intent.Data);
        }
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message)
        {
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; private set; }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public enum DialogButtonType
    {
        Neutral = -3,
        Negative = -2,
        Positive = -1
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
    }

    /// <summary>
    /// The screen of the stand-in phone: 1080 x 1920 px at density 3 (360 x 640 dp), width and height
    /// swapped while Xamarin.Essentials' display is in landscape.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        public DisplayMetrics DisplayMetrics
        {
            get
            {
                var landscape = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Landscape;
                return new DisplayMetrics
                {
                    Density = 3f,
                    WidthPixels = landscape ? 1920 : 1080,
                    HeightPixels = landscape ? 1080 : 1920
                };
            }
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _uriString;

        private Uri(string uriString)
        {
            _uriString = uriString;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public override string ToString()
        {
            return _uriString;
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }
}

namespace Android.Runtime
{
    // The namespace exists for DialogService's using directive.
    internal static class RuntimeNamespace
    {
    }
}
