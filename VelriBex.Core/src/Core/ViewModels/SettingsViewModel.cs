/*
 * Builds the settings screen state from the user's favourites and their push notification tags.
 * For signed-in users, a background task fetches the tags, strips each tag's type prefix and
 * builds one switch entry per favourite Id, with its state set by whether a matching tag exists.
 * Each entry's command reads the current flag back from SettingsFavoritesSource and adds or
 * removes the prefixed tag, so that collection must be assigned before a switch is used. Guests
 * instead get the sign-in state, with an empty list and the login caption. Two further commands
 * store the global push preference and open profile editing modally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Interfaces;
using VelriBex.Core.Model;
using VelriBex.Core.Model.Enum;
using VelriBex.Core.Services;
using Xamarin.Essentials;

namespace VelriBex.Core.ViewModels
{
    public class SettingsViewModel : BaseViewModel
    {
        private string _editItemText;
        private bool _isEmptyProfile;
        private bool _isGettingTags;
        private bool _pushesToggled;

        /// <summary>
        /// Holds one entry per favourite Id. UpdateOneSignalTag looks flags up here, so it stays
        /// null until the background fetch assigns it.
        /// </summary>
        private ObservableCollection<PushEnabledFavorite> _settingsFavoritesSource;

        public string EditSettingsItemText
        {
            get => _editItemText;

            set
            {
                _editItemText = value;
                OnPropertyChanged(nameof(EditSettingsItemText));
            }
        }

        public bool IsEmptyProfile
        {
            get => _isEmptyProfile;

            set
            {
                _isEmptyProfile = value;
                OnPropertyChanged(nameof(IsEmptyProfile));
            }
        }

        public bool IsGettingTags
        {
            get => _isGettingTags;

            set
            {
                _isGettingTags = value;
                OnPropertyChanged(nameof(IsGettingTags));
            }
        }

        public bool PushesToggled
        {
            get => _pushesToggled;

            set
            {
                _pushesToggled = value;
                OnPropertyChanged(nameof(PushesToggled));
            }
        }

        public ObservableCollection<PushEnabledFavorite> SettingsFavoritesSource
        {
            get => _settingsFavoritesSource;

            set
            {
                _settingsFavoritesSource = value;
                OnPropertyChanged(nameof(SettingsFavoritesSource));
            }
        }
        /// <summary>
        /// When favorites is null no list is built, and SettingsFavoritesSource keeps its previous
        /// value.
        /// </summary>
        public SettingsViewModel(ObservableCollection<Favorite> favorites)
        {
            Dialog.DisplayLoader("Instellingen ophalen...", false);
            IsGettingTags = true;
            
            // Guests get the sign-in prompt instead of a tag fetch.
            if (Preferences.Get("HAS_LOGGED_ON_KEY", false))
            {
                EditSettingsItemText = string.Empty;
                IsEmptyProfile = false;
                IsGettingTags = true;

                // The constructor returns before this task finishes, so the properties set inside
                // it raise their change notifications from a background thread.
                Task.Run(async () =>
                {
                    var tagList = await OneSignalService.GetTags();
                    var filtered = new List<string>();
                    if (tagList != null)
                    {
                        foreach (var li in tagList)
                        {
                            // Tags are written in UpdateOneSignalTag as a one-character type
                            // prefix followed by the Id. Dropping the first character leaves the
                            // bare Id to compare with, so "3" + "42" becomes "42".
                            filtered.Add(li.Substring(1));
                        }
                    }
                    var data = new ObservableCollection<PushEnabledFavorite>();
                    if (favorites != null)
                    {
                        foreach (var item in favorites)
                        {
                            // The switch starts on only when the favourite's Id was found among
                            // the stripped tags.
                            var pushFav = new PushEnabledFavorite
                            {
                                Favorite = item,
                                // ICommand to call from xaml; the switch executes it with null, so it takes no argument
                                EnablePushCommand = new CustomCommand(() =>
                                {
                                    UpdateOneSignalTag(item);
                                }),
                                IsPushEnabled = filtered?.Contains(item?.Id) ?? false,
                            };
                            data.Add(pushFav);
                        }

                        // DistinctBy keeps the first entry for each Favorite.Id, so a favourite
                        // listed twice shows one switch.
                        var distinctItems = data.DistinctBy(x => x.Favorite.Id);
                        SettingsFavoritesSource = new ObservableCollection<PushEnabledFavorite>(distinctItems);
                        IsGettingTags = false;
                    }
                });
            }
            else
            {
                IsEmptyProfile = true;
                IsGettingTags = false;
                EditSettingsItemText = "Inloggen";
            }
        }
        

        private void UpdateOneSignalTag(Favorite item)
        {
            if (item != null)
            {
                // The entry is looked up by Id, so favourites that share a name keep their own
                // flag. If no entry matches, FirstOrDefault yields null before IsPushEnabled is read.
                var isPushEnabled = SettingsFavoritesSource.Where(x => x.Favorite.Id.Equals(item.Id)).FirstOrDefault()
                    .IsPushEnabled;
                // Types other than the three below keep this empty prefix, and the tag is then the
                // bare Id.
                var prefix = string.Empty;

                switch (item.Type)
                {
                    case FavType.Team:
                        prefix = "3";
                        break;
                    case FavType.Club:
                        prefix = "2";
                        break;
                    case FavType.Reeks:
                        prefix = "6";
                        break;
                }

                // The tag follows the entry's stored flag, so a Club with Id "7" and the flag on
                // adds "27", and with the flag off removes it.
                if (isPushEnabled)
                {
                    OneSignalService.AddTag(prefix+item.Id);
                }
                else
                {
                    OneSignalService.RemoveTag(prefix + item.Id);
                }
            }
        }

        /// <summary>
        /// Each read of this property builds a new command. The flag goes only to the preference
        /// store, and no per-favourite tag changes.
        /// </summary>
        public ICommand PushesEnabledCommand => new CustomCommand<bool>(isEnabled =>
        {
            Logger.Log("pushes enabled: "+isEnabled);
            Preferences.Set("PUSHES_ENABLED_KEY", isEnabled);
        });

        /// <summary>
        /// Passes true as the single navigation argument to the registration screen.
        /// </summary>
        public ICommand EditProfileCommand => new CustomCommand(async () =>
        {
            await Navigation.NavigateModalTo("RegisterViewModel", new object[] { true });
        });
        
    }
}
