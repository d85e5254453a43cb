using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.API;
using VelriBex.Model;
using VelriBex.Core.Model;
using VelriBex.Core.Extensions;
using VelriBex.Core.Model.Enum;

namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Club detail view model.
    /// </summary>
    public class ClubDetailViewModel : BaseViewModel
    {
        #region Fields

        private string _tabTitle;

        private ObservableCollection<string> _menuItems;
        private ObservableCollection<Accommodation> _addressLocations;
        private string _email;
        private string _phoneNr;
        private string _titleText;
        private string _logoDefaultSource;
        private string _logoSource;
        private string _siteText;
        private string _stamNrText;
        private string _contactText;

        private ObservableCollection<GenericListClass> _teamsSource;
        private ObservableCollection<GenericListClass> _competitionsSource;

        private readonly Club _club;
        private ObservableCollection<Pool> _clubPools;
        private string _imgSource;

        private readonly string fbUrl = "fb://facebook.com/inbox";
        private readonly string fbHttpUrl = "http://www.facebook.com/";
        #endregion

        #region Properties

        /// <summary>
        /// The tab title of DetailView.
        /// </summary>
        /// <value>The tab title of DetailView.</value>
        public string TabTitle {
            get { return _tabTitle; }
            set {
                _tabTitle = value;
                OnPropertyChanged("TabTitle");
            }
        }

        /// <summary>
        /// The menu items.
        /// </summary>
        /// <value>The menu items tabs.</value>
        public ObservableCollection<string> MenuItems {
            get {
                return _menuItems;
            }
            set {
                _menuItems = value;
                OnPropertyChanged("MenuItems");
            }
        }

        /// <summary>
        /// The L ocation source.
        /// </summary>
        /// <value>The location source.</value>
        #region Accommodations Source

        public ObservableCollection<Accommodation> AddressLocations {
            get {
                return _addressLocations;
            }
            set {
                _addressLocations = value;
                OnPropertyChanged("AddressLocations");
            }
        }

        #endregion

        /// <summary>
        /// The email.
        /// </summary>
        /// <value>The email.</value>
        public string Email {
            get { return _email; }
            set {
                _email = value;
                OnPropertyChanged("Email");
            }
        }

        /// <summary>
        /// The number of the phone.
        /// </summary>
        /// <value>The number of the phone.</value>
        public string PhoneNr {
            get { return _phoneNr; }
            set {
                _phoneNr = value;
                OnPropertyChanged("PhoneNr");
            }
        }

        #region Text labels

        /// <summary>
        /// The title text.
        /// </summary>
        /// <value>The title text.</value>
        public string TitleText {
            get { return _titleText; }
            set {
                _titleText = value;
                OnPropertyChanged("TitleText");
            }
        }

        /// <summary>
        /// Gets the default logo source.
        /// </summary>
        /// <value>The default logo source.</value>
        public string LogoDefaultSource {
            get { return _logoDefaultSource; }
            set {
                _logoDefaultSource = value;
                OnPropertyChanged("LogoDefaultSource");
            }
        }

        /// <summary>
        /// Gets the logo source.
        /// </summary>
        /// <value>The logo source.</value>
        public string LogoSource {
            get { return _logoSource; }
            set {
                _logoSource = value;
                OnPropertyChanged("LogoSource");
            }
        }

        /// <summary>
        /// The site text.
        /// </summary>
        /// <value>The site text.</value>
        public string SiteText {
            get { return _siteText; }
            set {
                _siteText = value;
                OnPropertyChanged("SiteText");
            }
        }

        /// <summary>
        /// The stam nr text.
        /// </summary>
        /// <value>The stam nr text.</value>
        public string StamNrText {
            get { return _stamNrText; }
            set {
                _stamNrText = value;
                OnPropertyChanged("StamNrText");
            }
        }

        /// <summary>
        /// The contact text.
        /// </summary>
        /// <value>The contact text.</value>
        public string ContactText {
            get { return _contactText; }
            set {
                _contactText = value;
                OnPropertyChanged("ContactText");
            }
        }

        /// <summary>
        /// Gets the teams source.
        /// </summary>
        /// <value>The teams source.</value>
        public ObservableCollection<GenericListClass> TeamsSource {
            get { return _teamsSource; }
            set {
                _teamsSource = value;
                OnPropertyChanged("TeamsSource");
            }
        }

        /// <summary>
        /// Gets the competitions source.
        /// </summary>
        /// <value>The competitions source.</value>
        public ObservableCollection<GenericListClass> CompetitionsSource {
            get { return _competitionsSource; }
            set {
                _competitionsSource = value;
                OnPropertyChanged("CompetitionsSource");
            }
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Fills every bound property up front from the club passed in; the club must be non-null,
        /// as must its Address, BoardMembers, Accommodations and Teams, or construction throws.
        /// </summary>
        public ClubDetailViewModel(Club club, string imgSource)
        {
            TabTitle = club.Name;
            _imgSource = imgSource;
            _club = club;

            TitleText = club.Name;
            SiteText = club.WebSite;

            // StamNr is formatted with ToString, so a club with StamNr 123 shows "Stamnummer 123".
            StamNrText = "Stamnummer " + club.StamNr.ToString();

            var address = club.Address;
            ContactText = address.ToString();


            // SingleOrDefault throws when two board members both have the SECRETARIS function, and
            // the ToUpper call throws on a member whose BoardFunction is null.
            var secretary = club.BoardMembers.SingleOrDefault(x => x.BoardFunction.ToUpper().Equals("SECRETARIS"));

            if (secretary != null)
            {
                // The secretary's mobile number is the club's only phone shown here; CheckIfNull
                // is passed "telefoonnummer" as the label used when the number is missing.
                PhoneNr = secretary.MobileNr.CheckIfNull("telefoonnummer");
            }
            else
            {
                // With no secretary on the board, the phone field shows this Dutch placeholder
                // text in place of a number.
                PhoneNr = "Geen informatie gevonden.";
            }
            Email = club.Email;

            //Set the AddressLocations in the ViewModel
            AddressLocations = new ObservableCollection<Accommodation>(club.Accommodations.ToList());

            //Set MenuItems
            MenuItems = new ObservableCollection<string>() { "Info", "Teams" };

            // A club with no Id has no server logo to point at, so the bundled icon is used.
            if (string.IsNullOrEmpty(club.Id))
            {
                //Set default logo
                LogoSource = "icon.png";
            }
            else
            {
                // The logo URL is built from the club Id, so Id "ABC" loads ".../ABC_Small.jpg".
                LogoSource = "http://logos.example/data/organisation/" + club.Id + "_Small.jpg";
            }

            // Runs last because it reads club.Teams and fills both lists bound to the Teams tab.
            InitLists(club);
        }

        #endregion

        #region InitializeLists

        /// <summary>
        /// Builds the Teams list sorted by name and the competitions list in team order, taking
        /// pools from each team.
        /// </summary>
        private void InitLists(Club club)
        {
            //Initialize team list
            var teamItems = new ObservableCollection<GenericListClass>();

            foreach (var t in club.Teams)
            {
                teamItems.Add(new GenericListClass
                {
                    Id = t.Id,
                    Name = t.Name,
                    Type = FavType.Team
                });
            }

            // Sorting happens on this copy, so teams appear alphabetically whatever order the API
            // returns them in.
            TeamsSource = new ObservableCollection<GenericListClass>(teamItems.OrderBy(x => x.Name));

            //Initialize competitions list
            _clubPools = new ObservableCollection<Pool>();

            //Get all pools from this club
            foreach (var t in club.Teams)
            {
                // A pool is added once, however many of the club's teams play in it.
                foreach (var p in t.Pools)
                {
                    if (_clubPools.All(x => x.Id != p.Id))
                        _clubPools.Add(p);
                }
            }

            var competitionItems = new ObservableCollection<GenericListClass>();

            foreach (var p in _clubPools)
            {
                competitionItems.Add(new GenericListClass
                {
                    Id = p.Id,
                    Name = p.Name,
                    Type = FavType.Reeks
                });
            }

            // Unlike the teams list, this one keeps insertion order with no sort.
            CompetitionsSource = competitionItems;
        }

        #endregion

        #region Commands

        /// <summary>
        /// Selecteds the team command.
        /// </summary>
        /// <value>The selected team command.</value>
        public ICommand SelectedTeamCommand {
            get {
                // Both API calls and navigation run between the loader show and hide; a team whose
                // detail is not fetched (no network) gives an alert instead of the detail page.
                return new CustomCommand<GenericListClass>(async obj => {
                    Logger.Log(obj.Name);
                    Dialog.DisplayLoader("Team ophalen...", true);

                    Team teamDetail = (Team)await APIService.Execute(obj.Id, APIMethods.GetTeamDetail);

                    ObservableCollection<Game> games = (ObservableCollection<Game>)await APIService.Execute(obj.Id, APIMethods.GetTeamGames);

                    // The local team is looked up by Id next to the fetched detail, because
                    // TeamDetailViewModel takes both; it is null when the Id is not among the
                    // club's teams.
                    var team = _club.Teams.SingleOrDefault(x => x.Id == obj.Id);

                    if (teamDetail != null)
                    {
                        await Navigation.NavigateTo(
                                "TeamDetailViewModel",
                                teamDetail,
                                _club,
                                team,
                                games,
                                _imgSource);
                    }
                    else
                    {
                        Dialog.DisplayAlert("Fout!", "Er liep iets mis bij het ophalen van het team!");
                    }

                    Dialog.DisplayLoader("Team ophalen...", false);
                });
            }
        }

        /// <summary>
        /// The selected address command.
        /// </summary>
        /// <value>The selected address command.</value>
        public ICommand SelectedAddressCommand {
            get {
                return new CustomCommand<string>(async obj => {
                    Dialog.DisplayLoader("Locatie ophalen...", true);
                    // The address string is geocoded first, and the maps app is then opened on the
                    // returned latitude and longitude pair (Item1, Item2).
                    var coordinates = await GeoCoderService.GetCoordinates(obj);
                    MapsService.OpenMaps(coordinates.Item1, coordinates.Item2);
                    Dialog.DisplayLoader("Locatie ophalen...", false);
                });
            }
        }

        /// <summary>
        /// The selected location command.
        /// </summary>
        /// <value>The selected location command.</value>
        public ICommand SelectedLocationCommand {
            get {
                return new CustomCommand<Accommodation>(async obj => {
                    Dialog.DisplayLoader("Locatie ophalen...", true);
                    // Same as SelectedAddressCommand, but the venue's Address object is turned
                    // into a string first.
                    var coordinates = await GeoCoderService.GetCoordinates(obj.Address.ToString());
                    MapsService.OpenMaps(coordinates.Item1, coordinates.Item2);
                    Dialog.DisplayLoader("Locatie ophalen...", false);
                });
            }
        }

        /// <summary>
        /// The open social media command.
        /// </summary>
        /// <value>The open social media command.</value>
        public ICommand OpenSocialMediaCommand {
            get {
                return new CustomCommand(() => {
                    //Try to open the Facebook app
                    try
                    {
                        // Opening the app scheme throws when no Facebook app is installed; the
                        // catch then falls back to the web URL.
                        DeviceService.OpenURI(fbUrl);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.ToString());
                        //If it fails, open via browser
                        DeviceService.OpenURI(fbHttpUrl);
                    }
                });
            }
        }

        /// <summary>
        /// The open site command.
        /// </summary>
        /// <value>The open site command.</value>
        public ICommand OpenSiteCommand {
            get {
                return new CustomCommand<string>(obj => {
                    try
                    {
                        DeviceService.OpenURI("http://" + obj);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// The open mail command.
        /// </summary>
        /// <value>The open mail command.</value>
        public ICommand OpenMailCommand {
            get {
                return new CustomCommand<string>(obj => {
                    try
                    {
                        DeviceService.OpenURI("mailto:" + obj);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// The open phone command.
        /// </summary>
        /// <value>The open phone command.</value>
        public ICommand OpenPhoneCommand {
            get {
                return new CustomCommand<string>(obj => {
                    try {
                        DeviceService.OpenURI("tel:" + obj);
                    } catch (Exception e) {
                        Logger.Log(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// The current page changed command.
        /// </summary>
        /// <value>The current page changed command.</value>
        public ICommand CurrentPageChangedCommand {
            get {
                // Only the Detail and Teams pages change the tab title; any other page value
                // leaves it unchanged.
                return new CustomCommand<MenuItemsEnum>((page) => {
                    switch (page) {
                        case MenuItemsEnum.Detail:
                            TabTitle = _club.Name;
                            break;
                        case MenuItemsEnum.Teams:
                            TabTitle = page.ToString();
                            break;
                    }
                });
            }
        }

        #endregion
    }
}
