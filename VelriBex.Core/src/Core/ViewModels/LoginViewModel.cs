/*
 * Drives the login screen: it collects credentials, checks them with APIService.GetUser, and loads
 * the data the next page needs. LoginCommand, SkipCommand and the registration message handled by
 * OnRegistered all lead into Login, while a returning user goes through
 * LoginAlreadyLoggedInCommand and OnStartUp. Both routes first call GetFavorites to build the club
 * and pool catalogue, then, except after a registration or skip, call FetchDataFromBackend to load
 * the user's favorite games, blog items and event items. The private collections are shared state:
 * they are filled by those two methods and handed as navigation parameters to the favorites page
 * or the game calendar page. GetFavorites has to run before FetchDataFromBackend, because the
 * latter looks up logos in _favoritesToShow.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MoreLinq;
using VelriBex.Core.API;
using VelriBex.Core.Model;
using VelriBex.Core.Model.API;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model.API.Wijs;
using VelriBex.Core.Model.Enum;
using VelriBex.Core.Model.Messages;
using VelriBex.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using MessagingCenter = Xamarin.Forms.MessagingCenter;

// ReSharper disable PossibleMultipleEnumeration
// ReSharper disable InconsistentNaming
namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Holds the bound form state together with the data loaded after login. A new CustomCommand is
    /// built each time a command property is read, and every command works on the same private
    /// fields.
    /// </summary>
    public class LoginViewModel : BaseViewModel
    {
        private string _skipLabelText;
        private string _emailText;
        private string _passwordText;
        /// <summary>
        /// Starts as true so no error state shows before the first attempt; Validate recomputes it
        /// on each login attempt.
        /// </summary>
        private bool _passwordValid;
        /// <summary>
        /// Chooses between the "continue as" view and the credential form. The constructor sets it
        /// from HAS_LOGGED_ON_KEY, and LogOut and OtherAccountCommand clear it.
        /// </summary>
        private bool _isAlreadyLoggedIn;
        private string _userName;
        private string _profilePicSource;

        /// <summary>
        /// The constructor creates these empty; GetFavorites replaces _clubs and _pools with the
        /// API results, and FetchDataFromBackend replaces the game collections only when at least
        /// one game was fetched.
        /// </summary>
        private ObservableCollection<Club> _clubs;
        private ObservableCollection<Pool> _pools;
        /// <summary>
        /// The full selectable catalogue built by GetFavorites: one Club favorite per club and one
        /// Reeks favorite per named pool.
        /// </summary>
        private ObservableCollection<Favorite> _favoritesToShow;
        /// <summary>
        /// The user's own favorites as rebuilt by FetchDataFromBackend; this is what goes to the
        /// calendar page and to OneSignalService.SendTags.
        /// </summary>
        private ObservableCollection<Favorite> _favoritesPicked;
        private ObservableCollection<Game> _gamesSource;
        private ObservableCollection<Game> _resultsSource;
        private ObservableCollection<BlogItem> _blogList;
        private ObservableCollection<EventItem> _eventList;
        /// <summary>
        /// This class only ever assigns empty dictionaries to these two fields; they are passed on
        /// unchanged to the next page.
        /// </summary>
        private Dictionary<string, Club> _fetchedClubs;
        private Dictionary<string, ObservableCollection<Favorite>> _fetchedClubFavorites;
        /// <summary>
        /// Caches the signed-in user. FetchDataFromBackend calls GetUser only while this is null,
        /// so LoginCommand and LoginAlreadyLoggedInCommand set it first to avoid a second request.
        /// </summary>
        private UserInfo _user;
        /// <summary>
        /// True when this page was opened again after the user skipped. It changes the skip label,
        /// makes SkipCommand go back instead of logging in as a guest, turns off the registration
        /// subscription and is passed to the register page.
        /// </summary>
        private readonly bool _fromSkip;

        public string SkipLabelText
        {
            get => _skipLabelText;
            set
            {
                _skipLabelText = value;
                OnPropertyChanged(nameof(SkipLabelText));
            }
        }

        public string EmailText
        {
            get => _emailText;
            set
            {
                _emailText = value;
                OnPropertyChanged(nameof(EmailText));
            }
        }

        public string PasswordText
        {
            get => _passwordText;
            set
            {
                _passwordText = value;
                OnPropertyChanged(nameof(PasswordText));
            }
        }

        public bool PasswordValid
        {
            get => _passwordValid;
            set
            {
                _passwordValid = value;
                OnPropertyChanged(nameof(PasswordValid));
            }
        }

        public bool IsAlreadyLoggedIn
        {
            get => _isAlreadyLoggedIn;
            set
            {
                _isAlreadyLoggedIn = value;
                OnPropertyChanged(nameof(IsAlreadyLoggedIn));
            }
        }

        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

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
        /// Decides between the returning-user view and the empty form from the stored logged-on
        /// flag, and subscribes to registration messages only when this page was not opened from a
        /// skip.
        /// </summary>
        public LoginViewModel(bool fromSkip)
        {
            _fromSkip = fromSkip;
            _clubs = new ObservableCollection<Club>();
            _pools = new ObservableCollection<Pool>();
            _gamesSource = new ObservableCollection<Game>();
            _resultsSource = new ObservableCollection<Game>();
            // Set through the property so the view starts without a password error.
            PasswordValid = true;
            SkipLabelText = fromSkip ? "Annuleer" : "Ik kies ervoor om niet te registreren";

            // The flag is written as true only after GetUser has returned a user at login or
            // registration, and it is removed by LogOut through Preferences.Clear.
            if (Preferences.Get("HAS_LOGGED_ON_KEY", false))
            {
                IsAlreadyLoggedIn = true;
                ProfilePicSource = "icon";
                UserName = Preferences.Get("USER_NAME_KEY", "");
            }
            else
            {
                IsAlreadyLoggedIn = false;
                UserName = string.Empty;
                ProfilePicSource = string.Empty;
            }
            // Only the non-skip instance subscribes, so a completed registration is turned into a
            // login by OnRegistered on this object.
            if (!fromSkip) MessagingCenter.Subscribe<RegisterMessage>(this, "Register", async (obj) =>
            {
                await OnRegistered(obj);
            });
        }

        /// <summary>
        /// Does nothing unless the logged-on flag is set. With internet it runs GetFavorites and
        /// then FetchDataFromBackend off the UI thread, and finally navigates to the calendar on
        /// the main thread. Without internet it hides the loader and shows the connection alert.
        /// </summary>
        private async Task OnStartUp()
        {
            if (Preferences.Get("HAS_LOGGED_ON_KEY", false))
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    await Task.Run(async () =>
                    {
                        await GetFavorites()
                            .ContinueWith(async _ =>
                            {
                                await FetchDataFromBackend().ContinueWith(delegate
                                {
#pragma warning disable 4014
                                    // The continuation runs on a thread-pool thread, so OneSignal
                                    // registration, navigation and dialogs are moved to the main
                                    // thread.
                                    Device.BeginInvokeOnMainThread(async () =>
#pragma warning restore 4014
                                    {
                                        // FetchDataFromBackend can leave fields null, for example
                                        // _favoritesPicked when GetUser returned no user, so each
                                        // null field is replaced with an empty one before it is
                                        // passed to navigation.
                                        _favoritesPicked ??= new ObservableCollection<Favorite>();
                                        _clubs ??= new ObservableCollection<Club>();
                                        _pools ??= new ObservableCollection<Pool>();
                                        _gamesSource ??= new ObservableCollection<Game>();
                                        _resultsSource ??= new ObservableCollection<Game>();
                                        _favoritesToShow ??= new ObservableCollection<Favorite>();
                                        _fetchedClubs ??= new Dictionary<string, Club>();
                                        _fetchedClubFavorites ??= new Dictionary<string, ObservableCollection<Favorite>>();
                                        _blogList ??= new ObservableCollection<BlogItem>();
                                        _eventList ??= new ObservableCollection<EventItem>();
                                        _user ??= new UserInfo();

                                        OneSignalService.Register();
                                        await Navigation.NavigateTo("GameCalendarViewModel", _favoritesPicked, _clubs, _pools,
                                            _gamesSource, _resultsSource, _favoritesToShow, _fetchedClubs, _fetchedClubFavorites, _blogList, _eventList, MenuItemsEnum.Nieuws, _user);
                                        // Hides the loader that LoginAlreadyLoggedInCommand
                                        // showed, after navigation has been requested.
                                        Dialog.DisplayLoader("Inloggen...", false);
                                    });
                                });
                            });
                    });
                }
                else
                {
                    Dialog.DisplayLoader("Inloggen...", false);
                    Dialog.DisplayAlert("Fout bij het verbinden!", "Je bent niet verbonden. Verbind je met een netwerk om door te gaan");
                }
            }
        }

        /// <summary>
        /// Fetches the user when none is cached, then turns each usable favorite into a Favorite
        /// plus its games. Games with an empty result become _gamesSource and games with a result
        /// become _resultsSource. Blog and event lists are loaded last. When no user comes back it
        /// only shows the credential alert on the main thread, and the fields keep their earlier
        /// values.
        /// </summary>
        private async Task FetchDataFromBackend()
        {
            if(_user == null) _user = await APIService.GetUser();

            if (_user != null)
            {
                var favs = _user.Favorites;

                var gamesToPass = new ObservableCollection<Game>();
                _favoritesPicked = new ObservableCollection<Favorite>();

                if (favs != null)
                {
                    foreach (var item in favs)
                    {
                        // The property pattern keeps only favorites with a non-zero Entity and
                        // non-null Guid and Name; an Entity other than 100, 102 or 103 passes here
                        // but matches no case below, so it is skipped.
                        if (item is { Entity: not 0, Guid: { }, Name: { } })
                        {
                            switch (item.Entity)
                            {
                                case 100:
                                    // APIService.Execute returns object, so the result is cast,
                                    // and a null result adds no games but the favorite is still
                                    // added.
                                    ObservableCollection<Game> clubGames = (ObservableCollection<Game>)await APIService.Execute(item.Guid, APIMethods.GetClubGames);
                                    if (clubGames != null) foreach (var game in clubGames) gamesToPass.Add(game);
                                    var logoSource = string.Empty;
                                    // Takes the logo from the catalogue that GetFavorites built,
                                    // and uses an empty string when the Id is not there. Ids must
                                    // be unique in _favoritesToShow, because SingleOrDefault
                                    // throws on two matches; _favoritesToShow must also be
                                    // non-null, so GetFavorites has to run first.
                                    if (_favoritesToShow.SingleOrDefault(x => x.Id == item.Guid) != null)
                                        logoSource = _favoritesToShow.SingleOrDefault(x => x.Id == item.Guid)
                                            .LogoSource;
                                    _favoritesPicked.Add(new Favorite() { Id = item.Guid, HasEyeSelected = true, IsSelected = true, Type = Core.Model.Enum.FavType.Club, Name = item.Name, LogoSource = logoSource ?? string.Empty });
                                    break;
                                case 102:
                                    ObservableCollection<Game> teamGames = (ObservableCollection<Game>)await APIService.Execute(item.Guid, APIMethods.GetTeamGames);
                                    if (teamGames != null) foreach (var game in teamGames) gamesToPass.Add(game);
                                    // Team favorites get no LogoSource, because the catalogue
                                    // holds only clubs and pools.
                                    _favoritesPicked.Add(new Favorite() { Id = item.Guid, HasEyeSelected = true, IsSelected = true, Type = Core.Model.Enum.FavType.Team, Name = item.Name });
                                    break;
                                case 103:
                                    ObservableCollection<Game> compGames = (ObservableCollection<Game>)await APIService.Execute(item.Guid, APIMethods.GetCompetitionGames);
                                    if (compGames != null) foreach(var game in compGames)gamesToPass.Add(game);
                                    var poolLogoSource = string.Empty;
                                    if (_favoritesToShow.SingleOrDefault(x => x.Id == item.Guid) != null)
                                        poolLogoSource = _favoritesToShow.SingleOrDefault(x => x.Id == item.Guid)
                                            .LogoSource;
                                    _favoritesPicked.Add(new Favorite() { Id = item.Guid, HasEyeSelected = true, IsSelected = true, Type = Core.Model.Enum.FavType.Reeks, Name = item.Name, LogoSource = poolLogoSource ?? string.Empty });
                                    break;
                            }
                        }
                    }
                }

                // The same game can arrive through both a club and a team favorite, so DistinctBy
                // keeps the first entry per Id. Example: ids 7 (no result), 7 (no result) and 8
                // (result "3-1") give _gamesSource [7] and _resultsSource [8]. With no games at
                // all, the earlier collections stay as they were.
                if (gamesToPass.Count > 0)
                {
                    _gamesSource = new ObservableCollection<Game>(
                        gamesToPass.Where(x => string.IsNullOrEmpty(x.Result))
                            .DistinctBy(x => x.Id)
                            .ToList());
                }

                if (gamesToPass.Count > 0)
                {
                    _resultsSource = new ObservableCollection<Game>(
                        gamesToPass.Where(x => !string.IsNullOrEmpty(x.Result))
                            .DistinctBy(x => x.Id)
                            .ToList());
                }

                // Reset to empty on every fetch; these dictionaries are filled later, not here.
                _fetchedClubs = new Dictionary<string, Club>();
                _fetchedClubFavorites = new Dictionary<string, ObservableCollection<Favorite>>();

                // For these two methods Execute yields a List, unlike the ObservableCollection
                // used for games, so each result is cast to List and copied into a new collection.
                _blogList = new ObservableCollection<BlogItem>((List<BlogItem>)await APIService.Execute(string.Empty, APIMethods.GetBlogItems));
                _eventList = new ObservableCollection<EventItem>((List<EventItem>)await APIService.Execute(string.Empty, APIMethods.GetEventItems));
            }
            else
            {
#pragma warning disable 4014
                // This can run off the UI thread (OnStartUp calls it from Task.Run), so the
                // dialogs are marshalled to the main thread.
                Device.BeginInvokeOnMainThread(() =>
#pragma warning restore 4014
                {
                    Dialog.DisplayLoader("Inloggen...", false);
                    Dialog.DisplayAlert("Fout!", "Je wachtwoord/e-mailadres klopt niet. Gelieve opnieuw te proberen.");
                });
            }
        }

        /// <summary>
        /// Requires internet and a non-empty password. The credentials are saved before GetUser is
        /// called. On success the logged-on flag is set, the user is cached, and Login(user, false,
        /// false) leads to the calendar; on failure the flag is set to false and the credential
        /// alert is shown.
        /// </summary>
        public ICommand LoginCommand => new CustomCommand(async () =>
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                if (Validate())
                {
                    Dialog.DisplayLoader("Inloggen...", true);
                    // The email goes to Preferences and the password to SecureStorage; a failed
                    // attempt leaves both stored, with the flag set to false.
                    Preferences.Set("EMAIL_KEY", EmailText);
                    await SecureStorage.SetAsync("PASSWORD_KEY", PasswordText);
                    var user = await APIService.GetUser();
                    if (user != null)
                    {
                        Preferences.Set("HAS_LOGGED_ON_KEY", true);
                        _user = user;
                        await Login(user, false, false);
                        Dialog.DisplayLoader("Inloggen...", false);
                    }
                    else
                    {
                        Preferences.Set("HAS_LOGGED_ON_KEY", false);
                        Dialog.DisplayAlert("Fout!", "Je wachtwoord/e-mailadres klopt niet. Gelieve opnieuw te proberen.");
                        Dialog.DisplayLoader("Inloggen...", false);
                    }
                }
                else
                {
                    Dialog.DisplayAlert("Fout bij het inloggen!", "Niet alle velden zijn (juist) ingevuld!");
                }
            }
            else
            {
                Dialog.DisplayAlert("Fout bij het verbinden!", "Je bent niet verbonden. Verbind je met een netwerk om door te gaan");
            }
        });

       public ICommand RegisterCommand => new CustomCommand(async () =>
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                // Opened after a skip, the registration logs the guest in ("Register after skip").
                await Navigation.NavigateModalTo("RegisterViewModel", _fromSkip);
            }
            else
            {
                Dialog.DisplayAlert("Fout bij het verbinden!", "Je bent niet verbonden. Verbind je met een netwerk om door te gaan");
            }
        });

       /// <summary>
       /// From the normal login page it signs in a guest: the logged-on flag is set to false, so
       /// the next start shows the form again, and Login is called with fromRegister true, which
       /// leads to the favorites page. From the page opened after a skip it only navigates back.
       /// </summary>
       public ICommand SkipCommand => new CustomCommand(async () =>
        {
            if (!_fromSkip)
            {
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    Dialog.DisplayLoader("Data ophalen...", true);
                    Preferences.Set("HAS_LOGGED_ON_KEY", false);
                    // The guest user has only an empty Username and is passed straight to Login
                    // without calling the API.
                    var newUser = new UserInfo() { Username = string.Empty };
                    await Login(newUser, true, true);
                    Dialog.DisplayLoader("Data ophalen...", false);
                }
                else
                {
                    Dialog.DisplayAlert("Fout bij het verbinden!", "Je bent niet verbonden. Verbind je met een netwerk om door te gaan");
                }

            }
            else
            {
                await Navigation.GoBack();
            }
        });

        /// <summary>
        /// Asks for an email address and returns without any call when the dialog gives back null
        /// or an empty string. The API result is mapped to an alert, and any value other than OK or
        /// WRONGINPUT shows the same failure text as ERROR.
        /// </summary>
        public ICommand ForgotPasswordCommand => new CustomCommand(async () =>
        {
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                var result = await Dialog.DisplayEmailAlert("Wachtwoord vergeten", "Vul je e-mailadres in om een nieuw wachtwoord te verkrijgen.");

                if (!string.IsNullOrEmpty(result))
                {
                    switch (await APIService.ForgotPassword(result))
                    {
                        case ApiErrorMessageType.ERROR:
                            Dialog.DisplayAlert("Mislukt!", "Er liep iets mis bij het verzenden van de e-mail!");
                            break;
                        case ApiErrorMessageType.OK:
                            Dialog.DisplayAlert("Succes!", "Er is een mail verstuurd naar " + result);
                            break;
                        case ApiErrorMessageType.WRONGINPUT:
                            Dialog.DisplayAlert("Mislukt!", "Username niet ingevuld!");
                            break;
                        default:
                            Dialog.DisplayAlert("Mislukt!", "Er liep iets mis bij het verzenden van de e-mail!");
                            break;
                    }
                }
            }
            else
            {
                Dialog.DisplayAlert("Fout bij het verbinden!", "Je bent niet verbonden. Verbind je met een netwerk om door te gaan");
            }
        });

        /// <summary>
        /// Checks the stored credentials again before the returning-user path. A null user with
        /// internet is taken as rejected credentials: the user confirms the dialog and is then
        /// logged out. Otherwise the fetched user is cached and OnStartUp continues, which then
        /// skips a second GetUser call.
        /// </summary>
        public ICommand LoginAlreadyLoggedInCommand => new CustomCommand(async () =>
        {
            Dialog.DisplayLoader("Inloggen...", true);

            _user = await APIService.GetUser();

            // Without network no user comes back either; OnStartUp then says so and keeps the login.
            if (_user == null && Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                await Dialog.DisplayAlertWithResult("Fout!",
                    "Je wachtwoord/gebruikersnaam klopt niet. Kan het zijn dat je je wachtwoord hebt gewijzigd? Je wordt nu teruggestuurd naar de login pagina. Gelieve met een ander wachtwoord/gebruikersnaam aan te melden.");

                // Wipes the stored credentials and the flag, so the constructor of a later
                // instance shows the empty form.
                LogOut();

                Dialog.DisplayLoader("Inloggen...", false);
                return;
            }

            await OnStartUp();
        });

        public ICommand LogoutCommand => new CustomCommand(() =>
        {
            LogOut();
        });

        /// <summary>
        /// Only switches the view to the credential form; the stored flag, email and password stay
        /// until a new login overwrites them or LogOut clears them.
        /// </summary>
        public ICommand OtherAccountCommand => new CustomCommand(() =>
        {
            IsAlreadyLoggedIn = false;
        });

        /// <summary>
        /// Preferences.Clear removes every key this app stored in Preferences, not only the login
        /// keys. The password is removed separately because it lives in SecureStorage, which
        /// Preferences.Clear does not affect.
        /// </summary>
        private void LogOut()
        {
            IsAlreadyLoggedIn = false;
            Preferences.Clear();
            SecureStorage.Remove("PASSWORD_KEY");
        }

        /// <summary>
        /// Handles a registration message: it stores the new profile's email and password, verifies
        /// them with GetUser, and on success logs in with fromRegister true so the new user first
        /// picks favorites. On failure the flag is set to false and the error alert is shown.
        /// </summary>
        private async Task OnRegistered(RegisterMessage obj)
        {
            Dialog.DisplayLoader("Inloggen...", true);

            Preferences.Set("EMAIL_KEY", obj.Profile.Email);
            await SecureStorage.SetAsync("PASSWORD_KEY", obj.Profile.Password);
            var user = await APIService.GetUser();
            if (user != null)
            {
                Preferences.Set("EMAIL_KEY", obj.Profile.Email);
                await SecureStorage.SetAsync("PASSWORD_KEY", obj.Profile.Password);
                Preferences.Set("HAS_LOGGED_ON_KEY", true);
                await Login(user, true, false);
            }
            else
            {
                Preferences.Set("HAS_LOGGED_ON_KEY", false);
                Dialog.DisplayAlert("Fout bij het inloggen!", "Er liep iets mis bij het inloggen!");
                Dialog.DisplayLoader("Inloggen...", false);
            }
        }

        /// <summary>
        /// Always loads the catalogue first. After a registration or skip it opens the favorites
        /// page with the catalogue and empty containers; otherwise it registers OneSignal, loads
        /// the user's data, sends the favorites as tags and opens the calendar. In both branches
        /// the back stack is cleared so the back button cannot return to this page.
        /// </summary>
        private async Task Login(UserInfo user, bool fromRegister, bool fromSkip)
        {
            await GetFavorites();
            if (fromRegister)
            {
                await Navigation.NavigateTo("FavoritesViewModel", _favoritesToShow, _clubs, _pools,
                    new Dictionary<string,Club>(), new Dictionary<string, ObservableCollection<Favorite>>(), new ObservableCollection<Favorite>(),
                    MenuItemsEnum.Nieuws, user);
                // Cleared after navigation, so the new page stays and the login page leaves the
                // stack.
                Navigation.ClearBackStack();
                Dialog.DisplayLoader("Inloggen...", false);
            }
            else
            {
                OneSignalService.Register();
                await FetchDataFromBackend();
                // Sends a List copy of the favorites that FetchDataFromBackend just built; the
                // fetch must finish first so _favoritesPicked is set.
                await OneSignalService.SendTags(new List<Favorite>(_favoritesPicked));
                await Navigation.NavigateTo("GameCalendarViewModel", _favoritesPicked, _clubs, _pools,
                    _gamesSource, _resultsSource, _favoritesToShow, _fetchedClubs, _fetchedClubFavorites, _blogList, _eventList, MenuItemsEnum.Nieuws, user);
                Navigation.ClearBackStack();
                Dialog.DisplayLoader("Inloggen...", false);
            }
            Dialog.DisplayLoader("Inloggen...", false);
        }

        /// <summary>
        /// Fetches all clubs and pools off the UI thread, then the continuation builds
        /// _favoritesToShow from them. Null clubs and pools are skipped, and _clubs is rebuilt
        /// without nulls. Each pool name is mapped to a TopFavorite value, and unnamed pools get no
        /// entry.
        /// </summary>
        private async Task GetFavorites()
        {
            // Reset first; the fetch below may replace these with null casts, which the null
            // checks in the continuation handle.
            _clubs = new ObservableCollection<Club>();
            _pools = new ObservableCollection<Pool>();

            await Task.Run(async () =>
            {
                _clubs = (ObservableCollection<Club>)await APIService.Execute(string.Empty, APIMethods.GetAllClubs);
                _pools = (ObservableCollection<Pool>)await APIService.Execute(string.Empty, APIMethods.GetAllPools);
            })
            .ContinueWith(delegate
            {
                _favoritesToShow = new ObservableCollection<Favorite>();

                var clubs = new ObservableCollection<Club>();
                if (_clubs != null)
                {
                    foreach (var club in _clubs)
                    {
                        if (club == null) continue;

                        // Club favorites start unselected, always get TopFavorite Other, and get a
                        // logo URL built from the club Id with a "_Small.jpg" suffix.
                        var favorite = new Favorite
                        {
                            IsSelected = false,
                            Id = club.Id,
                            Name = club.Name,
                            Type = Core.Model.Enum.FavType.Club,
                            TopFavorite = TopFavoritesEnum.Other,
                            HasEyeSelected = true,
                            LogoSource = "http://logos.example/data/organisatie/" + club.Id + "_Small.jpg"
                        };

                        _favoritesToShow.Add(favorite);
                        clubs.Add(club);
                    }

                    _clubs = new ObservableCollection<Club>(clubs);
                }

                if (_pools != null)
                {
                    foreach (var pool in _pools)
                    {
                        if (pool == null) continue;

                        var favorite = new Favorite
                        {
                            IsSelected = false,
                            Id = pool.Id,
                            Name = pool.Name,
                            Type = Core.Model.Enum.FavType.Reeks,
                            HasEyeSelected = true
                        };

                        // A pool without a name gets no catalogue entry, even though a Favorite
                        // was built for it above.
                        if (pool.Name == null) continue;
                        // Upper-casing makes the match case-insensitive: "Top Division Men 2a"
                        // becomes "TOP DIVISION MEN 2A" and maps to TopDivisionMen2A. Any unlisted
                        // name maps to Other.
                        switch (pool.Name.ToUpper())
                        {
                            case "TOP DIVISION MEN 1":
                                favorite.TopFavorite = TopFavoritesEnum.TopDivisionMen1;
                                break;
                            case "TOP DIVISION MEN 2A":
                                favorite.TopFavorite = TopFavoritesEnum.TopDivisionMen2A;
                                break;
                            case "TOP DIVISION MEN 2B":
                                favorite.TopFavorite = TopFavoritesEnum.TopDivisionMen2B;
                                break;
                            case "TOP DIVISION WOMEN 1" :
                                favorite.TopFavorite = TopFavoritesEnum.TopDivisionWomen1;
                                break;
                            case "1E LANDELIJKE DAMES" :
                                favorite.TopFavorite = TopFavoritesEnum.LandelijkeDames1;
                                break;
                            case "2E LANDELIJKE DAMES A" :
                                favorite.TopFavorite = TopFavoritesEnum.LandelijkeDames2A;
                                break;
                            default:
                                favorite.TopFavorite = TopFavoritesEnum.Other;
                                break;
                        }
                        
                        _favoritesToShow.Add(favorite);
                    }
                }
            });
        }
        /// <summary>
        /// Checks only the password; the email text is not validated here. The result is stored in
        /// PasswordValid before it is returned, so the view is updated on each attempt.
        /// </summary>
        private bool Validate()
        {
            PasswordValid = IsValid(PasswordText);

            return PasswordValid;
        }

        /// <summary>
        /// True for any non-null, non-empty string; a password made of a single space passes.
        /// </summary>
        private static bool IsValid(string input)
        {
            return !string.IsNullOrEmpty(input);
        }

    }
}
