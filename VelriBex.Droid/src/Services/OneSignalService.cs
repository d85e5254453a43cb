/*
 * Wraps the OneSignal SDK to register for push notifications and to keep the user's tags in step
 * with their favourites. SendTags turns each favourite into a tag whose key and value are a type
 * digit followed by the favourite's id. It then deletes all tags currently stored and sends the
 * new set. GetTags, AddTag and RemoveTag read or change tags directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using VelriBex.Core.Model;
using VelriBex.Core.Model.Enum;
using VelriBex.Core.Services;
using Xamarin.Essentials;
using Forms = Xamarin.Forms.Forms;

namespace VelriBex.Droid.Services
{
    public class OneSignalService : IOneSignalService
    {
        public void Register()
        {
            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").EndInit();
            // Stores a flag in preferences recording that registration ran.
            Preferences.Set("ONE_SIGNAL_REGISTERED_KEY", true);
        }

        public async Task SendTags(List<Favorite> favorites)
        {
            Dictionary<string, string> tagDictionary = new Dictionary<string, string>();

            if (favorites != null)
            {
                foreach (var item in favorites)
                {
                    // A favourite type outside the three cases keeps the empty prefix, so its tag
                    // is the bare id.
                    string type = string.Empty;
                    switch (item.Type)
                    {
                        case FavType.Team:
                            type = "3";
                            break;
                        case FavType.Club:
                            type = "2";
                            break;
                        case FavType.Reeks:
                            type = "6";
                            break;
                    }

                    // A Club favourite with id 42 gives key and value "242". Dictionary.Add throws
                    // if two favourites produce the same key.
                    tagDictionary.Add(type + item.Id, type + item.Id);
                }
            }

            var response = await OneSignal.Current.GetTagsAsync().ConfigureAwait(false);

            if(response == null)
            {
                // Without a tag response, nothing is deleted or sent.
                return;
            }

            OneSignal.Current.DeleteTags(response.Keys.ToList());

            OneSignal.Current.SendTags(tagDictionary);
        }

        public async Task<List<string>> GetTags()
        {
            var userTags = await OneSignal.Current.GetTagsAsync().ConfigureAwait(false);

            // A null response yields an empty list rather than null.
            return userTags?.Keys.ToList() ?? new List<string>();
        }

        public void RemoveTag(string id)
        {
            OneSignal.Current.DeleteTag(id);
        }

        public void AddTag(string id)
        {
            OneSignal.Current.SendTag(id, id);
        }
    }
}
