/*
 * Runs a favourites picker: the user searches a supplied list of clubs, teams and pools, toggles
 * items into a running list of picks, and on finishing the picks are saved, games are loaded for
 * the eye-marked ones and the app moves on. _favoritesToPass holds all picks, and every command
 * that changes it republishes PickedFavoritesSource and the visibility flags, mostly through
 * RefreshList. Tapping a club row fetches its teams once per club Id, caches club and team
 * favourites in the dictionaries passed in, and opens a teams screen whose picks come back as a
 * FavoritesMessage on the "Favorites" channel. The startup tab decides whether top favourites
 * appear and where DoneCommand navigates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VelriBex.Core.API;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using VelriBex.Core.Model.API;
using VelriBex.Core.Model.API.Aldatec;
using VelriBex.Core.Model.Enum;
using VelriBex.Model;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Bound collections are replaced with new instances instead of edited, so that each setter
    /// raises OnPropertyChanged and the view rebinds, which is how changed IsSelected or
    /// HasEyeSelected flags on existing items get shown.
    /// </summary>
    public class FavoritesViewModel : BaseViewModel
    {
        #region PrivateVariables
        /// <summary>
        /// Running list of picks; it is the caller's alreadyPickedFavorites instance itself, so
        /// adds and removes here change the caller's collection too. It can hold the same Id more
        /// than once, which is why every view of it is deduplicated by Id.
        /// </summary>
        private ObservableCollection<Favorite> _favoritesToPass;
        /// <summary>
        /// Full searchable list; the top favourites are taken from it and it is passed on unchanged
        /// to the game calendar.
        /// </summary>
        private ObservableCollection<Favorite> _favoritesToShow;
        /// <summary>
        /// Created lazily by AddFavoriteToShowCommand and replaced by a copy of the picks in
        /// DoneCommand.
        /// </summary>
        private ObservableCollection<Favorite> _favoritesWithEyeSelected;
        private ObservableCollection<Club> _clubs;
        private ObservableCollection<Pool> _pools;
        /// <summary>
        /// Cache of fetched clubs keyed by the club favourite's Id, filled by ItemSelected and
        /// shared with the caller and the next screen.
        /// </summary>
        private Dictionary<string, Club> _fetchedClubs;
        /// <summary>
        /// Team favourites per club Id, kept in step with _fetchedClubs so a club's teams keep
        /// their selection state when reopened.
        /// </summary>
        private Dictionary<string, ObservableCollection<Favorite>> _fetchedClubFavorites;
        /// <summary>
        /// Nieuws enables the top favourites block; Profiel makes DoneCommand go back instead of
        /// opening the game calendar.
        /// </summary>
        private MenuItemsEnum _startUpTab;
        /// <summary>
        /// Same Favorite instances as in _favoritesToShow, so an IsSelected change through either
        /// list shows in both.
        /// </summary>
        private ObservableCollection<Favorite> _topFavorites;
        private UserInfo _user;
        #endregion

        #region PublicVariables
        /// <summary>
        /// Placeholder image flag; the search command shows it only when neither search results nor
        /// top favourites are visible.
        /// </summary>
        private bool _imageVisible;
        public bool ImageVisible
        {
            get { return _imageVisible; }
            set {
                _imageVisible = value;
                OnPropertyChanged("ImageVisible");
            }
        }

        private bool _topFavoritesVisible;
        public bool TopFavoritesVisible
        {
            get { return _topFavoritesVisible; }
            set {
                _topFavoritesVisible = value;
                OnPropertyChanged("TopFavoritesVisible");
            }
        }

        private bool _pickedFavoritesVisible;
        public bool PickedFavoritesVisible
        {
            get { return _pickedFavoritesVisible; }
            set {
                _pickedFavoritesVisible = value;
                OnPropertyChanged("PickedFavoritesVisible");
            }
        }

        private bool _favoritesVisible;
        public bool FavoritesVisible
        {
            get { return _favoritesVisible; }
            set
            {
                _favoritesVisible = value;
                OnPropertyChanged("FavoritesVisible");
            }
        }
        
        private ObservableCollection<Favorite> _topFavoritesSource;
        public ObservableCollection<Favorite> TopFavoritesSource
        {
            get { return _topFavoritesSource; }
            set 
            {
                _topFavoritesSource = value; 
                OnPropertyChanged("TopFavoritesSource");
            }
        }

        private ObservableCollection<Favorite> _favoritesSource;
        public ObservableCollection<Favorite> FavoritesSource
        {
            get { return _favoritesSource; }
            set 
            {
                _favoritesSource = value; 
                OnPropertyChanged("FavoritesSource");
            }
        }

        private ObservableCollection<Favorite> _pickedFavoritesSource;
        public ObservableCollection<Favorite> PickedFavoritesSource
        {
            get { return _pickedFavoritesSource; }
            set
            {
                _pickedFavoritesSource = value;
                OnPropertyChanged("PickedFavoritesSource");
            }
        }
        #endregion

        #region CTOR
        /// <summary>
        /// alreadyPickedFavorites must not be null, as its Count is read. TopFavoritesVisible stays
        /// at its default false unless the startup tab is Nieuws.
        /// </summary>
        public FavoritesViewModel(ObservableCollection<Favorite> favoritesToShow, ObservableCollection<Club> clubs, ObservableCollection<Pool> pools, Dictionary<string, Club> fetchedClubs, Dictionary<string, ObservableCollection<Favorite>> fetchedClubFavorites, ObservableCollection<Favorite> alreadyPickedFavorites, MenuItemsEnum startUpTab, UserInfo user)
        {
            _user = user;
            _startUpTab = startUpTab;
            _favoritesToShow = favoritesToShow;
            _clubs = clubs;
            _pools = pools;
            _fetchedClubs = fetchedClubs;
            _fetchedClubFavorites = fetchedClubFavorites;
            _favoritesToPass = alreadyPickedFavorites;

            FavoritesSource = new ObservableCollection<Favorite>();
            FavoritesVisible = false;
            ImageVisible = true;
			PickedFavoritesVisible = alreadyPickedFavorites.Count > 0;

            if(_startUpTab == MenuItemsEnum.Nieuws)
            {
                // Top favourites take the place of the picked list only while nothing is picked: 0
                // picks gives true, 2 picks gives false.
                TopFavoritesVisible = alreadyPickedFavorites.Count == 0;
            }
            
            // A copy, so PickedFavoritesSource is a separate collection from _favoritesToPass and
            // must be rebuilt after each change.
            PickedFavoritesSource = new ObservableCollection<Favorite>(alreadyPickedFavorites);

            // Keeps only pool (Reeks) rows with a top marker other than Other; DistinctBy keeps
            // the first row per Id, so three rows sharing one Id become one.
            _topFavorites = new ObservableCollection<Favorite>(favoritesToShow.Where(x => x.TopFavorite != TopFavoritesEnum.Other && x.Type == FavType.Reeks).ToList().DistinctBy(x => x.Id).ToList());

            // _topFavorites is already unique by Id, so this copy holds the same items in the same
            // order.
            TopFavoritesSource = new ObservableCollection<Favorite>(_topFavorites.DistinctBy(x => x.Id));

            // OnFavoritesChanged runs for each FavoritesMessage sent on the "Favorites" channel,
            // which is how picks made on the teams screen arrive here.
            MessagingCenter.Subscribe<FavoritesMessage>(this, "Favorites", this.OnFavoritesChanged);
        }

        /// <summary>
        /// When teams were picked, the club's row is flagged HasTeamsSelected in the full list and,
        /// if present, in the current search results. Then every favourite in the message is
        /// appended to the picks without a duplicate check; RefreshList dedupes for display.
        /// </summary>
        private void OnFavoritesChanged(FavoritesMessage obj)
        {
            if (obj.HasTeamSelected)
            {
                var shownFavorites = FavoritesSource;

                //opgehaalde teams zitten bij clubs !
                var itemToMakeVisible = _favoritesToShow.SingleOrDefault(x => x.Id == obj.SelectedClub.Id);
                itemToMakeVisible.HasTeamsSelected = true;
                
                if(shownFavorites.SingleOrDefault(x => x.Id == obj.SelectedClub.Id) != null)
                {
                    shownFavorites.SingleOrDefault(x => x.Id == obj.SelectedClub.Id).HasTeamsSelected = true;
                }

                // New instance so the FavoritesSource setter fires and the flagged club row
                // redraws.
                FavoritesSource = new ObservableCollection<Favorite>(shownFavorites);
            }

            foreach(var fave in obj.Favorites)
            {
                _favoritesToPass.Add(fave);
            }

            RefreshList();
        }
        #endregion
        #region Commands
        /// <summary>
        /// Toggles a search result in or out of the picks. Each read of the property builds a new
        /// command object.
        /// </summary>
        public ICommand FavoriteSelected
        {
            get
            {
                return new CustomCommand<Favorite>((favorite) =>
                {
                    favorite.IsSelected = !favorite.IsSelected;

					if (favorite.IsSelected)
					{
                        _favoritesToPass.Add(favorite);
					}
                    else
                    {
                        // ObservableCollection.Remove takes out only the first matching entry.
                        _favoritesToPass.Remove(favorite);
                    }

                    RefreshList();

                    // Rebuilt after RefreshList so the toggled IsSelected of the tapped search row
                    // is redrawn.
                    FavoritesSource = new ObservableCollection<Favorite>(FavoritesSource);
                });
            }
        }

        /// <summary>
        /// Same toggle as FavoriteSelected, used from the top favourites block.
        /// </summary>
        public ICommand TopFavoriteSelected
        {
            get
            {
                return new CustomCommand<Favorite>((favorite) =>
                {
                    favorite.IsSelected = !favorite.IsSelected;

                    if (favorite.IsSelected)
                    {
                        _favoritesToPass.Add(favorite);
                    }
                    else
                    {
                        _favoritesToPass.Remove(favorite);
                    }

                    // This path rebuilds the picked list directly instead of calling RefreshList,
                    // so top favourites stay visible after a pick; rebuilding them redraws IsSelected.
                    PickedFavoritesVisible = _favoritesToPass.Count > 0;
                    PickedFavoritesSource = new ObservableCollection<Favorite>(_favoritesToPass.DistinctBy(x => x.Id));
                    TopFavoritesSource = new ObservableCollection<Favorite>(TopFavoritesSource);
                    // Once a top favourite has been tapped the placeholder image stays hidden.
                    ImageVisible = false;
                });
            }
        }

        /// <summary>
        /// Async command for tapping a row: on a cache hit it reuses the stored club and team
        /// favourites; otherwise it loads the club detail and turns each team into a Favorite with
        /// Type Team, top marker Other and Entity "100". The cached team favourites are the same
        /// instances on later taps.
        /// </summary>
        public ICommand ItemSelected
        {
            get
            {
                return new CustomCommand<Favorite>(async (obj) =>
                {
                    // Only a club row (the one with the ">") opens its teams; a pool has none.
                    if (obj.Type != FavType.Club) return;

                    Dialog.DisplayLoader("Teams ophalen...", true);

                    Club club = null;

                    ObservableCollection<Favorite> fetchedFavorites = new ObservableCollection<Favorite>();

                    if (_fetchedClubs.ContainsKey(obj.Id))
                    {
                        club = _fetchedClubs[obj.Id];
                        fetchedFavorites = _fetchedClubFavorites[obj.Id];
                    }
                    else
                    {
                        // APIService.Execute returns an object that is cast to Club here; its
                        // Teams list is walked next.
                        club = (Club)await APIService.Execute(obj.Id, APIMethods.GetClubDetail);

                        foreach (var team in club.Teams)
                        {

                            // Each team takes its club's logo; a club with a null Id gets the
                            // bundled icon.png instead.
                            Favorite favorite = new Favorite()
                            {
                                IsSelected = false,
                                Id = team.Id,
                                Name = team.Name,
                                Type = FavType.Team,
                                TopFavorite = TopFavoritesEnum.Other,
                                LogoSource = club.Id == null ? "icon.png" : "http://media.example/clubdata/organisatie/" + club.Id + "_Small.jpg",
                                Entity = "100"
                            };

                            fetchedFavorites.Add(favorite);
                        }
                        club.LogoSource = club.Id == null ? "icon.png" : "http://media.example/clubdata/organisatie/" + club.Id + "_Small.jpg";
                        // Cached under the tapped row's Id, which ContainsKey found missing above,
                        // so a later tap on the same club makes no API call.
                        _fetchedClubs.Add(obj.Id, club);
                        _fetchedClubFavorites.Add(obj.Id, fetchedFavorites);
                    }

                    // Passes the team favourites and the club row; the loader is hidden only after
                    // NavigateTo has completed.
                    await Navigation.NavigateTo("FavoritesTeamsViewModel", new object[] { fetchedFavorites, obj });

                    Dialog.DisplayLoader("Teams ophalen...", false);
                });
            }
        }

        /// <summary>
        /// Finishing flow: optional push registration, logo setup, saving picks for a known user,
        /// then, if saving worked, fetching games, blog and event items, sending tags and
        /// navigating.
        /// </summary>
        public ICommand DoneCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    Dialog.DisplayLoader("Wedstrijden ophalen...", true);

                    Logger.Log("FAVORITE DONE COMMAND: BEFORE ONE SIGNAL REGISTER");

                    // Push registration happens only when the user has logged on and the picker
                    // was opened from the Nieuws tab.
                    if (Preferences.Get("HAS_LOGGED_ON_KEY", false) && _startUpTab == MenuItemsEnum.Nieuws)
                    {
                        Logger.Log("FAVORITE DONE COMMAND: IN ONE SIGNAL REGISTER");
                        OneSignalService.Register();
                        Logger.Log("FAVORITE DONE COMMAND: AFTER ONE SIGNAL REGISTER");
                    }

                    Logger.Log("FAVORITE DONE COMMAND: BEFORE ADDING LOGO TO CLUBS");
                    //attach logo to clubs that we navigate to gamecalendar with ...
                    ObservableCollection<Club> clubsWithLogo = new ObservableCollection<Club>();

                    // Sets the logo on the shared Club objects themselves, without the null Id
                    // check used in ItemSelected.
                    foreach (var club in _clubs)
                    {
                        club.LogoSource = "http://media.example/clubdata/organisatie/" + club.Id + "_Small.jpg";
                        clubsWithLogo.Add(club);
                    }

                    Logger.Log("FAVORITE DONE COMMAND: AFTER ADDING LOGO TO CLUBS");

                    ObservableCollection<Game> gamesToPass = new ObservableCollection<Game>();

					// Every favorite picked now is a candidate, whether or not the eye toggle was
					// used. Games are still fetched only for items whose HasEyeSelected is true.
                    _favoritesWithEyeSelected = new ObservableCollection<Favorite>(_favoritesToPass);

                    bool favoritesSaved = true;

                    // With no user Id the save is skipped and favoritesSaved stays true, so the
                    // flow continues with the local picks only.
                    if(_user.Id != null)
                    {
                        Logger.Log("FAVORITE DONE COMMAND: BEFORE CALLING UPDATE USER FAVORITES CALL");
                        // The picks are deduplicated by Id before they are sent.
                        favoritesSaved = await APIService.UpdateUserFavorites(new ObservableCollection<Favorite>(_favoritesToPass.DistinctBy(x => x.Id).ToList()));
                        Logger.Log("FAVORITE DONE COMMAND: AFTER CALLING UPDATE USER FAVORITES CALL");
                    }

                    if (favoritesSaved)
                    {
                        Logger.Log("FAVORITE DONE COMMAND: BEFORE FETCHING GAMES");

                        // Deduplication keeps the first entry per Id, and its HasEyeSelected
                        // decides whether games are fetched. A type other than Club, Team or Reeks
                        // adds no games.
                        foreach (Favorite fave in _favoritesWithEyeSelected.DistinctBy(x => x.Id).Where(x => x.HasEyeSelected).ToList())
                        {
                            switch (fave.Type)
                            {
                                case FavType.Club:
                                    ObservableCollection<Game> clubGames = (ObservableCollection<Game>)await APIService.Execute(fave.Id, APIMethods.GetClubGames);

                                    Logger.Log("FAVORITE DONE COMMAND: FETCHED CLUB GAME");
                                    foreach (var item in clubGames)
                                    {
                                        gamesToPass.Add(item);
                                    }
                                    break;
                                case FavType.Team:
                                    ObservableCollection<Game> teamGames = (ObservableCollection<Game>)await APIService.Execute(fave.Id, APIMethods.GetTeamGames);

                                    Logger.Log("FAVORITE DONE COMMAND: FETCHED TEAM GAME");
                                    foreach (var item in teamGames)
                                    {
                                        gamesToPass.Add(item);
                                    }
                                    break;
                                case FavType.Reeks:
                                    ObservableCollection<Game> poolGames = (ObservableCollection<Game>)await APIService.Execute(fave.Id, APIMethods.GetCompetitionGames);

                                    Logger.Log("FAVORITE DONE COMMAND: FETCHED POOL GAME");
                                    foreach (var item in poolGames)
                                    {
                                        gamesToPass.Add(item);
                                    }
                                    break;
                            }
                        }

                        // Games with an empty or null Result go to the calendar list, the rest to
                        // the results list; each is deduplicated by Id, as a club and one of its
                        // teams can return the same game, which is then kept once.
                        var gamesSource = new ObservableCollection<Game>(gamesToPass.Where(x => string.IsNullOrEmpty(x.Result)).DistinctBy(x => x.Id).ToList());
                        var resultsSource = new ObservableCollection<Game>(gamesToPass.Where(x => !string.IsNullOrEmpty(x.Result)).DistinctBy(x => x.Id).ToList());

                        // Blog and event items are fetched with an empty key, whatever the picks
                        // are.
                        List<BlogItem> blogItems = (List<BlogItem>)await APIService.Execute(string.Empty, APIMethods.GetBlogItems);
                        var blogList = new ObservableCollection<BlogItem>(blogItems);
                        List<EventItem> eventItems = (List<EventItem>)await APIService.Execute(string.Empty, APIMethods.GetEventItems);
                        var agendaList = new ObservableCollection<EventItem>(eventItems);

                        //needed for start of app and navigation logic ...
                        Preferences.Set("HAS_PICKED_FAVORITES_KEY", true);

                        // Tags are sent whenever the user has logged on, whatever the startup tab.
                        if (Preferences.Get("HAS_LOGGED_ON_KEY", false))
                        {
                            Logger.Log("FAVORITE DONE COMMAND: ONE SIGNAL BEFORE SENDING TAGS");
                            await OneSignalService.SendTags(_favoritesToPass.DistinctBy(x => x.Id).ToList());
                            Logger.Log("FAVORITE DONE COMMAND: ONE SIGNAL AFTER SENDING TAGS");
                        }

                        if (_startUpTab == MenuItemsEnum.Profiel)
                        {
                            await Navigation.GoBack();
                        }
                        else
                        {
                            Logger.Log("FAVORITE DONE COMMAND: BEFORE NAVIGATING TO GAME CALENDAR VIEWMODEL");
                            // Hands the picks, caches, split game lists, blog and event lists,
                            // startup tab and user on in one object array.
                            await Navigation.NavigateTo("GameCalendarViewModel", new object[] { _favoritesToPass, clubsWithLogo, _pools, gamesSource, resultsSource, _favoritesToShow, _fetchedClubs, _fetchedClubFavorites, blogList, agendaList, _startUpTab, _user });
                            Logger.Log("FAVORITE DONE COMMAND: AFTER NAVIGATING TO GAME CALENDAR VIEWMODEL");
                        }

                        Dialog.DisplayLoader("Wedstrijden ophalen...", false);
                    }
                    else
                    {
                        // On a failed save the loader is hidden before the alert, nothing
                        // navigates, and the picks remain in _favoritesToPass so Done can be
                        // pressed again.
                        Dialog.DisplayLoader("Wedstrijden ophalen...", false);
                        Dialog.DisplayAlert("Fout!", "Er liep iets mis met het opslagen van de favorieten!");

                        Logger.Log("FAVORITE DONE COMMAND: SOMETHING WENT WRONG FETCHING GAMES");
                    }
                });
            }
        }

        /// <summary>
        /// Search needs at least 3 characters and matches case-insensitively by comparing
        /// upper-cased name and text as a substring.
        /// </summary>
        public ICommand EntryTextChangedCommand
        {
            get
            {
                return new CustomCommand<string>((newText) =>
                {
                    var favoritesSource = new ObservableCollection<Favorite>();

                    if (newText.Length >= 3)
                    {
                        foreach (Favorite item in _favoritesToShow)
                        {
                            // The count is checked before a match is added, so up to 11 results
                            // appear: at 10 results the check still passes and an eleventh is
                            // added.
                            if (favoritesSource.Count <= 10)
                            {
                                if (item.Name.ToUpper().Contains(newText.ToUpper()))
                                {
                                    favoritesSource.Add(item);
                                }
                            }
                        }

                        // Showing results hides the image and the top favourites.
                        if (favoritesSource.Count > 0)
                        {
                            FavoritesVisible = true;
                            ImageVisible = false;
                            FavoritesSource = favoritesSource;
                            TopFavoritesVisible = false;
                        }
                        else
                        {
                            FavoritesVisible = false;
                            // With no match the image appears only when the top favourites are not
                            // showing.
                            ImageVisible = !TopFavoritesVisible;
                        }
                    }
                    else
                    {
                        // FavoritesSource keeps its last results; only its visibility is switched
                        // off.
                        FavoritesVisible = false;
                        // The top favourites come back as RefreshList shows them.
                        if (_startUpTab == MenuItemsEnum.Nieuws)
                            TopFavoritesVisible = _favoritesToPass.Count == 0;
                        ImageVisible = !TopFavoritesVisible;
                    }
                });
            }
        }

        /// <summary>
        /// Removes a picked favourite by Id and clears its selection.
        /// </summary>
        public ICommand PickedFavoriteDeleteCommand
        {
            get
            {
                return new CustomCommand<Favorite>((obj) =>
                {
                    // Every entry with this Id goes, as the same item can have been added more than
                    // once (search, top favourites, teams screen).
                    foreach (var fave in _favoritesToPass.Where(x => x.Id == obj.Id).ToList())
                    {
                        _favoritesToPass.Remove(fave);
                    }

                    // Clears the flag on the tapped instance; other instances with the same Id
                    // keep their IsSelected.
                    obj.IsSelected = false;

                    if (_startUpTab == MenuItemsEnum.Nieuws)
                    {
                        // On Nieuws the matching top favourite is unselected too; it matches when
                        // the top favourite's upper-cased Id equals obj.Id as given.
                        if (_topFavorites.SingleOrDefault(x => x.Id.ToUpper().Equals(obj.Id)) != null)
                        {
                            _topFavorites.SingleOrDefault(x => x.Id.ToUpper().Equals(obj.Id)).IsSelected = false;
                        }
                    }

                    RefreshList();
                });
            }
        }

        /// <summary>
        /// Toggles HasEyeSelected, which decides whether DoneCommand fetches games for a pick.
        /// </summary>
        public ICommand AddFavoriteToShowCommand
        {
            get
            {
                return new CustomCommand<Favorite>((favorite) => 
                {
                    Logger.Log("eye selected: " + favorite.Name);

                    // The eye list follows the toggles here; DoneCommand rebuilds it from the picks
                    // and reads each item's HasEyeSelected, so later picks and deletes count too.
                    if(_favoritesWithEyeSelected == null)
                    {
                        // Seeded from the current picks the first time an eye is toggled.
                        _favoritesWithEyeSelected = new ObservableCollection<Favorite>(_favoritesToPass);
                    }

                    favorite.HasEyeSelected = !favorite.HasEyeSelected;

                    if (favorite.HasEyeSelected)
                    {
                        _favoritesWithEyeSelected.Add(favorite);
                    }
                    else
                    {
                        _favoritesWithEyeSelected.Remove(favorite);
                    }

                    // Rebuilt so the changed eye state shows in the picked list.
                    PickedFavoritesSource = new ObservableCollection<Favorite>(PickedFavoritesSource);
                
                });
            }
        }
        #endregion
        #region HelperCode

        /// <summary>
        /// Republishes the picked list and the visibility flags from _favoritesToPass. On Nieuws
        /// the top favourites show only while nothing is picked and are rebuilt so their IsSelected
        /// flags redraw. The picked list keeps the first entry per Id.
        /// </summary>
        private void RefreshList()
        {
            PickedFavoritesVisible = _favoritesToPass.Count > 0;

            if (_startUpTab == MenuItemsEnum.Nieuws)
            {
                TopFavoritesVisible = _favoritesToPass.Count == 0;
                TopFavoritesSource = new ObservableCollection<Favorite>(_topFavorites.DistinctBy(x => x.Id));
            }

			PickedFavoritesSource = new ObservableCollection<Favorite>(_favoritesToPass.DistinctBy(x => x.Id));
        }
        #endregion
    }
}
