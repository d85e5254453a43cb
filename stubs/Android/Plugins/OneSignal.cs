// Stand-in for the OneSignal SDK (Com.OneSignal, Com.OneSignal.Abstractions, the Android build):
// the phone's tags are kept in a file in the phone's data folder (StandInSettings.DataFolder) and
// answered by GetTags on a background thread, as the SDK does; the notification-opened handler given
// to the init builder is kept, and OpenNotification delivers a notification the user opens on the
// phone to it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Com.OneSignal.Abstractions;
using Xamarin.Essentials;

namespace Com.OneSignal.Abstractions
{
    public delegate void TagsReceived(Dictionary<string, object> tags);

    public delegate void NotificationOpened(OSNotificationOpenedResult result);

    public class OSNotificationPayload
    {
        public string title;
        public string body;
        public Dictionary<string, object> additionalData;
    }

    public class OSNotification
    {
        public OSNotificationPayload payload;
    }

    public class OSNotificationOpenedResult
    {
        public OSNotification notification;
    }

    public interface IOneSignal
    {
        XamarinBuilder StartInit(string appID);

        void SendTag(string tagName, string tagValue);

        void SendTags(IDictionary<string, string> tags);

        void DeleteTag(string key);

        void DeleteTags(IList<string> keys);

        void GetTags(TagsReceived tagsReceived);
    }

    public class XamarinBuilder
    {
        private readonly Action<XamarinBuilder> _endInit;

        internal XamarinBuilder(string appId, Action<XamarinBuilder> endInit)
        {
            AppId = appId;
            _endInit = endInit;
        }

        public string AppId { get; }

        internal NotificationOpened NotificationOpenedHandler { get; private set; }

        public XamarinBuilder HandleNotificationOpened(NotificationOpened handler)
        {
            NotificationOpenedHandler = handler;
            return this;
        }

        public void EndInit()
        {
            _endInit(this);
        }
    }

    public static class OneSignalExtensions
    {
        public static Task<Dictionary<string, object>> GetTagsAsync(this IOneSignal oneSignal)
        {
            var completion = new TaskCompletionSource<Dictionary<string, object>>();
            oneSignal.GetTags(tags => completion.SetResult(tags));
            return completion.Task;
        }
    }
}

namespace Com.OneSignal
{
    public static class OneSignal
    {
        private static readonly OneSignalImplementation Implementation = new OneSignalImplementation();

        public static IOneSignal Current => Implementation;

        /// <summary>
        /// The app id given to the last EndInit; null while the SDK is not initialised.
        /// </summary>
        public static string InitializedAppId => Implementation.AppId;

        /// <summary>
        /// The phone's tags as they are now.
        /// </summary>
        public static IReadOnlyDictionary<string, string> Tags => Implementation.ReadTags();

        /// <summary>
        /// The user opens a notification: its title, body and additional data go to the handler the
        /// app registered; false when it registered none.
        /// </summary>
        public static bool OpenNotification(string title, string body, Dictionary<string, object> additionalData)
        {
            var handler = Implementation.NotificationOpenedHandler;
            if (handler == null)
            {
                return false;
            }
            handler(new OSNotificationOpenedResult
            {
                notification = new OSNotification
                {
                    payload = new OSNotificationPayload { title = title, body = body, additionalData = additionalData }
                }
            });
            return true;
        }

        private class OneSignalImplementation : IOneSignal
        {
            private static readonly object Gate = new object();

            public string AppId { get; private set; }

            public NotificationOpened NotificationOpenedHandler { get; private set; }

            private static string FilePath => Path.Combine(StandInSettings.DataFolder, "onesignal-tags.json");

            public XamarinBuilder StartInit(string appID)
            {
                return new XamarinBuilder(appID, builder =>
                {
                    AppId = builder.AppId;
                    // A later init without a handler keeps the one registered before.
                    NotificationOpenedHandler = builder.NotificationOpenedHandler ?? NotificationOpenedHandler;
                });
            }

            public void SendTag(string tagName, string tagValue)
            {
                Change(tags => tags[tagName] = tagValue);
            }

            public void SendTags(IDictionary<string, string> tags)
            {
                Change(stored =>
                {
                    foreach (var tag in tags)
                    {
                        stored[tag.Key] = tag.Value;
                    }
                });
            }

            public void DeleteTag(string key)
            {
                Change(tags => tags.Remove(key));
            }

            public void DeleteTags(IList<string> keys)
            {
                Change(tags =>
                {
                    foreach (var key in keys)
                    {
                        tags.Remove(key);
                    }
                });
            }

            public void GetTags(TagsReceived tagsReceived)
            {
                Task.Run(() => tagsReceived(ReadTags().ToDictionary(t => t.Key, t => (object)t.Value)));
            }

            public Dictionary<string, string> ReadTags()
            {
                lock (Gate)
                {
                    return File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                }
            }

            private void Change(Action<Dictionary<string, string>> change)
            {
                lock (Gate)
                {
                    var tags = ReadTags();
                    change(tags);
                    Directory.CreateDirectory(StandInSettings.DataFolder);
                    File.WriteAllText(FilePath, JsonSerializer.Serialize(tags));
                }
            }
        }
    }
}
