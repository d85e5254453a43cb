using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VelriBex.Core.API;
using VelriBex.Core.Extensions;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using VelriBex.Core.Model.API;
using VelriBex.Core.Model.Enum;
using VelriBex.Core.Model.Messages;
using VelriBex.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using MessagingCenter = Xamarin.Forms.MessagingCenter;
using Plugin.Media;
using Plugin.Media.Abstractions;


namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Holds the state of the profile screen, built from the UserInfo and from values stored in
    /// device preferences. It exposes bindable display strings, club lists and commands for contact
    /// links, editing, history, logout, photos and navigation, and it listens for profile-update
    /// and late-registration messages.
    /// </summary>
    public class ProfileViewModel : BaseViewModel
    {

        #region Variable declaration

        /// <summary>
        /// Image source bound by the view. It starts as the bundled "icon_transparent" name and
        /// becomes a local file path once ProfileTakePicCommand gets a photo.
        /// </summary>
        private string _profilePicSource;
        private bool _isEmptyProfile;
        private bool _isExtraInfoVisible;
        private string _userNrInfo;
        private string _userWeightInfo;
        private string _userPosInfo;
        private string _userLengthInfo;
        private string _userName;
        private string _userAddress;
        private string _userPhoneNr;
        private string _userEmail;
        private string _editItemText;
        private string _dob;
        /// <summary>
        /// The user passed in at construction. OnUpdated writes edited values back into it, so
        /// EditProfileCommand and GoToFavoritesFromProfileCommand pass on the latest name, weight
        /// and length.
        /// </summary>
        private readonly UserInfo _user;
        /// <summary>
        /// Backing list for CurrentClubList. GetUserClubs replaces it with one entry per current
        /// membership history.
        /// </summary>
        private ObservableCollection<GenericListClass> _currentClubList;
        private ObservableCollection<GenericListClass> _previousClubList;
        /// <summary>
        /// These collections and caches come from the constructor and are only handed on to
        /// FavoritesViewModel by GoToFavoritesFromProfileCommand.
        /// </summary>
        private ObservableCollection<Favorite> _favoritesToPass;
        private ObservableCollection<Favorite> _favoritesToShow;
        /// <summary>
        /// Relation data for the linked member record. GetUserClubs reads its current and previous
        /// club histories, so it must be set before that method runs.
        /// </summary>
        private RelationDetail _relationDetails;
        private ObservableCollection<Favorite> _favoritesWithEyeSelected;
        private ObservableCollection<Club> _clubs;
        private ObservableCollection<Pool> _pools;
        private Dictionary<String, Club> _fetchedClubs;
        private Dictionary<string, ObservableCollection<Favorite>> _fetchedClubFavorites;
        private MenuItemsEnum _startUpTab;
        private ObservableCollection<Favorite> _topFavorites;
        /// <summary>
        /// Every setter here raises OnPropertyChanged on each assignment, even when the value is
        /// unchanged.
        /// </summary>
        public string ProfilePicSource
        {
            get => _profilePicSource;
            set
            {
                _profilePicSource = value;
                OnPropertyChanged(nameof(ProfilePicSource));
            }
        }
        /// <summary>
        /// True when the logged-on preference is false, so the view can show its empty-profile
        /// state.
        /// </summary>
        public bool IsEmptyProfile
        {
            get => _isEmptyProfile;
            set
            {
                _isEmptyProfile = value;
                OnPropertyChanged(nameof(IsEmptyProfile));
            }
        }

        /// <summary>
        /// True only when a member number is stored in preferences and the user has a relation
        /// guid.
        /// </summary>
        public bool IsExtraInfoVisible
        {
            get => _isExtraInfoVisible;
            set
            {
                _isExtraInfoVisible = value;
                OnPropertyChanged(nameof(IsExtraInfoVisible));
            }
        }

        /// <summary>
        /// The stored member number, shown with the extra information. It is empty whenever
        /// IsExtraInfoVisible is false.
        /// </summary>
        public string UserNrInfo
        {
            get => _userNrInfo;
            set
            {
                _userNrInfo = value;
                OnPropertyChanged(nameof(UserNrInfo));
            }
        }

        /// <summary>
        /// Set from the integer weight with ToString in the constructor, so a weight of 0 shows as
        /// "0". After OnUpdated it holds the edited string passed through CheckNull.
        /// </summary>
        public string UserWeightInfo
        {
            get => _userWeightInfo;
            set
            {
                _userWeightInfo = value;
                OnPropertyChanged(nameof(UserWeightInfo));
            }
        }

        public string UserPosInfo
        {
            get => _userPosInfo;
            set
            {
                _userPosInfo = value;
                OnPropertyChanged(nameof(UserPosInfo));
            }
        }

        public string UserLengthInfo
        {
            get => _userLengthInfo;
            set
            {
                _userLengthInfo = value;
                OnPropertyChanged(nameof(UserLengthInfo));
            }
        }

        /// <summary>
        /// Holds "Firstname Lastname" only when both parts are non-empty. For example, Firstname
        /// "Ann" with an empty Lastname shows the placeholder text instead.
        /// </summary>
        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        public string UserAddress
        {
            get => _userAddress;
            set
            {
                _userAddress = value;
                OnPropertyChanged(nameof(UserAddress));
            }
        }

        public string UserPhoneNr
        {
            get => _userPhoneNr;
            set
            {
                _userPhoneNr = value;
                OnPropertyChanged(nameof(UserPhoneNr));
            }
        }

        public string UserEmail
        {
            get => _userEmail;
            set
            {
                _userEmail = value;
                OnPropertyChanged(nameof(UserEmail));
            }
        }
        /// <summary>
        /// Label of the edit button: the edit label when the logged-on preference is true, and the
        /// login label otherwise.
        /// </summary>
        public string EditItemText
        {
            get => _editItemText;
            set
            {
                _editItemText = value;
                OnPropertyChanged(nameof(EditItemText));
            }
        }

        public string Dob
        {
            get => _dob;
            set
            {
                _dob = value;
                OnPropertyChanged(nameof(Dob));
            }
        }

        /// <summary>
        /// GetUserClubs replaces the whole collection instead of filling it in place. Views bound
        /// to it therefore follow the change through the property notification.
        /// </summary>
        public ObservableCollection<GenericListClass> CurrentClubList
        {
            get => _currentClubList;
            set
            {
                _currentClubList = value;
                OnPropertyChanged(nameof(CurrentClubList));
            }
        }

        public ObservableCollection<GenericListClass> PreviousClubList
        {
            get => _previousClubList;
            set
            {
                _previousClubList = value;
                OnPropertyChanged(nameof(PreviousClubList));
            }
        }

        /// <summary>
        /// Grouped source for the club list view. It is get-only and created once, so GetUserClubs
        /// appends groups to it rather than swapping the collection.
        /// </summary>
        public ObservableCollection<GroupedClubList<GenericListClass>> ClubsGroupedSource { get; }

        #endregion

        #region Constructor
        /// <summary>
        /// Copies the navigation state, fills the display strings from the user and the stored
        /// preferences, and subscribes to messages. If a member number was entered earlier, it also
        /// fetches relation details in the background to build the club groups.
        /// </summary>
        public ProfileViewModel(ObservableCollection<Favorite> favoritesToShow, ObservableCollection<Club> clubs, ObservableCollection<Pool> pools, Dictionary<string, Club> fetchedClubs, Dictionary<string, ObservableCollection<Favorite>> fetchedClubFavorites, ObservableCollection<Favorite> alreadyPickedFavorites, MenuItemsEnum startUpTab, UserInfo user)
        {
            _user = user;
            ClubsGroupedSource = new ObservableCollection<GroupedClubList<GenericListClass>>();
            _startUpTab = startUpTab;
            _favoritesToShow = favoritesToShow;
            _clubs = clubs;
            _pools = pools;
            _fetchedClubs = fetchedClubs;
            _fetchedClubFavorites = fetchedClubFavorites;
            _favoritesToPass = alreadyPickedFavorites;
            _startUpTab = startUpTab;
            IsExtraInfoVisible = false;
            UserNrInfo = string.Empty;
            // Default image name, used until a photo is picked or taken.
            ProfilePicSource = "icon_transparent";
            // The logged-on flag defaults to false, so a device with nothing stored shows the
            // login label.
            EditItemText = Preferences.Get("HAS_LOGGED_ON_KEY", false) ? "Wijzig" : "Inloggen";
            UserEmail = user.Email.CheckNull();
            UserName = string.IsNullOrEmpty(user.Firstname) || string.IsNullOrEmpty(user.Lastname) ? "Geen informatie gevonden." : user.Firstname + " " + user.Lastname;
            // A null Address shows the placeholder. Otherwise the address's ToString is passed
            // through CheckNull.
            UserAddress = user.Address != null ? user.Address.ToString().CheckNull() : "Geen informatie gevonden.";
            UserPhoneNr = user.Phone.CheckNull();
            UserWeightInfo = user.Weight.ToString();
            UserPosInfo = user.Position.CheckNull();
            UserLengthInfo = user.Length.ToString();
            Dob = user.DateOfBirth;
            IsEmptyProfile = !Preferences.Get("HAS_LOGGED_ON_KEY", false);
            // Both conditions must hold. For example, a stored number "12345" with an empty
            // RelationGuid keeps the section hidden and leaves UserNrInfo empty.
            IsExtraInfoVisible = !string.IsNullOrEmpty(Preferences.Get("DORREZO_NUMBER", "")) && !string.IsNullOrEmpty(user.RelationGuid);
            UserNrInfo = !string.IsNullOrEmpty(Preferences.Get("DORREZO_NUMBER", "")) && !string.IsNullOrEmpty(user.RelationGuid) ? Preferences.Get("DORREZO_NUMBER", "") : string.Empty;
            CurrentClubList = new ObservableCollection<GenericListClass>();
            PreviousClubList = new ObservableCollection<GenericListClass>();
            // This instance is the subscriber under fixed message names, so senders must use
            // exactly "update profile" and "Register after skip".
            MessagingCenter.Subscribe<UpdateProfileMessage>(this, "update profile", OnUpdated);
            // The lambda awaits OnRegistered so that its loader, storage writes and alerts run in
            // order.
            MessagingCenter.Subscribe<RegisterAfterSkipMessage>(this, "Register after skip", async (obj) =>
            {
                await OnRegistered(obj);
            });

            // The relation fetch on start happens only when the member-number-entered flag was
            // saved by AddDorrezoNumberCommand.
            if (Preferences.Get("DORREZO_NUMBER_ENTERED", false))
            {
                // The fetch runs off the UI thread so the constructor returns at once. The result
                // is kept in _relationDetails.
                Task.Run(async () =>
                {
                    _relationDetails = await APIService.GetUserRelationDetails(user.RelationGuid);
                    if (_relationDetails != null)
                    {
                        // GetUserClubs changes bound collections, so it is sent back to the main
                        // thread. It is skipped when the fetch returns null, so it never reads
                        // missing details.
                        Device.BeginInvokeOnMainThread(() => GetUserClubs());
                    }
                });
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Runs after a late registration and reloads the user from the API. On success it stores
        /// the logged-on flag, the email and the password, then refreshes the display fields the
        /// same way the constructor does. On failure it resets the logged-on flag and shows an
        /// alert. The loader is hidden on both paths.
        /// </summary>
        private async Task OnRegistered(RegisterAfterSkipMessage obj)
        {
            Dialog.DisplayLoader("Registreren...", true);
            var user = await APIService.GetUser();
            if (user != null)
            {     
                Preferences.Set("HAS_LOGGED_ON_KEY", true);
                Preferences.Set("EMAIL_KEY", obj.Profile.Email);
                // The password goes to SecureStorage rather than Preferences. LogoutCommand
                // removes it under the same key.
                await SecureStorage.SetAsync("PASSWORD_KEY", obj.Profile.Password);
                EditItemText = "Wijzig";
                UserEmail = user.Email.CheckNull();
                UserName = string.IsNullOrEmpty(user.Firstname) || string.IsNullOrEmpty(user.Lastname) ? "Geen informatie gevonden." : user.Firstname + " " + user.Lastname;
                UserAddress = user.Address != null ? user.Address.ToString().CheckNull() : "Geen informatie gevonden.";
                UserPhoneNr = user.Phone.CheckNull();
                UserWeightInfo = user.Weight.ToString();
                UserPosInfo = user.Position.CheckNull();
                UserLengthInfo = user.Length.ToString();
                IsEmptyProfile = false;
                // Registration with OneSignalService happens only after the user has loaded.
                OneSignalService.Register();
                Dialog.DisplayLoader("Registreren...", false);
            }
            else
            {
                Preferences.Set("HAS_LOGGED_ON_KEY", false);
                Dialog.DisplayAlert("Fout bij het registreren!", "Er liep iets mis bij het registreren!");
                Dialog.DisplayLoader("Registreren...", false);
            }
        }
        /// <summary>
        /// Asks for a member number and links it with APIService.LinkAccount. It then reloads the
        /// user to get the relation guid and fetches the relation details. Only when those details
        /// come back are the number, the flag and the guid stored and the club groups built. Each
        /// read of the property returns a new command instance.
        /// </summary>
        public ICommand AddDorrezoNumberCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    string title = "Vul uw Hoopsbond lidnummer in";
                    string subtitle =
                        "Hoopsbond leden krijgen toegang tot extra informatie indien ze hun Hoopsbond lidnummer toevoegen aan hun profiel.";
                    string result = await Dialog.DisplayInputAlert(title, subtitle, "Hoopsbond lidnummer", false, true);
                    // Empty or cancelled input ends the command without a loader or an API call.
                    if (!string.IsNullOrEmpty(result))
                    {
                        Dialog.DisplayLoader("Lidnummer controleren...", true);

                        if (await APIService.LinkAccount(result))
                        {
                            var updatedUser = await APIService.GetUser();
                            // If the user cannot be reloaded, a null guid is passed on and the
                            // details check below decides the outcome.
                            _relationDetails = await APIService.GetUserRelationDetails(updatedUser?.RelationGuid);
                            if (_relationDetails != null)
                            {
                                // The constructor reads these three preferences on a later start:
                                // the flag and the number directly. OpenHistoryCommand reads the
                                // guid.
                                Preferences.Set("DORREZO_NUMBER_ENTERED", true);
                                Preferences.Set("DORREZO_NUMBER", result);
                                Preferences.Set("DORREZO_GUID_KEY", updatedUser.RelationGuid);
                                IsExtraInfoVisible = true;
                                UserNrInfo = Preferences.Get("DORREZO_NUMBER", "");
                                // Builds the club groups from the details just fetched.
                                GetUserClubs();
                                Dialog.DisplayLoader("Lidnummer controleren...", false);
                            }
                            else
                            {
                                // The loader is hidden on every path before an alert is shown.
                                Dialog.DisplayLoader("Lidnummer controleren...", false);
                                Dialog.DisplayAlert("Fout!", "Dit Hoopsbond lidnummer bestaat niet! Gelieve een ander in te vullen.");
                            }
                        }
                        else
                        {
                            Dialog.DisplayLoader("Lidnummer controleren...", false);
                            Dialog.DisplayAlert("Fout!", "Er liep iets mis bij het ophalen van de relatiegegevens! Gelieve een ander lidnummer in te vullen.");
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Applies an edited profile from an "update profile" message to both the display strings
        /// and _user, so a later EditProfileCommand starts from the edited values. Address and
        /// phone are left untouched. Weight and length arrive as strings and are stored in _user as
        /// integers.
        /// </summary>
        private void OnUpdated(UpdateProfileMessage obj)
        {
            Logger.Log("Updated!");
            UserWeightInfo = obj.Profile.Weight.CheckNull();
            UserPosInfo = obj.Profile.Position.CheckNull();
            UserLengthInfo = obj.Profile.Length.CheckNull();
            UserEmail = obj.Profile.Email.CheckNull();
            UserName = string.IsNullOrEmpty(obj.Profile.Prename) || string.IsNullOrEmpty(obj.Profile.Surname)
                ? "Geen informatie gevonden."
                : obj.Profile.Prename + " " + obj.Profile.Surname;

            // An empty weight or length is stored as 0; a non-empty one is parsed with int.Parse.
            // For example, Weight "82" gives _user.Weight 82.
            _user.Weight = !string.IsNullOrEmpty(obj.Profile.Weight) ? int.Parse(obj.Profile.Weight) : 0;
            _user.Length = !string.IsNullOrEmpty(obj.Profile.Length) ? int.Parse(obj.Profile.Length) : 0;
            _user.Email = obj.Profile.Email.CheckNull();
            _user.Firstname = obj.Profile.Prename;
            _user.Lastname = obj.Profile.Surname;
            // When either name part is empty, _user.Username gets the same placeholder text that
            // the view shows.
            _user.Username = string.IsNullOrEmpty(obj.Profile.Prename) || string.IsNullOrEmpty(obj.Profile.Surname)
                ? "Geen informatie gevonden."
                : obj.Profile.Prename + " " + obj.Profile.Surname;
        }

        /// <summary>
        /// Builds the two club sections from _relationDetails. Each section refills its list
        /// property, and a titled group is appended to ClubsGroupedSource: current clubs first,
        /// then previous clubs. _relationDetails must not be null when this runs.
        /// </summary>
        private void GetUserClubs()
        {
            var currentClubHistories = _relationDetails.CurrentClubsMembershipHistories;
            var currentClubTempList = new List<GenericListClass>();

            // Every current membership history becomes one entry, including repeated clubs.
            foreach (var currentHistory in currentClubHistories)
            {
              
                currentClubTempList.Add(new GenericListClass
                {
                    Name = currentHistory.ClubName,
                    Id = currentHistory.ClubId
                });
            }

            CurrentClubList = new ObservableCollection<GenericListClass>(currentClubTempList);

            var currentClubGrouped = new GroupedClubList<GenericListClass>
            {
                Title = "Mijn huidige clubs."
            };
            foreach (var club in CurrentClubList)
            {
                currentClubGrouped.Add(club);
            }
            // The current group is added before the previous group, so current clubs appear first
            // in the grouped list.
            ClubsGroupedSource.Add(currentClubGrouped);

            var previousClubHistories = _relationDetails.PreviousClubsMembershipHistories;
            var previousClubTempList = new List<GenericListClass>();

            foreach (var previousHistory in previousClubHistories)
            {
                // Previous clubs are deduplicated by name, and the first history for a name wins.
                // For example, two histories for "BC A" with ids 4 and 9 keep only id 4.
                if (!previousClubTempList.Select(x => x.Name).Contains(previousHistory.ClubName))
                {
                    previousClubTempList.Add(new GenericListClass
                    {
                        Name = previousHistory.ClubName,
                        Id = previousHistory.ClubId
                    });
                }
            }

            PreviousClubList = new ObservableCollection<GenericListClass>(previousClubTempList);

            var previousClubGrouped = new GroupedClubList<GenericListClass>
            {
                Title = "Mijn vorige clubs."
            };
            foreach (var club in PreviousClubList)
            {
                previousClubGrouped.Add(club);
            }

            ClubsGroupedSource.Add(previousClubGrouped);
        }

        #endregion

        #region Commands

        /// <summary>
        /// The bound text is upper-cased and compared with the upper-cased placeholder, so the
        /// placeholder never turns into a mailto link. Exceptions are logged and not rethrown.
        /// </summary>
        public ICommand OpenMailCommand
        {
            get
            {
                return new CustomCommand<string>((obj) =>
                {
                    try
                    {
                        if (!obj.ToUpper().Equals("GEEN INFORMATIE GEVONDEN."))
                        {
                            DeviceService.OpenURI("mailto:" + obj);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.ToString());
                    }
                });
            }
        }

        public ICommand OpenPhoneCommand
        {
            get
            {
                return new CustomCommand<string>((obj) =>
                {
                    try
                    {
                        if (!obj.ToUpper().Equals("GEEN INFORMATIE GEVONDEN."))
                        {
                            DeviceService.OpenURI("tel://" + obj.Replace(" ", string.Empty));
                        }     
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// Geocodes the address text and opens maps at the returned pair, passing Item1 then Item2.
        /// The placeholder text is skipped, so no lookup runs for a missing address.
        /// </summary>
        public ICommand SelectedAddressCommand
        {
            get
            {
                return new CustomCommand<string>(async (obj) =>
                {
                    if (!obj.ToUpper().Equals("GEEN INFORMATIE GEVONDEN."))
                    {
                        Dialog.DisplayLoader("Locatie ophalen...", true);
                        var coordinates = await GeoCoderService.GetCoordinates(obj);
                        MapsService.OpenMaps(coordinates.Item1, coordinates.Item2);
                        Dialog.DisplayLoader("Locatie ophalen...", false);
                    }
                });
            }
        }

        /// <summary>
        /// When logged on, it copies the displayed email, weight, position, length and name, plus
        /// _user's name parts and IssGuid, into a ProfileObject and opens the edit screen modally.
        /// OnUpdated handles the "update profile" message that carries edits. When not logged on,
        /// it navigates to the login screen instead.
        /// </summary>
        public ICommand EditProfileCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    Logger.Log("Hello from profile");
                    if (Preferences.Get("HAS_LOGGED_ON_KEY", false))
                    {
                        var profileData = new ProfileObject
                        {
                            Email = UserEmail,
                            Weight = UserWeightInfo,
                            Position = UserPosInfo,
                            Length = UserLengthInfo,
                            Username = UserName,
                            Prename = _user.Firstname,
                            Surname = _user.Lastname,
                            IssGuid = _user.IssGuid
                        };
                        await Navigation.NavigateModalTo("EditProfileViewModel", profileData);
                    }
                    else
                    {
                        await Navigation.NavigateTo("LoginViewModel", true);
                    }
                });
            }
        }

        /// <summary>
        /// Fetches the relation details again using the guid stored in preferences, not the cached
        /// _relationDetails. It copies each field into a HistoryGenericClass and opens the history
        /// screen. If the fetch returns null, it hides the loader, alerts and returns. On success
        /// the loader is hidden only after navigation completes.
        /// </summary>
        public ICommand OpenHistoryCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    Dialog.DisplayLoader("Relatiegegevens ophalen...", true);
                    var relationDetail = await APIService.GetUserRelationDetails(Preferences.Get("DORREZO_GUID_KEY", ""));
                    if (relationDetail == null)
                    {
                        Dialog.DisplayLoader("Relatiegegevens ophalen...", false);
                        Dialog.DisplayAlert("Fout!", "Er liep iets mis bij het ophalen van de relatiegegevens!");
                        return;
                    }
                    var details = new HistoryGenericClass()
                    {
                        MemberNr = relationDetail.MemberNr,
                        BirthDate = relationDetail.BirthDate,
                        Category = relationDetail.Category,
                        CurrentClubMembershipHistory = relationDetail.CurrentClubMembershipHistory,
                        CurrentClubs = relationDetail.CurrentClubs,
                        CurrentClubsMembershipHistories = relationDetail.CurrentClubsMembershipHistories,
                        CurrentClubStamNumbers = relationDetail.CurrentClubStamNumbers,
                        FirstName = relationDetail.FirstName,
                        Gender = relationDetail.Gender,
                        LastName = relationDetail.LastName,
                        PreviousClubsMembershipHistories = relationDetail.PreviousClubsMembershipHistories,
                        RelationGuid = relationDetail.RelationGuid,
                        RelationKey = relationDetail.RelationKey,
                        RelationType = relationDetail.RelationType,
                        Teams = relationDetail.Teams
                    };
                    await Navigation.NavigateTo("HistoryViewModel", details);
                    Dialog.DisplayLoader("Relatiegegevens ophalen...", false);
                });
            }
        }
        /// <summary>
        /// Preferences.Clear removes every stored preference, including the logged-on flag, the
        /// member number and the guid. The password is removed separately because SecureStorage is
        /// a separate store. ClearBackStack is called after navigating to the login screen.
        /// </summary>
        public ICommand LogoutCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    Dialog.DisplayLoader("Uitloggen...", true);
                    Preferences.Clear();
                    SecureStorage.Remove("PASSWORD_KEY");
                    await Navigation.NavigateTo("LoginViewModel", false);
                    Navigation.ClearBackStack();
                    Dialog.DisplayLoader("Uitloggen...", false);
                });
            }
        }

        /// <summary>
        /// Offers a choice between picking and taking a photo, both at compression quality 92 and
        /// small size. The resulting file path becomes ProfilePicSource. A null file, as after a
        /// cancel, leaves the picture unchanged, and any other choice does nothing.
        /// </summary>
        public ICommand ProfileTakePicCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    var action = await Dialog.OpenCameraOptionsChooser("Neem een foto", "Wil je een foto kiezen uit je bibliotheek, of er een nemen met je camera?", "Neem een foto", "Kies een foto", "Annuleer");

                    if (action == CameraOptions.PickPhoto)
                    {

                        var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
                        {
                            CompressionQuality = 92,
                            PhotoSize = PhotoSize.Small,

                        });

                        if (file != null)
                        {
                            ProfilePicSource = file.Path;
                        }
                    }
                    else if (action == CameraOptions.TakePhoto)
                    {
                        var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions()
                        {
                            CompressionQuality = 92,
                            PhotoSize = PhotoSize.Small,

                        });

                        if (file != null)
                        {
                            ProfilePicSource = file.Path;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Fetches the tapped club by Id through the generic Execute call and casts the result to
        /// Club. On success it loads the logo by the club's Id and passes both to the detail
        /// screen. A null result shows an alert that the club no longer exists.
        /// </summary>
        public ICommand ProfileClubSelectedCommand
        {
            get
            {
                return new CustomCommand<GenericListClass>(async (obj) =>
                {
                    Dialog.DisplayLoader("Club ophalen...", true);
                    var clubDetail = (Club)await APIService.Execute(obj.Id, APIMethods.GetClubDetail);
                    if (clubDetail != null)
                    {
                        var logo = await APIService.GetLogo(clubDetail.Id);
                        await Navigation.NavigateTo("ClubDetailViewModel", clubDetail, logo);
                        Dialog.DisplayLoader("Club ophalen...", false);
                    }
                    else
                    {
                        Dialog.DisplayLoader("Club ophalen...", false);
                        Dialog.DisplayAlert("Fout", "Deze club bestaat niet meer!");
                    }
                });
            }
        }

        /// <summary>
        /// Passes the cached favorites, clubs, pools and dictionaries on unchanged, with
        /// MenuItemsEnum.Profiel as the tab and the current _user.
        /// </summary>
        public ICommand GoToFavoritesFromProfileCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    await Navigation.NavigateTo("FavoritesViewModel", _favoritesToShow, _clubs, _pools, _fetchedClubs,
                        _fetchedClubFavorites, _favoritesToPass, MenuItemsEnum.Profiel, _user);
                });
            }
        }

        #endregion
    }
}
