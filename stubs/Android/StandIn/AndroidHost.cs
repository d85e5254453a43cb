// Stand-in only (no Android counterpart): what the host of the stand-in platform (the stand-in phone,
// or a test) sets and reads: the platform Forms reports, the UI-thread poster, the dialogs on screen,
// and the URIs, intents and finishes the app started.
using System;
using System.Collections.Generic;

namespace Android.StandIn
{
    public static class AndroidHost
    {
        /// <summary>
        /// Device.RuntimePlatform as reported by Forms.Init's services ("Android" or "iOS").
        /// </summary>
        public static string Platform { get; set; } = "Android";

        /// <summary>
        /// Set by the phone: queues work on its UI thread (Device.BeginInvokeOnMainThread uses it);
        /// while null, such work runs at once on the calling thread.
        /// </summary>
        public static Action<Action> Post { get; set; }

        /// <summary>
        /// The dialogs on screen (shown, neither hidden nor dismissed), newest last. Lock the list
        /// while reading it: background work may show or dismiss a dialog.
        /// </summary>
        public static List<Android.App.Dialog> Dialogs { get; } = new List<Android.App.Dialog>();

        /// <summary>
        /// "uri &lt;uri&gt;" for Device.OpenUri, "intent &lt;action&gt; &lt;data&gt;" for StartActivity,
        /// "finish" for Finish/FinishAffinity, in order. Lock the list while reading it.
        /// </summary>
        public static List<string> Opened { get; } = new List<string>();

        /// <summary>
        /// The URI schemes an app on the phone opens (browser, dialer, mail, and whatever the phone
        /// installed); starting a view of another scheme throws ActivityNotFoundException, as on Android.
        /// </summary>
        public static HashSet<string> Apps { get; } = new HashSet<string>(new[] { "http", "https", "tel", "mailto" }, StringComparer.OrdinalIgnoreCase);

        public static void Reset()
        {
            lock (Dialogs)
            {
                Dialogs.Clear();
            }
            lock (Opened)
            {
                Opened.Clear();
            }
            Apps.IntersectWith(new[] { "http", "https", "tel", "mailto" });
        }

        /// <summary>Throws as Android's StartActivity does when no app on the phone views the URI.</summary>
        internal static void CheckApp(string uri)
        {
            var colon = uri.IndexOf(':');
            if (colon < 0 || !Apps.Contains(uri.Substring(0, colon)))
                throw new Android.Content.ActivityNotFoundException("No Activity found to handle Intent { act=android.intent.action.VIEW dat=" + uri + " }");
        }

        internal static void Record(string entry)
        {
            lock (Opened)
            {
                Opened.Add(entry);
            }
        }
    }
}
