using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using MoreLinq;
using VelriBex.Core.API;
using VelriBex.Core.Extensions;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using VelriBex.Core.Model.API;
using VelriBex.Core.Model.API.Aldatec;
using VelriBex.Core.Model.Enum;
using VelriBex.Core.Model.Messages;
using VelriBex.Core.Services;
using VelriBex.Model;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Plugin.Media.CrossMedia;

namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Class GameCalendarViewModel.
    /// </summary>
    /// <seealso cref="VelriBex.Core.ViewModels.BaseViewModel" />
    public class GameCalendarViewModel : BaseViewModel
    {
        /// <summary>
        /// The current page
        /// </summary>
        private int _currentPage = 1;

        /// <summary>
        /// The profile pic source
        /// </summary>
        private string _profilePicSource;

        /// <summary>
        /// The is refreshing calendar list
        /// </summary>
        private bool _isRefreshingCalendarList;

        /// <summary>
        /// The is refreshing blog list
        /// </summary>
        private bool _isRefreshingBlogList;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is refreshing agenda list.
        /// </summary>
        /// <value><c>true</c> if this instance is refreshing agenda list; otherwise, <c>false</c>.</value>
        private bool _isRefreshingAgendaList;

        /// <summary>
        /// The edit settings item text
        /// </summary>
        private string _editSettingsItemText;
        private bool _isGettingTags;

        /// <summary>
        /// The settings favorites source
        /// </summary>
        private ObservableCollection<PushEnabledFavorite> _settingsFavoritesSource;

        /// <summary>
        /// The carousel position
        /// </summary>
        private int _carouselPosition;

        /// <summary>
        /// The carousel items
        /// </summary>
        private ObservableCollection<CarouselItem> _carouselItems;

        /// <summary>
        /// The pushes toggled
        /// </summary>
        private bool _pushesToggled;

        /// <summary>
        /// The is empty profile
        /// </summary>
        private bool _isEmptyProfile;

        /// <summary>
        /// The edit item text
        /// </summary>
        private string _editItemText;

        /// <summary>
        /// The agenda filter icon source
        /// </summary>
        private string _agendaFilterIconSource;

        /// <summary>
        /// The filter icon source
        /// </summary>
        private string _filterIconSource;

        /// <summary>
        /// The ranking information visible
        /// </summary>
        private bool _rankingInfoVisible;

        /// <summary>
        /// The more items
        /// </summary>
        private ObservableCollection<MoreTabItem> _moreItems;

        /// <summary>
        /// The selected tab
        /// </summary>
        private MenuItemsEnum _selectedTab;

        /// <summary>
        /// The games visible
        /// </summary>
        private bool _gamesVisible;

        /// <summary>
        /// The more news button visible
        /// </summary>
        private bool _moreNewsButtonVisible;

        /// <summary>
        /// The more news loading
        /// </summary>
        private bool _moreNewsLoading;

        /// <summary>
        /// The more events button visible
        /// </summary>
        private bool _moreEventsButtonVisible;

        /// <summary>
        /// The more events button text
        /// </summary>
        private string _moreEventsButtonText;

        /// <summary>
        /// The more news button text
        /// </summary>
        private string _moreNewsButtonText;

        /// <summary>
        /// The is agenda visible
        /// </summary>
        private bool _isAgendaVisible;

        /// <summary>
        /// The is agenda loading
        /// </summary>
        private bool _isAgendaLoading;

        /// <summary>
        /// The is blog visible
        /// </summary>
        private bool _isBlogVisible;

        /// <summary>
        /// The is blog loading
        /// </summary>
        private bool _isBlogLoading;

        /// <summary>
        /// The dp date
        /// </summary>
        private DateTime _dpDate;

        /// <summary>
        /// The pools visible
        /// </summary>
        private bool _poolsVisible;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is extra information visible.
        /// </summary>
        /// <value><c>true</c> if this instance is extra information visible; otherwise, <c>false</c>.</value>
        private bool _isExtraInfoVisible;

        /// <summary>
        /// The user number information
        /// </summary>
        private string _userNrInfo;

        /// <summary>
        /// The user weight information
        /// </summary>
        private string _userWeightInfo;

        /// <summary>
        /// The user position information
        /// </summary>
        private string _userPosInfo;

        /// <summary>
        /// The user length information
        /// </summary>
        private string _userLengthInfo;

        /// <summary>
        /// The name of the user
        /// </summary>
        private string _userName;

        /// <summary>
        /// The user address
        /// </summary>
        private string _userAddress;

        /// <summary>
        /// The user phone nr
        /// </summary>
        private string _userPhoneNr;

        /// <summary>
        /// The user email
        /// </summary>
        private string _userEmail;

        /// <summary>
        /// The dorrezo address
        /// </summary>
        private string _DORREZOAddress;

        /// <summary>
        /// The dorrezo phone nr
        /// </summary>
        private string _DORREZOPhoneNr;

        /// <summary>
        /// The dorrezo email
        /// </summary>
        private string _DORREZOEmail;

        /// <summary>
        /// The blog list source
        /// </summary>
        private ObservableCollection<ApiItem> _blogListSource;

        /// <summary>
        /// Gets or sets the agenda list source.
        /// </summary>
        /// <value>The agenda list source.</value>
        private ObservableCollection<ApiItem> _agendaListSource;

        /// <summary>
        /// The pools source
        /// </summary>
        private ObservableCollection<GenericListClass> _poolsSource;

        /// <summary>
        /// The next visible
        /// </summary>
        private bool _nextVisible;

        /// <summary>
        /// The selected date
        /// </summary>
        private string _selectedDate;

        /// <summary>
        /// The previous visible
        /// </summary>
        private bool _previousVisible;

        /// <summary>
        /// The tab title
        /// </summary>
        private string _tabTitle;

        /// <summary>
        /// The image place holder visible
        /// </summary>
        private bool _imagePlaceHolderVisible;

        /// <summary>
        /// The clubs source
        /// </summary>
        private ObservableCollection<Club> _clubsSource;

        /// <summary>
        /// The clubs visible
        /// </summary>
        private bool _clubsVisible;

        /// <summary>
        /// The games source
        /// </summary>
        private ObservableCollection<Game> _gamesSource;

        /// <summary>
        /// The dorrezo site
        /// </summary>
        private string _DORREZOSite;

        /// <summary>
        /// The dob
        /// </summary>
        private string _dob;

        /// <summary>
        /// Gets or sets the current club list.
        /// </summary>
        /// <value>The current club list.</value>
        private ObservableCollection<GenericListClass> _currentClubList;

        /// <summary>
        /// Gets or sets the previous club list.
        /// </summary>
        /// <value>The previous club list.</value>
        private ObservableCollection<GenericListClass> _previousClubList;

        /// <summary>
        /// Gets or sets the clubs grouped source.
        /// </summary>
        /// <value>The clubs grouped source.</value>
        public ObservableCollection<GroupedClubList<GenericListClass>> ClubsGroupedSource { get; }

        #region Fields

        /// <summary>
        /// The all clubs
        /// </summary>
        private ObservableCollection<Club> _allClubs;
        /// <summary>
        /// The all favorites
        /// </summary>
        private ObservableCollection<Favorite> _allFavorites;
        /// <summary>
        /// The selected favorites
        /// </summary>
        private ObservableCollection<Favorite> _selectedFavorites;
        /// <summary>
        /// The fetched clubs
        /// </summary>
        private Dictionary<string, Club> _fetchedClubs;
        /// <summary>
        /// The fetched club favorites
        /// </summary>
        private Dictionary<string, ObservableCollection<Favorite>> _fetchedClubFavorites;

        /// <summary>
        /// The all games
        /// </summary>
        private ObservableCollection<Game> _allGames;

        /// <summary>
        /// The all pools
        /// </summary>
        private ObservableCollection<Pool> _allPools;

        /// <summary>
        /// The blog list
        /// </summary>
        private ObservableCollection<BlogItem> _blogList;

        /// <summary>
        /// The agenda list
        /// </summary>
        private ObservableCollection<EventItem> _agendaList;

        /// <summary>
        /// The is category shown
        /// </summary>
        private bool _isCategoryShown;

        /// <summary>
        /// The is blog filter active
        /// </summary>
        private bool _isBlogFilterActive;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is agenda filter active.
        /// </summary>
        /// <value><c>true</c> if this instance is agenda filter active; otherwise, <c>false</c>.</value>
        private bool _isAgendaFilterActive;

        /// <summary>
        /// The fb URL
        /// </summary>
        private const string FB_URL = "fb://profile/000000000000000";
        /// <summary>
        /// The fb web URL
        /// </summary>
        private const string FB_WEB_URL = "https://www.facebook.com/000000000000000";
        /// <summary>
        /// The twitter URL
        /// </summary>
        private const string TWITTER_URL = "twitter://user?screen_name=examplefederation";
        /// <summary>
        /// The twitter web URL
        /// </summary>
        private const string TWITTER_WEB_URL = "https://twitter.com/examplefederation";
        /// <summary>
        /// The youtube URL
        /// </summary>
        private const string YOUTUBE_URL = "youtube://channel/UC0000000000000000000000";
        /// <summary>
        /// The youtube web URL
        /// </summary>
        private const string YOUTUBE_WEB_URL = "https://www.youtube.com/channel/UC0000000000000000000000";
        /// <summary>
        /// The instagram URL
        /// </summary>
        private const string INSTAGRAM_URL = "https://www.instagram.com/example.federation/";

        /// <summary>
        /// The games of the shown day
        /// </summary>
        private ObservableCollection<Game> _allTodayGames;

        /// <summary>
        /// The day that is shown
        /// </summary>
        private DateTime _newDayToShow;

        /// <summary>
        /// The relation details of the user
        /// </summary>
        private RelationDetail _relationDetails;

        /// <summary>
        /// The user
        /// </summary>
        private UserInfo _user;

        /// <summary>
        /// The previous carousel position
        /// </summary>
        private int _oldPosition;
        #endregion


        #region Properties

        /// <summary>
        /// Gets or sets the profile pic source.
        /// </summary>
        /// <value>The profile pic source.</value>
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
        /// Gets or sets a value indicating whether this instance is refreshing calendar list.
        /// </summary>
        /// <value><c>true</c> if this instance is refreshing calendar list; otherwise, <c>false</c>.</value>
        public bool IsRefreshingCalendarList
        {
            get => _isRefreshingCalendarList;
            set
            {
                _isRefreshingCalendarList = value;
                OnPropertyChanged(nameof(IsRefreshingCalendarList));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is refreshing blog list.
        /// </summary>
        /// <value><c>true</c> if this instance is refreshing blog list; otherwise, <c>false</c>.</value>
        public bool IsRefreshingBlogList
        {
            get => _isRefreshingBlogList;
            set
            {
                _isRefreshingBlogList = value;
                OnPropertyChanged(nameof(IsRefreshingBlogList));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is refreshing agenda list.
        /// </summary>
        /// <value><c>true</c> if this instance is refreshing agenda list; otherwise, <c>false</c>.</value>
        public bool IsRefreshingAgendaList
        {
            get => _isRefreshingAgendaList;
            set
            {
                _isRefreshingAgendaList = value;
                OnPropertyChanged(nameof(IsRefreshingAgendaList));
            }
        }

        /// <summary>
        /// Gets or sets the edit settings item text.
        /// </summary>
        /// <value>The edit settings item text.</value>
        public string EditSettingsItemText
        {
            get => _editSettingsItemText;
            set
            {
                _editSettingsItemText = value;
                OnPropertyChanged(nameof(EditSettingsItemText));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the settings tab is fetching the push tags.
        /// </summary>
        public bool IsGettingTags
        {
            get => _isGettingTags;
            set
            {
                _isGettingTags = value;
                OnPropertyChanged(nameof(IsGettingTags));
            }
        }

        /// <summary>
        /// Gets or sets the settings favorites source.
        /// </summary>
        /// <value>The settings favorites source.</value>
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
        /// Gets or sets the carousel position.
        /// </summary>
        /// <value>The carousel position.</value>
        public int CarouselPosition
        {
            get => _carouselPosition;
            set
            {
                _carouselPosition = value;
                OnPropertyChanged(nameof(CarouselPosition));
            }
        }

        /// <summary>
        /// Gets or sets the carousel items.
        /// </summary>
        /// <value>The carousel items.</value>
        public ObservableCollection<CarouselItem> CarouselItems
        {
            get => _carouselItems;
            set
            {
                _carouselItems = value;
                OnPropertyChanged(nameof(CarouselItems));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [pushes toggled].
        /// </summary>
        /// <value><c>true</c> if [pushes toggled]; otherwise, <c>false</c>.</value>
        public bool PushesToggled
        {
            get => _pushesToggled;
            set
            {
                _pushesToggled = value;
                OnPropertyChanged(nameof(PushesToggled));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is empty profile].
        /// </summary>
        /// <value><c>true</c> if [is empty profile]; otherwise, <c>false</c>.</value>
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
        /// Gets or sets the edit item text.
        /// </summary>
        /// <value>The edit item text.</value>
        public string EditItemText
        {
            get => _editItemText;
            set
            {
                _editItemText = value;
                OnPropertyChanged(nameof(EditItemText));
            }
        }

        /// <summary>
        /// Gets or sets the agenda filter icon source.
        /// </summary>
        /// <value>The agenda filter icon source.</value>
        public string AgendaFilterIconSource
        {
            get => _agendaFilterIconSource;
            set
            {
                _agendaFilterIconSource = value;
                OnPropertyChanged(nameof(AgendaFilterIconSource));
            }
        }

        /// <summary>
        /// Gets or sets the filter icon source.
        /// </summary>
        /// <value>The filter icon source.</value>
        public string FilterIconSource
        {
            get => _filterIconSource;
            set
            {
                _filterIconSource = value;
                OnPropertyChanged(nameof(FilterIconSource));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is ranking information visible.
        /// </summary>
        /// <value><c>true</c> if this instance is ranking information visible; otherwise, <c>false</c>.</value>
        public bool RankingInfoVisible
        {
            get => _rankingInfoVisible;
            set
            {
                _rankingInfoVisible = value;
                OnPropertyChanged(nameof(RankingInfoVisible));
            }
        }
        /// <summary>
        /// Gets or sets the more items.
        /// </summary>
        /// <value>The more items.</value>
        public ObservableCollection<MoreTabItem> MoreItems
        {
            get => _moreItems;
            set
            {
                _moreItems = value;
                OnPropertyChanged(nameof(MoreItems));
            }
        }
        /// <summary>
        /// Gets or sets the selected tab.
        /// </summary>
        /// <value>The selected tab.</value>
        public MenuItemsEnum SelectedTab
        {
            get => _selectedTab;
            set
            {
                _selectedTab = value;
                OnPropertyChanged(nameof(SelectedTab));
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [games visible].
        /// </summary>
        /// <value><c>true</c> if [games visible]; otherwise, <c>false</c>.</value>
        public bool GamesVisible
        {
            get => _gamesVisible;
            set
            {
                _gamesVisible = value;
                OnPropertyChanged(nameof(GamesVisible));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [more news button visible].
        /// </summary>
        /// <value><c>true</c> if [more news button visible]; otherwise, <c>false</c>.</value>
        public bool MoreNewsButtonVisible
        {
            get => _moreNewsButtonVisible;
            set
            {
                _moreNewsButtonVisible = value;
                OnPropertyChanged(nameof(MoreNewsButtonVisible));
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [more news loading].
        /// </summary>
        /// <value><c>true</c> if [more news loading]; otherwise, <c>false</c>.</value>
        public bool MoreNewsLoading
        {
            get => _moreNewsLoading;
            set
            {
                _moreNewsLoading = value;
                OnPropertyChanged(nameof(MoreNewsLoading));
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [more events button visible].
        /// </summary>
        /// <value><c>true</c> if [more events button visible]; otherwise, <c>false</c>.</value>
        public bool MoreEventsButtonVisible
        {
            get => _moreEventsButtonVisible;
            set
            {
                _moreEventsButtonVisible = value;
                OnPropertyChanged(nameof(MoreEventsButtonVisible));
            }
        }
        /// <summary>
        /// Gets or sets the more events button text.
        /// </summary>
        /// <value>The more events button text.</value>
        public string MoreEventsButtonText
        {
            get => _moreEventsButtonText;
            set
            {
                _moreEventsButtonText = value;
                OnPropertyChanged(nameof(MoreEventsButtonText));
            }
        }
        /// <summary>
        /// Gets or sets the more news button text.
        /// </summary>
        /// <value>The more news button text.</value>
        public string MoreNewsButtonText
        {
            get => _moreNewsButtonText;
            set
            {
                _moreNewsButtonText = value;
                OnPropertyChanged(nameof(MoreNewsButtonText));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is agenda visible.
        /// </summary>
        /// <value><c>true</c> if this instance is agenda visible; otherwise, <c>false</c>.</value>
        public bool IsAgendaVisible
        {
            get => _isAgendaVisible;
            set
            {
                _isAgendaVisible = value;
                OnPropertyChanged(nameof(IsAgendaVisible));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is agenda loading.
        /// </summary>
        /// <value><c>true</c> if this instance is agenda loading; otherwise, <c>false</c>.</value>
        public bool IsAgendaLoading
        {
            get => _isAgendaLoading;
            set
            {
                _isAgendaLoading = value;
                OnPropertyChanged(nameof(IsAgendaLoading));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is blog visible].
        /// </summary>
        /// <value><c>true</c> if [is blog visible]; otherwise, <c>false</c>.</value>
        public bool IsBlogVisible
        {
            get => _isBlogVisible;
            set
            {
                _isBlogVisible = value;
                OnPropertyChanged(nameof(IsBlogVisible));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [is blog loading].
        /// </summary>
        /// <value><c>true</c> if [is blog loading]; otherwise, <c>false</c>.</value>
        public bool IsBlogLoading
        {
            get => _isBlogLoading;
            set
            {
                _isBlogLoading = value;
                OnPropertyChanged(nameof(IsBlogLoading));
            }
        }

        /// <summary>
        /// Gets or sets the dp date.
        /// </summary>
        /// <value>The dp date.</value>
        public DateTime DpDate
        {
            get => _dpDate;
            set
            {
                _dpDate = value;
                OnPropertyChanged(nameof(DpDate));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [pool visible].
        /// </summary>
        /// <value><c>true</c> if [pool visible]; otherwise, <c>false</c>.</value>
        public bool PoolsVisible
        {
            get => _poolsVisible;
            set
            {
                _poolsVisible = value;
                OnPropertyChanged(nameof(PoolsVisible));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is extra information visible.
        /// </summary>
        /// <value><c>true</c> if this instance is extra information visible; otherwise, <c>false</c>.</value>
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
        /// Gets or sets the user number information.
        /// </summary>
        /// <value>The user number information.</value>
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
        /// Gets or sets the user weight information.
        /// </summary>
        /// <value>The user weight information.</value>
        public string UserWeightInfo
        {
            get => _userWeightInfo;
            set
            {
                _userWeightInfo = value;
                OnPropertyChanged(nameof(UserWeightInfo));
            }
        }

        /// <summary>
        /// Gets or sets the user position information.
        /// </summary>
        /// <value>The user position information.</value>
        public string UserPosInfo
        {
            get => _userPosInfo;
            set
            {
                _userPosInfo = value;
                OnPropertyChanged(nameof(UserPosInfo));
            }
        }

        /// <summary>
        /// Gets or sets the user length information.
        /// </summary>
        /// <value>The user length information.</value>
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
        /// Gets or sets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        /// <summary>
        /// Gets or sets the user address.
        /// </summary>
        /// <value>The user address.</value>
        public string UserAddress
        {
            get => _userAddress;
            set
            {
                _userAddress = value;
                OnPropertyChanged(nameof(UserAddress));
            }
        }

        /// <summary>
        /// Gets or sets the user phone nr.
        /// </summary>
        /// <value>The user phone nr.</value>
        public string UserPhoneNr
        {
            get => _userPhoneNr;
            set
            {
                _userPhoneNr = value;
                OnPropertyChanged(nameof(UserPhoneNr));
            }
        }

        /// <summary>
        /// Gets or sets the user email.
        /// </summary>
        /// <value>The user email.</value>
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
        /// Gets or sets the dorrezo address.
        /// </summary>
        /// <value>The dorrezo address.</value>
        public string DORREZOAddress
        {
            get => _DORREZOAddress;
            set
            {
                _DORREZOAddress = value;
                OnPropertyChanged(nameof(DORREZOAddress));
            }
        }

        /// <summary>
        /// Gets or sets the dorrezo phone nr.
        /// </summary>
        /// <value>The dorrezo phone nr.</value>
        public string DORREZOPhoneNr
        {
            get => _DORREZOPhoneNr;
            set
            {
                _DORREZOPhoneNr = value;
                OnPropertyChanged(nameof(DORREZOPhoneNr));
            }
        }

        /// <summary>
        /// Gets or sets the dorrezo email.
        /// </summary>
        /// <value>The dorrezo email.</value>
        public string DORREZOEmail
        {
            get => _DORREZOEmail;
            set
            {
                _DORREZOEmail = value;
                OnPropertyChanged(nameof(DORREZOEmail));
            }
        }

        /// <summary>
        /// Gets or sets the blog list source.
        /// </summary>
        /// <value>The blog list source.</value>
        public ObservableCollection<ApiItem> BlogListSource {
            get => _blogListSource;
            set
            {
                _blogListSource = value;
                OnPropertyChanged(nameof(BlogListSource));
            }
        }

        /// <summary>
        /// Gets or sets the agenda list source.
        /// </summary>
        /// <value>The agenda list source.</value>
        public ObservableCollection<ApiItem> AgendaListSource {
            get => _agendaListSource;
            set
            {
                _agendaListSource = value;
                OnPropertyChanged(nameof(AgendaListSource));
            }
        }

        /// <summary>
        /// Gets or sets the pools source.
        /// </summary>
        /// <value>The pools source.</value>
        public ObservableCollection<GenericListClass> PoolsSource
        {
            get => _poolsSource;
            set
            {
                _poolsSource = value;
                OnPropertyChanged(nameof(PoolsSource));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [next visible].
        /// </summary>
        /// <value><c>true</c> if [next visible]; otherwise, <c>false</c>.</value>
        public bool NextVisible
        {
            get => _nextVisible;
            set
            {
                _nextVisible = value;
                OnPropertyChanged(nameof(NextVisible));
            }
        }

        /// <summary>
        /// Gets or sets the selected date.
        /// </summary>
        /// <value>The selected date.</value>
        public string SelectedDate
        {
            get => _selectedDate;
            set
            {
                _selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [previous visible].
        /// </summary>
        /// <value><c>true</c> if [previous visible]; otherwise, <c>false</c>.</value>
        public bool PreviousVisible
        {
            get => _previousVisible;
            set
            {
                _previousVisible = value;
                OnPropertyChanged(nameof(PreviousVisible));
            }
        }
        /// <summary>
        /// Gets or sets the tab title.
        /// </summary>
        /// <value>The tab title.</value>
        public string TabTitle
        {
            get => _tabTitle;
            set
            {
                _tabTitle = value;
                OnPropertyChanged(nameof(TabTitle));
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether [image place holder visible].
        /// </summary>
        /// <value><c>true</c> if [image place holder visible]; otherwise, <c>false</c>.</value>
        public bool ImagePlaceHolderVisible
        {
            get => _imagePlaceHolderVisible;
            set
            {
                _imagePlaceHolderVisible = value;
                OnPropertyChanged(nameof(ImagePlaceHolderVisible));
            }
        }

        /// <summary>
        /// Gets or sets the clubs source.
        /// </summary>
        /// <value>The clubs source.</value>
        public ObservableCollection<Club> ClubsSource
        {
            get => _clubsSource;
            set
            {
                _clubsSource = value;
                OnPropertyChanged(nameof(ClubsSource));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [clubs visible].
        /// </summary>
        /// <value><c>true</c> if [clubs visible]; otherwise, <c>false</c>.</value>
        public bool ClubsVisible
        {
            get => _clubsVisible;
            set
            {
                _clubsVisible = value;
                OnPropertyChanged(nameof(ClubsVisible));
            }
        }

        /// <summary>
        /// Gets or sets the games source.
        /// </summary>
        /// <value>The games source.</value>
        public ObservableCollection<Game> GamesSource
        {
            get => _gamesSource;
            set
            {
                _gamesSource = value;
                OnPropertyChanged(nameof(GamesSource));
            }
        }

        /// <summary>
        /// Gets or sets the dorrezo site.
        /// </summary>
        /// <value>The dorrezo site.</value>
        public string DorrezoSite
        {
            get => _DORREZOSite;
            set
            {
                _DORREZOSite = value;
                OnPropertyChanged(nameof(DorrezoSite));
            }
        }

        /// <summary>
        /// Gets or sets the dob.
        /// </summary>
        /// <value>The dob.</value>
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
        /// Gets or sets the current club list.
        /// </summary>
        /// <value>The current club list.</value>
        public ObservableCollection<GenericListClass> CurrentClubList
        {
            get => _currentClubList;
            set
            {
                _currentClubList = value;
                OnPropertyChanged(nameof(CurrentClubList));
            }
        }
        /// <summary>
        /// Gets or sets the previous club list.
        /// </summary>
        /// <value>The previous club list.</value>
        public ObservableCollection<GenericListClass> PreviousClubList
        {
            get => _previousClubList;
            set
            {
                _previousClubList = value;
                OnPropertyChanged(nameof(PreviousClubList));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the game selected command.
        /// </summary>
        /// <value>The game selected command.</value>
        public ICommand GameSelectedCommand { get; }
        /// <summary>
        /// Gets the carousel item changed command.
        /// </summary>
        /// <value>The carousel item changed command.</value>
        public ICommand CarouselItemChangedCommand { get; }
        /// <summary>
        /// Gets the previous command.
        /// </summary>
        /// <value>The previous command.</value>
        public ICommand PreviousCommand { get; }
        /// <summary>
        /// Gets the next command.
        /// </summary>
        /// <value>The next command.</value>
        public ICommand NextCommand { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GameCalendarViewModel"/> class.
        /// </summary>
        /// <param name="selectedFavorites">The selected favorites.</param>
        /// <param name="clubs">The clubs.</param>
        /// <param name="pools">The pools.</param>
        /// <param name="gamesSource">The games source.</param>
        /// <param name="resultsSource">The results source.</param>
        /// <param name="allFavorites">All favorites.</param>
        /// <param name="fetchedClubs">The clubs fetched so far, by Id.</param>
        /// <param name="fetchedClubFavorites">The fetched club favorites.</param>
        /// <param name="blogList">The blog list.</param>
        /// <param name="agendaItems">The agenda items.</param>
        /// <param name="startUpTab">The start up tab.</param>
        /// <param name="user">The user.</param>
        public GameCalendarViewModel(ObservableCollection<Favorite> selectedFavorites, ObservableCollection<Club> clubs, ObservableCollection<Pool> pools, ObservableCollection<Game> gamesSource, ObservableCollection<Game> resultsSource, ObservableCollection<Favorite> allFavorites, Dictionary<string, Club> fetchedClubs, Dictionary<string, ObservableCollection<Favorite>> fetchedClubFavorites, ObservableCollection<BlogItem> blogList, ObservableCollection<EventItem> agendaItems, MenuItemsEnum startUpTab, UserInfo user)
        {
            Logger.Log("MAIN VIEW MODEL: INIT");
            GameSelectedCommand = new CustomCommand<Game>(async (game) => await GameSelected(game));
            CarouselItemChangedCommand = new Command<CarouselItemChangedParameterModel>(CarouselItemChanged);
            PreviousCommand = new Command(Previous);
            NextCommand = new Command(Next);
            ClubsGroupedSource = new ObservableCollection<GroupedClubList<GenericListClass>>();
            _user = user;
            DpDate = DateTime.Now;
            ImagePlaceHolderVisible = true;
            TabTitle = "Nieuws";
            ClubsSource = clubs;
            _allGames = new ObservableCollection<Game>(gamesSource.Concat(resultsSource).ToList());
            _allClubs = clubs;
            _allPools = pools;
            _selectedFavorites = selectedFavorites;
            _allFavorites = allFavorites;
            _fetchedClubs = fetchedClubs;
            _fetchedClubFavorites = fetchedClubFavorites;
            _blogList = blogList;
            _agendaList = agendaItems;
            SelectedDate = DateTime.Now.ToFormattedString();
            NextVisible = true;
            PreviousVisible = true;
            IsExtraInfoVisible = false;
            UserNrInfo = string.Empty;
            IsBlogVisible = true;
            IsBlogLoading = false;
            IsAgendaVisible = true;
            IsAgendaLoading = false;
            InitLists();
            MoreNewsButtonText = "MEER NIEUWS";
            MoreEventsButtonText = "GA TERUG NAAR ALGEMEEN OVERZICHT";
            MoreEventsButtonVisible = false;
            MoreNewsLoading = false;
            MoreNewsButtonVisible = true;
            FilterIconSource = "filterempty.png";
            AgendaFilterIconSource = "filterempty.png";
            EditItemText = Preferences.Get("HAS_LOGGED_ON_KEY", false) ? "Wijzig" : "Inloggen";
            EditSettingsItemText = Preferences.Get("HAS_LOGGED_ON_KEY", false) ? string.Empty : "Inloggen";
            IsExtraInfoVisible = !string.IsNullOrEmpty(Preferences.Get("DORREZO_NUMBER", "")) && !string.IsNullOrEmpty(user.RelationGuid);
            UserNrInfo = !string.IsNullOrEmpty(Preferences.Get("DORREZO_NUMBER", "")) && !string.IsNullOrEmpty(user.RelationGuid)  ? Preferences.Get("DORREZO_NUMBER", "") : string.Empty;
            PushesToggled = Preferences.Get("PUSHES_ENABLED_KEY",false);
            UserNrInfo = !string.IsNullOrEmpty(user.RelationGuid)  ? Preferences.Get("DORREZO_NUMBER", "") : string.Empty;
            CurrentClubList = new ObservableCollection<GenericListClass>();
            PreviousClubList = new ObservableCollection<GenericListClass>();
            DORREZOAddress = "Voorbeeldstraat 1\n1000 Voorbeeldstad";
            DORREZOEmail = "info@federation.example";
            DORREZOPhoneNr = "09 000 00 00";
            DorrezoSite = "http://www.federation.example";
            ProfilePicSource = "icon_transparent";
            UserEmail = user.Email.CheckNull();
            UserName = string.IsNullOrEmpty(user.Firstname) || string.IsNullOrEmpty(user.Lastname)
                            ? "Geen informatie gevonden."
                            : user.Firstname + " " + user.Lastname;
            UserAddress = user.Address != null
                              ? user.Address.ToString().CheckNull()
                              : "Geen informatie gevonden.";
            UserPhoneNr = user.Phone.CheckNull();
            UserWeightInfo = user.Weight.ToString();
            UserPosInfo = user.Position.CheckNull();
            UserLengthInfo = user.Length.ToString();
            Dob = user.DateOfBirth;

            Preferences.Set("USER_NAME_KEY", user.Firstname);

            MessagingCenter.Subscribe<RefreshBlogMessage>(this, "Refresh Blog", OnBlogRefreshed);
            MessagingCenter.Subscribe<ResultEnteredMessage>(this, "Entered result", OnEnteredResult);
            MessagingCenter.Subscribe<OnPushOpenedMessage>(this, "open push", async (obj) => await OnPushOpened(obj));
            MessagingCenter.Subscribe<IsRefreshingCalendarMessage>(this, "Is refreshing calendar",
                                                                  async (obj) => await OnRefreshingCalendar(obj));
            MessagingCenter.Send(new ChangeSelectedTabPageMessage { SelectedTab = startUpTab }, "Refresh Blog");
            if (DeviceService.GetOS() == OperatingSystems.Android)
            {
                MessagingCenter.Subscribe<UpdateProfileMessage>(this, "update profile", OnUpdated);
                MessagingCenter.Subscribe<RegisterAfterSkipMessage>(this, "Register after skip", async (obj) => await OnRegisteredAfterSkip(obj));
                if (Preferences.Get("DORREZO_NUMBER_ENTERED", false))
                {
                    Task.Run(async () => {
                    _relationDetails = await APIService.GetUserRelationDetails(user.RelationGuid);
                    if (_relationDetails != null)
                    {
                        Device.BeginInvokeOnMainThread(GetUserClubs);
                    }

                });

            }
            }
        }
        private async Task OnRefreshingCalendar(IsRefreshingCalendarMessage obj)
        {
            await RefreshCalendar();
        }

        /// <summary>
        /// Refreshes the calendar.
        /// </summary>
        private async Task RefreshCalendar()
        {
            ObservableCollection<Game> gamesToPass = new ObservableCollection<Game>();
            if (_selectedFavorites != null)
            {
                var uniqueFavorites = _selectedFavorites.DistinctBy(x => x.Id).Where(x => x.HasEyeSelected == true).ToList();

                if (uniqueFavorites != null)
                {
                    foreach (Favorite favorite in uniqueFavorites)
                    {
                        switch (favorite.Type)
                        {
                            case FavType.Club:
                                {
                                    dynamic responseGames = await APIService.Execute(favorite.Id, APIMethods.GetClubGames);
                                    ObservableCollection<Game> clubGames = responseGames;
                                    Logger.Log("FAVORITE DONE COMMAND: FETCHED CLUB GAME");
                                    if (clubGames != null)
                                    {
                                        foreach (Game game in clubGames)
                                        {
                                            gamesToPass.Add(game);
                                        }
                                    }
                                    break;
                                }
                            case FavType.Team:
                                {
                                    dynamic responseGames = await APIService.Execute(favorite.Id, APIMethods.GetTeamGames);
                                    ObservableCollection<Game> teamGames = responseGames;
                                    Logger.Log("FAVORITE DONE COMMAND: FETCHED TEAM GAME");
                                    if (teamGames != null)
                                    {
                                        foreach (Game game in teamGames)
                                        {
                                            gamesToPass.Add(game);
                                        }
                                    }
                                    break;
                                }
                            case FavType.Reeks:
                                {
                                    dynamic responseGames = await APIService.Execute(favorite.Id, APIMethods.GetCompetitionGames);
                                    ObservableCollection<Game> poolGames = responseGames;
                                    Logger.Log("FAVORITE DONE COMMAND: FETCHED POOL GAME");
                                    if (poolGames != null)
                                    {
                                        foreach (Game game in poolGames)
                                        {
                                            gamesToPass.Add(game);
                                        }
                                    }
                                    break;
                                }
                        }
                    }
                    ObservableCollection<Game> gamesOnly = new ObservableCollection<Game>(gamesToPass
                                                                                                    .Where(x => string.IsNullOrEmpty(x.Result))
                                                                                                    .DistinctBy(x => x.Id)
                                                                                                    .ToList());
                    ObservableCollection<Game> resultsOnly = new ObservableCollection<Game>(gamesToPass
                                                                                                    .Where(x => !string.IsNullOrEmpty(x.Result))
                                                                                                    .DistinctBy(x => x.Id)
                                                                                                    .ToList());
                    _allGames = new ObservableCollection<Game>(gamesOnly.Concat(resultsOnly).ToList());
                    Logger.Log("CHANGELISTSOURCE IN REFRESH CALENDAR");
                    ChangeListSource(DpDate, true);
                }
            }
        }

        /// <summary>
        /// Called when [blog refreshed].
        /// </summary>
        /// <param name="obj">The object.</param>
        private async void OnBlogRefreshed(RefreshBlogMessage obj)
        {
            await ChangeBlogListSource(0, obj.Item);
            if (obj.Item.ApiItemType == ApiItemType.Blog)
            {
                _isBlogFilterActive = true;
                FilterIconSource = "filterfull.png";
                MoreNewsButtonVisible = false;
            }
            else
            {
                _isAgendaFilterActive = true;
                AgendaFilterIconSource = "filterfull.png";
            }
            Logger.Log("Blog list count after message refresh: " + BlogListSource.Count.ToString());
            Logger.Log("Event list count after message refresh: " + AgendaListSource.Count.ToString());
        }

        /// <summary>
        /// Changes the source of the blog list.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="item">The item.</param>
        private async Task ChangeBlogListSource(int page, GenericListClass item)
        {
            if (item != null)
            {
                if (item.ApiItemType == ApiItemType.Blog)
                {
                    _isCategoryShown = true;
                    List<ApiItem> blogItems = new List<ApiItem>();
                    IsBlogVisible = false;
                    IsBlogLoading = true;
                    dynamic responseBlogItems = await APIService.Execute(item.Id, APIMethods.GetBlogItemsByCategory);
                    foreach (BlogItem blogItem in responseBlogItems)
                    {
                        blogItems.Add(new ApiItem
                        {
                            Category = blogItem.category_url,
                            ID = blogItem.url,
                            Intro = blogItem.introduction,
                            ItemType = ApiItemType.Blog,
                            Title = blogItem.title,
                            Image = blogItem.image,
                            Text = blogItem.text,
                            Generic = new GenericListClass { ApiItemType = ApiItemType.Blog, Id = blogItem.category_url },
                            PublishedOn = blogItem.publish_on
                        });
                    }
                    BlogListSource.Clear();
                    BlogListSource = new ObservableCollection<ApiItem>(blogItems);
                    IsBlogVisible = true;
                    IsBlogLoading = false;
                }
                else {
                    List<ApiItem> eventItems = new List<ApiItem>();
                    IsAgendaVisible = false;
                    IsAgendaLoading = true;
                    dynamic responseEventItems = await APIService.Execute(item.Id, APIMethods.GetEventItemsByCategory);
                    foreach (EventItem eventItem in responseEventItems)
                    {
                        eventItems.Add(new ApiItem
                        {
                            Category = eventItem.category_url,
                            ID = eventItem.url,
                            Intro = eventItem.introduction,
                            ItemType = ApiItemType.Event,
                            Title = eventItem.title,
                            Text = eventItem.text,
                            StartsOn = eventItem.starts_on,
                            EndsOn = eventItem.ends_on,
                            Generic = new GenericListClass { ApiItemType = ApiItemType.Event, Id = eventItem.category_url },
                            Image = eventItem.image
                        });
                    }
                    AgendaListSource.Clear();
                    AgendaListSource = new ObservableCollection<ApiItem>(eventItems);
                    IsAgendaVisible = true;
                    IsAgendaLoading = false;
                }

            }
            else
            {
                MoreNewsButtonVisible = false;
                MoreNewsLoading = true;
                ObservableCollection<ApiItem> blogList = new ObservableCollection<ApiItem>(BlogListSource);
                dynamic responseBlogItems = await APIService.Execute(page.ToString(), APIMethods.GetBlogItems);
                foreach (BlogItem blogItem in responseBlogItems)
                {
                    blogList.Add(new ApiItem
                    {
                        Category = blogItem.category_url,
                        ID = blogItem.url,
                        Intro = blogItem.introduction,
                        ItemType = ApiItemType.Blog,
                        Title = blogItem.title,
                        Image = blogItem.image,
                        Text = blogItem.text,
                        Generic = new GenericListClass { ApiItemType = ApiItemType.Blog, Id = blogItem.category_url },
                        PublishedOn = blogItem.publish_on
                    });
                }
                List<ApiItem> blogItems = new List<ApiItem>(blogList);
                BlogListSource = new ObservableCollection<ApiItem>(blogItems);
                MoreNewsButtonVisible = true;
                MoreNewsLoading = false;
            }
        }

        /// <summary>
        /// Fills the API lists.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>List&lt;ApiItem&gt;.</returns>
        private List<ApiItem> FillApiLists(ApiItemType type)
        {
            List<ApiItem> items = new List<ApiItem>();
            if (type == ApiItemType.Blog)
            {
                foreach (BlogItem item in _blogList)
                {
                    items.Add(new ApiItem
                    {
                        Category = item.category_url,
                        ID = item.url,
                        Title = item.title,
                        Intro = item.introduction,
                        ItemType = type,
                        Image = item.image,
                        Text = item.text,
                        Generic = new GenericListClass { ApiItemType = type, Id = item.category_url },
                        PublishedOn = item.publish_on
                    });
                }
            }
            else
            {
                foreach (EventItem item in _agendaList)
                {
                    items.Add(new ApiItem
                    {
                        Category = item.category_url,
                        ID = item.url,
                        Title = item.title,
                        Intro = item.introduction,
                        ItemType = type,
                        StartsOn = item.starts_on,
                        EndsOn = item.ends_on,
                        Text = item.text,
                        Generic = new GenericListClass { ApiItemType = type, Id = item.category_url },
                        Image = item.image
                    });
                }
            }
            return items;
        }

        /// <summary>
        /// Handles the <see cref="E:Updated" /> event.
        /// </summary>
        /// <param name="obj">The <see cref="UpdateProfileMessage" /> instance containing the event data.</param>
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
            _user.Weight = !string.IsNullOrEmpty(obj.Profile.Weight) ? int.Parse(obj.Profile.Weight) : 0;
            _user.Length = !string.IsNullOrEmpty(obj.Profile.Length) ? int.Parse(obj.Profile.Length) : 0;
            _user.Email = obj.Profile.Email.CheckNull();
            _user.Firstname = obj.Profile.Prename;
            _user.Lastname = obj.Profile.Surname;
            _user.Username = string.IsNullOrEmpty(obj.Profile.Prename) || string.IsNullOrEmpty(obj.Profile.Surname)
                          ?"Geen informatie gevonden."
                          : obj.Profile.Prename + " " + obj.Profile.Surname;

        }

        private async Task OnRegisteredAfterSkip(RegisterAfterSkipMessage obj)
        {
            Dialog.DisplayLoader("Registreren...", true);
            var user = await APIService.GetUser();
            if (user != null) {
                _user = user;
                Preferences.Set("HAS_LOGGED_ON_KEY", true);
                Preferences.Set("EMAIL_KEY", obj?.Profile?.Email);
                await SecureStorage.SetAsync("PASSWORD_KEY", obj?.Profile?.Password ?? string.Empty);
                EditItemText = "Wijzig";
                UserEmail = user.Email.CheckNull();
                UserName = string.IsNullOrEmpty(user.Firstname) || string.IsNullOrEmpty(user.Lastname) ? "Geen informatie gevonden." : user.Firstname + " " + user.Lastname;
                UserAddress = user.Address?.ToString().CheckNull() ?? "Geen informatie gevonden.";
                UserPhoneNr = user.Phone.CheckNull();
                UserWeightInfo = user.Weight.ToString();
                UserPosInfo = user.Position.CheckNull();
                UserLengthInfo = user.Length.ToString();
                IsEmptyProfile = false;
                OneSignalService.Register();
                Dialog.DisplayLoader("Registreren...", false);
            }
            else {
                Preferences.Set("HAS_LOGGED_ON_KEY", false);
                Dialog.DisplayAlert("Fout bij het registreren!","Er liep iets mis bij het registreren!");
                Dialog.DisplayLoader("Registreren...", false);
            }
        }

        /// <summary>
        /// Called when [push opened].
        /// </summary>
        /// <param name="obj">The object.</param>
        private async Task OnPushOpened(OnPushOpenedMessage obj)
        {
            Logger.Log("Push Message in Main View Model triggered! Is Active: " + obj.IsActive.ToString());

            if (obj.IsActive) {

                bool isOkay = await Dialog.DisplayConfirmAlert("Nieuw bericht", "Bericht: " + obj.Message);
                if (isOkay)
                {
                    Logger.Log("Clicked OK on notification");
                    await OpenGameFromPush(obj.ID);
                }
                else
                {
                    Logger.Log("Clicked CANCEL on notification");
                }
            }
            else {
                Logger.Log("App was not active on open notification!");
                await OpenGameFromPush(obj.ID);
            }
        }

        /// <summary>
        /// Opens the game from push.
        /// </summary>
        /// <param name="id">The identifier.</param>
        private async Task OpenGameFromPush(string id) {

            Dialog.DisplayLoader("Wedstrijd ophalen...", true);

            dynamic responseGameDetail = await APIService.Execute(id, APIMethods.GetMatchDetail);

            GameDetail gameToPass = responseGameDetail;

            dynamic responseHomeTeam = await APIService.Execute(gameToPass?.Game.FirstTeamDetailId, APIMethods.GetTeamDetail);

            Team gameHomeTeam = responseHomeTeam;

            dynamic responseAwayTeam = await APIService.Execute(gameToPass?.Game.SecondTeamDetailId, APIMethods.GetTeamDetail);

            Team gameAwayTeam = responseAwayTeam;

            if (gameHomeTeam != null && gameAwayTeam != null) {
                dynamic responseHomeClub = await APIService.Execute(gameHomeTeam.Id.Substring(0, 8), APIMethods.GetClubDetail);

                Club gameHomeClub = responseHomeClub;

                dynamic responseAwayClub = await APIService.Execute(gameAwayTeam.Id.Substring(0, 8), APIMethods.GetClubDetail);

                Club gameAwayClub = responseAwayClub;

                Pool poolToPass = gameHomeTeam.Pools.SingleOrDefault(x => x.Id == gameToPass.Game.PoolId);

                await Navigation.NavigateTo("GameDetailViewModel", new object[] { gameToPass.Game, poolToPass, gameHomeClub, gameAwayClub});
            }
            else {
                Dialog.DisplayAlert("Error","Kan een van de teams niet vinden!");
            }

            Dialog.DisplayLoader("Wedstrijd ophalen...", false);
        }
        #endregion

        #region Methods

        private void Next()
        {
            AddDay(false);
        }

        private void Previous()
        {
            SubstractDay(false);
        }

        /// <summary>
        /// Adds a day to the current calendar item.
        /// </summary>
        private void AddDay(bool isRefreshed)
        {
            DateTime newDate = DpDate.AddDays(1);
            Logger.Log("CHANGE LISTSOURCE IN ADDAY");
            CarouselItems.Clear();
            ChangeListSource(newDate, isRefreshed);
            _oldPosition = 1;
        }

        /// <summary>
        /// Substracts a day to the current calendar item.
        /// </summary>
        private void SubstractDay(bool isRefreshed)
        {
            DateTime newDate = DpDate.AddDays(-1);
            Logger.Log("CHANGE LISTSOURCE IN REMOVE DAY");
            CarouselItems.Clear();
            ChangeListSource(newDate, isRefreshed);
            _oldPosition = 1;
        }

        /// <summary>
        /// Changes the source of the list.
        /// </summary>
        /// <param name="newDay">The new day.</param>
        /// <param name="isRefreshed">if set to <c>true</c> [is refreshed].</param>
        private void ChangeListSource(DateTime newDay, bool isRefreshed)
        {
            Logger.Log("TRIGGERED CHANGE LIST SOURCE!!!");

                if (_allGames.Count > 0)
                {
                    _allTodayGames = new ObservableCollection<Game>();

                _allTodayGames = new ObservableCollection<Game>(
                                                                            _allGames
                                                                            .Where(x => x.Date.CheckIfDateNull() == newDay.ToFormattedString(true))
                                                                            .OrderBy(x => x.StartTime.ToDouble()).ToList()
                                                                       );
                int z = 0;
                _newDayToShow = newDay;

                if (_allTodayGames.Count == 0)
                {
                    while (_allTodayGames.Count == 0)
                    {
                       _newDayToShow = DpDate > newDay ? newDay.AddDays(-z) : newDay.AddDays(z);

                        _allTodayGames = new ObservableCollection<Game>(
                                                                                   _allGames
                                                                                   .Where(x => x.Date.CheckIfDateNull() == _newDayToShow.ToFormattedString(true))
                                                                                   .OrderBy(x => x.StartTime.ToDouble()).ToList()
                                                                              );
                        z++;

                        if (z > 60)
                        {
                            break;
                        }
                    }
                }

                #region YESTERDAY'S GAMES
                DateTime yesterday = _newDayToShow.AddDays(-1);

                ObservableCollection<Game> yesterdayItems = new ObservableCollection<Game>(
                                                                                                        _allGames
                                                                                                        .Where(x => x.Date.CheckIfDateNull() == yesterday.ToFormattedString(true))
                                                                                                        .OrderBy(x => x.StartTime.ToDouble())
                                                                                                        .ToList()
                                                                                                     );
                #endregion

                #region TOMORROW'S GAMES
                DateTime tomorrow = _newDayToShow.AddDays(1);

                ObservableCollection<Game> tomorrowItems = new ObservableCollection<Game>(
                                                                                                        _allGames
                                                                                                        .Where(x => x.Date.CheckIfDateNull() == tomorrow.ToFormattedString(true))
                                                                                                        .OrderBy(x => x.StartTime.ToDouble()).ToList()
                                                                                                       );
                #endregion

                ObservableCollection<CarouselItem> newList = new ObservableCollection<CarouselItem>
                {
                    new CarouselItem {
                        Games = yesterdayItems,
                        SelectedDate = yesterday,
                        IsRefreshed = isRefreshed
                    },
                    new CarouselItem {
                        Games = _allTodayGames,
                        SelectedDate = _newDayToShow,
                        IsRefreshed = isRefreshed
                    },
                    new CarouselItem {
                        Games = tomorrowItems,
                        SelectedDate = tomorrow,
                        IsRefreshed = isRefreshed
                    }
                };
                CarouselItems?.Clear();
                CarouselItems = new ObservableCollection<CarouselItem>(newList);
                DpDate = _newDayToShow;
            }
            else
            {
                DpDate = DateTime.Now;
                ObservableCollection<CarouselItem> newList = new ObservableCollection<CarouselItem>
                {
                    new CarouselItem {
                        Games = new ObservableCollection<Game>()
                    }
                };
                CarouselItems = new ObservableCollection<CarouselItem>(newList);
            }
        }

        /// <summary>
        /// Changes the list source from date picker.
        /// </summary>
        /// <param name="newDay">The new day.</param>
        private void ChangeListSourceFromDatePicker(DateTime newDay)
        {
            CarouselItems.Clear();
            ChangeListSource(newDay, false);
            _oldPosition = 1;
        }

        /// <summary>
        /// Carousels the item changed.
        /// </summary>
        /// <param name="item">The item.</param>
        private void CarouselItemChanged(CarouselItemChangedParameterModel item)
        {
            Logger.Log("CHANGELISTSOURCE IN CAROUSELITEMCHANGED");
            if (!item.NeedsToUpdate)
            {
                DpDate = CarouselItems[item.PageIndex].SelectedDate;
                return;
            }
            if (_oldPosition < item.PageIndex)
            {
                if (item.PageIndex == CarouselItems.Count - 1)
                {
                    Logger.Log("FORWARDS");
                    DateTime? newDay = CarouselItems.Last()?.SelectedDate.AddDays(1);
                    if (!newDay.HasValue)
                        return;
                    _allTodayGames = new ObservableCollection<Game>(
                                                                             _allGames
                                                                             .Where(x => x.Date.CheckIfDateNull() == newDay?.ToFormattedString(true))
                                                                             .OrderBy(x => x.StartTime.ToDouble()).ToList()
                                                                        );
                    int z = 0;
                    _newDayToShow = newDay.Value;

                    if (_allTodayGames.Count == 0)
                    {
                        while (_allTodayGames.Count == 0)
                        {
                            _newDayToShow = newDay.Value.AddDays(z);

                            _allTodayGames = new ObservableCollection<Game>(
                                                                                       _allGames
                                                                                       .Where(x => x.Date.CheckIfDateNull() == _newDayToShow.ToFormattedString(true))
                                                                                       .OrderBy(x => x.StartTime.ToDouble()).ToList()
                                                                                  );
                            z++;

                            if (z > 60)
                            {
                                break;
                            }
                        }
                    }

                    CarouselItems.Add(new CarouselItem { Games = _allTodayGames, SelectedDate = _newDayToShow});
                }
            }
            else
            {
                if (item.PageIndex == 0)
                {
                    Logger.Log("BACKWARDS");
                    DateTime? newDay = CarouselItems.First()?.SelectedDate.AddDays(-1);
                    if (!newDay.HasValue)
                        return;
                    _allTodayGames = new ObservableCollection<Game>(
                                                                             _allGames
                                                                             .Where(x => x.Date.CheckIfDateNull() == newDay?.ToFormattedString(true))
                                                                             .OrderBy(x => x.StartTime.ToDouble()).ToList()
                                                                        );
                    int z = 0;
                    _newDayToShow = newDay.Value;

                    if (_allTodayGames.Count == 0)
                    {
                        while (_allTodayGames.Count == 0)
                        {
                            _newDayToShow = newDay.Value.AddDays(-z);
                            
                            _allTodayGames = new ObservableCollection<Game>(
                                                                                       _allGames
                                                                                       .Where(x => x.Date.CheckIfDateNull() == _newDayToShow.ToFormattedString(true))
                                                                                       .OrderBy(x => x.StartTime.ToDouble()).ToList()
                                                                                  );
                            z++;
                            if (z > 60)
                            {
                                break;
                            }
                        }
                    }

                    CarouselItems.Insert(0, new CarouselItem { Games = _allTodayGames, SelectedDate = _newDayToShow});
                }
            }
            int selectedPos = item.PageIndex == 0 ? 1 : item.PageIndex;
            DpDate = CarouselItems[selectedPos].SelectedDate;
            _oldPosition = item.PageIndex;
        }

        /// <summary>
        /// Opens the detail page of the selected game.
        /// </summary>
        /// <returns> </returns>
        private async Task GameSelected(Game game)
        {
            Dialog.DisplayLoader("Wedstrijd ophalen...", true);
            Logger.Log("GAME ID: " + game.Id);

            dynamic responseGameDetail = await APIService.Execute(game.Id, APIMethods.GetMatchDetail);

            GameDetail gameToPass = responseGameDetail;

            dynamic responseHomeTeam = await APIService.Execute(gameToPass?.Game.FirstTeamDetailId, APIMethods.GetTeamDetail);

            Team gameHomeTeam = responseHomeTeam;

            dynamic responseAwayTeam = await APIService.Execute(gameToPass?.Game.SecondTeamDetailId, APIMethods.GetTeamDetail);

            Team gameAwayTeam = responseAwayTeam;

            if (gameHomeTeam != null && gameAwayTeam != null) {
                dynamic responseHomeClub = await APIService.Execute(gameHomeTeam?.Id.Substring(0, 8), APIMethods.GetClubDetail);

                Club gameHomeClub = responseHomeClub;

                dynamic responseAwayClub = await APIService.Execute(gameAwayTeam?.Id.Substring(0, 8), APIMethods.GetClubDetail);

                Club gameAwayClub = responseAwayClub;

                Pool poolToPass = gameHomeTeam.Pools.SingleOrDefault(x => x.Id == gameToPass.Game.PoolId);
                await Navigation.NavigateTo("GameDetailViewModel", new object[] { gameToPass.Game, poolToPass, gameHomeClub, gameAwayClub });
            }
            else {
                Dialog.DisplayAlert("Error","Kan een van de teams niet vinden!");
            }
            Dialog.DisplayLoader("Wedstrijd ophalen...", false);
        }

        /// <summary>
        /// Initializes the lists.
        /// </summary>
        private void InitLists()
        {
            Logger.Log("CHANGE LIST SOURCE INIT");
            ChangeListSource(DateTime.Parse(_selectedDate), isRefreshed: false);
            ObservableCollection<GenericListClass> tempPoolTeamSource = new ObservableCollection<GenericListClass>();
            foreach (Favorite favorite in _selectedFavorites)
            {
                switch (favorite.Type)
                {
                    case FavType.Reeks:
                        tempPoolTeamSource.Add(new GenericListClass { Id = favorite.Id, Name = favorite.Name, Type = FavType.Reeks });
                        break;
                    case FavType.Team:
                        tempPoolTeamSource.Add(new GenericListClass { Id = favorite.Id, Name = favorite.Name, Type = FavType.Team });
                        break;
                }
            }
            List<GenericListClass> listPools = tempPoolTeamSource.DistinctBy(x => x.Id).ToList();
            PoolsVisible = listPools.Count > 0;
            RankingInfoVisible = listPools.Count == 0;
            PoolsSource = new ObservableCollection<GenericListClass>(listPools);
            BlogListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Blog));
            AgendaListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Event));
            
            MoreItems = new ObservableCollection<MoreTabItem> {
                                                                                        new MoreTabItem {
                                                                                           Image = "clubs.png",
                                                                                            Title = MenuItemsEnum.Agenda
                                                                                        },
                                                                                        new MoreTabItem {
                                                                                           Image = "profile.png",
                                                                                            Title = MenuItemsEnum.Profiel
                                                                                        },
                                                                                        new MoreTabItem {
                                                                                           Image = "settings.png",
                                                                                            Title = MenuItemsEnum.Instellingen
                                                                                        },
                                                                                         new MoreTabItem {
                                                                                            Image = "contact.png",
                                                                                            Title = MenuItemsEnum.Contact
                                                                                        }
                                                                                    };
            Logger.Log("Blog list count on startup: " + BlogListSource.Count.ToString());
            Logger.Log("Event list count on startup: " + AgendaListSource.Count.ToString());
            if (DeviceService.GetOS() == OperatingSystems.Android) 
            {
                if (Preferences.Get("HAS_LOGGED_ON_KEY", false))
                {
                    IsEmptyProfile = false;
                    IsGettingTags = true;
                    Task.Run(async () =>
                    {

                        List<string> tags = await OneSignalService.GetTags();
                        List<string> ids = new List<string>();

                        if (tags != null)
                        {
                            foreach (string tag in tags)
                            {
                                ids.Add(tag.Substring(1));
                            }
                        }

                        ObservableCollection<PushEnabledFavorite> settingsFavorites = new ObservableCollection<PushEnabledFavorite>();
                        if (_selectedFavorites != null)
                        {
                            foreach (Favorite item in _selectedFavorites)
                            {
                                PushEnabledFavorite favorite = new PushEnabledFavorite() { Favorite = item, EnablePushCommand = new CustomCommand(() => { UpdateOneSignalTag(item); }) };
                                favorite.IsPushEnabled = ids.Contains(item.Id);
                                settingsFavorites.Add(favorite);
                            }

                            SettingsFavoritesSource = new ObservableCollection<PushEnabledFavorite>(settingsFavorites.DistinctBy(x => x.Favorite.Id));
                            IsGettingTags = false;
                        }
                   
                    });

                } else {
                    SettingsFavoritesSource = new ObservableCollection<PushEnabledFavorite>();
                    IsEmptyProfile = true;
                    EditItemText = "Inloggen";
                }

            }
        }

        /// <summary>
        /// Gets the entry text change command.
        /// </summary>
        /// <value>The entry text change command.</value>
        public ICommand EntryTextChangedCommand
        {
            get
            {
                return new CustomCommand<string>((string newText) =>
                {
                    ObservableCollection<Club> searchedClubs = new ObservableCollection<Club>();
                    if (newText.Length >= 3)
                    {
                        foreach (Club club in _allClubs)
                        {
                            if (searchedClubs.Count < 10 && club.Name.ToUpper().Contains(newText.ToUpper()))
                            {
                                searchedClubs.Add(club);
                            }
                        }
                        if (searchedClubs.Count > 0)
                        {
                            ClubsVisible = true;
                            ImagePlaceHolderVisible = false;
                        }
                        else {
                            ClubsVisible = false;
                            ImagePlaceHolderVisible = true;
                        }
                        ClubsSource = searchedClubs;
                    }
                    else {
                        ClubsVisible = false;
                        ImagePlaceHolderVisible = true;
                    }
                });
            }
        }

        /// <summary>
        /// Gets the profile club selected command.
        /// </summary>
        /// <value>The profile club selected command.</value>
        public ICommand ProfileClubSelectedCommand {
            get {
                return new CustomCommand<GenericListClass>(async (obj) =>
                {
                    Dialog.DisplayLoader("Club ophalen...", true);
                    dynamic responseClub = await APIService.Execute(obj.Id, APIMethods.GetClubDetail);

                    Club clubDetail = responseClub;
                    if (clubDetail != null)
                    {
                        string logoSource = await APIService.GetLogo(clubDetail.Id);
                        await Navigation.NavigateTo("ClubDetailViewModel", new object[]{clubDetail, logoSource});
                        Dialog.DisplayLoader("Club ophalen...", false);
                    }
                    else {
                        Dialog.DisplayLoader("Club ophalen...", false);
                        Dialog.DisplayAlert("Fout", "Deze club bestaat niet meer!");
                    }
                });
            }
        }

        /// <summary>
        /// Gets the club selected command.
        /// </summary>
        /// <value>The club selected command.</value>
        public ICommand ClubSelectedCommand {
            get {
                return new CustomCommand<Club>(async (obj) =>
                {
                    Dialog.DisplayLoader("Club ophalen...", true);
                    dynamic responseClub = await APIService.Execute(obj.Id, APIMethods.GetClubDetail);

                    Club clubDetail = responseClub;
                    if (clubDetail != null)
                    {
                        string logoSource = await APIService.GetLogo(clubDetail.Id);
                        await Navigation.NavigateTo("ClubDetailViewModel", new object[]{clubDetail, logoSource});
                    }
                    else
                    {
                        Dialog.DisplayAlert("Fout!", "Er liep iets mis bij het ophalen van de club!");
                    }
                    Dialog.DisplayLoader("Club ophalen...", false);
                });
            }
        }

        /// <summary>
        /// Gets the open favorites command.
        /// </summary>
        /// <value>The open favorites command.</value>
        public ICommand OpenFavoritesCommand {
            get {
                return new CustomCommand(async () =>
                {
                    await Navigation.NavigateTo("FavoritesViewModel", new object[] { _allFavorites, _allClubs, _allPools, _fetchedClubs, _fetchedClubFavorites, _selectedFavorites, MenuItemsEnum.Wedstrijdkalender, _user });
                });
            }
        }

        /// <summary>
        /// Gets the current page changed command.
        /// </summary>
        /// <value>The current page changed command.</value>
        public ICommand CurrentPageChangedCommand {
            get {
                return new CustomCommand<MenuItemsEnum>((MenuItemsEnum page) =>
                {
                    TabTitle = page.ToString();
                    PageTitle = page.ToString();
                });
            }
        }

        /// <summary>
        /// Gets the selected pool command.
        /// </summary>
        /// <value>The selected pool command.</value>
        public ICommand SelectedPoolCommand {
            get {
                return new CustomCommand<GenericListClass>(async (obj) =>
                {
                    Dialog.DisplayLoader("Rangschikking ophalen...", true);
                    Logger.Log(obj.Name);
                    Pool poolToPass = null;
                    switch (obj.Type)
                    {
                        case FavType.Reeks:
                            dynamic responsePool = await APIService.Execute(obj.Id, APIMethods.GetPoolDetail);
                            poolToPass = responsePool;
                            break;
                        case FavType.Team:
                            dynamic responseTeam = await APIService.Execute(obj.Id, APIMethods.GetTeamDetail);
                            Team team = responseTeam;
                            if (team != null && team.Pools != null)
                            {
                                poolToPass = team.Pools.FirstOrDefault();
                            }
                            break;
                    }
                    await Navigation.NavigateTo("RankingViewModel", new object[] { poolToPass });
                    Dialog.DisplayLoader("Rangschikking ophalen...", false);
                });
            }
        }

        /// <summary>
        /// Gets the open mail command.
        /// </summary>
        /// <value>The open mail command.</value>
        public ICommand OpenMailCommand {
            get {
                return new CustomCommand<string>((string obj) =>
                {
                    try
                    {
                        if (!obj.ToUpper().Equals("GEEN INFORMATIE GEVONDEN.")) {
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

        /// <summary>
        /// Gets the open phone command.
        /// </summary>
        /// <value>The open phone command.</value>
        public ICommand OpenPhoneCommand {
            get {
                return new CustomCommand<string>((string obj) =>
                {
                    try
                    {
                        if (DeviceService.GetOS() == OperatingSystems.Android)
                        {
                            if (!obj.ToUpper().Equals("GEEN INFORMATIE GEVONDEN."))
                            {
                                DeviceService.OpenURI("tel:" + obj);
                            }
                        }
                        else {
                            if (!obj.ToUpper().Equals("GEEN INFORMATIE GEVONDEN."))
                            {
                                DeviceService.OpenURI("tel://" +obj.Replace(" ", string.Empty));
                            }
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
        /// Gets the open instagram command.
        /// </summary>
        /// <value>The open instagram command.</value>
        public ICommand OpenInstagramCommand {
            get {
                return new CustomCommand(() =>
                {
                    try
                    {
                        DeviceService.OpenURI(INSTAGRAM_URL);
                    }
                    catch (Exception)
                    {
                        DeviceService.OpenURI(INSTAGRAM_URL);
                    }
                });
            }
        }

        /// <summary>
        /// Gets the open facebook command.
        /// </summary>
        /// <value>The open facebook command.</value>
        public ICommand OpenFacebookCommand {
            get {
                return new CustomCommand(() =>
                {
                    try
                    {
                        DeviceService.OpenURI(FB_URL);
                    }
                    catch (Exception)
                    {
                        DeviceService.OpenURI(FB_WEB_URL);
                    }
                });
            }
        }

        /// <summary>
        /// Gets the open twitter command.
        /// </summary>
        /// <value>The open twitter command.</value>
        public ICommand OpenTwitterCommand {
            get {
                return new CustomCommand(() =>
                {
                    try
                    {
                        DeviceService.OpenURI(TWITTER_URL);
                    }
                    catch (Exception)
                    {
                        DeviceService.OpenURI(TWITTER_WEB_URL);
                    }
                });
            }
        }


        /// <summary>
        /// Gets the open site command.
        /// </summary>
        /// <value>The open site command.</value>
        public ICommand OpenSiteCommand {
            get {
                return new CustomCommand<string>((string obj) =>
                {
                    try
                    {
                        DeviceService.OpenURI(obj);
                    }
                    catch (Exception e)
                    {
                        Logger.Log(e.ToString());
                    }
                });
            }
        }

        /// <summary>
        /// Gets the open you tube command.
        /// </summary>
        /// <value>The open you tube command.</value>
        public ICommand OpenYouTubeCommand {
            get {
                return new CustomCommand(() => {
                    try
                    {
                        DeviceService.OpenURI(YOUTUBE_URL);
                    }
                    catch (Exception)
                    {
                        DeviceService.OpenURI(YOUTUBE_WEB_URL);
                    }
                });
            }
        }
        /// <summary>
        /// Gets the selected address command.
        /// </summary>
        /// <value>The selected address command.</value>
        public ICommand SelectedAddressCommand
        {
            get
            {
                return new CustomCommand<string>(async (string obj) => {
                    if (!obj.ToUpper().Equals("GEEN INFORMATIE GEVONDEN."))
                    {
                        Dialog.DisplayLoader("Locatie ophalen...",true);
                        var coordinates = await GeoCoderService.GetCoordinates(obj);
                        MapsService.OpenMaps(coordinates.Item1, coordinates.Item2);
                        Dialog.DisplayLoader("Locatie ophalen...", false);
                    }
                });
            }
        }

        /// <summary>
        /// Gets the add dorrezo number command.
        /// </summary>
        /// <value>The add dorrezo number command.</value>
        public ICommand AddDorrezoNumberCommand {
            get {
                return new CustomCommand(async () =>
                {
                    string title = "Vul uw Sportbond lidnummer in";
                    string message = "Sportbond leden krijgen toegang tot extra informatie indien ze hun Sportbond lidnummer toevoegen aan hun profiel.";
                    string result = await Dialog.DisplayInputAlert(title, message, "Sportbond lidnummer", false, true);
                    Dialog.DisplayLoader("Lidnummer controleren...", true);
                    if (!string.IsNullOrEmpty(result))
                    {
                        bool wasLinked = await APIService.LinkAccount(result);
                        if (wasLinked)
                        {
                            UserInfo updatedUser = await APIService.GetUser();
                            _relationDetails = await APIService.GetUserRelationDetails(updatedUser.RelationGuid);
                            if (_relationDetails != null)
                            {
                                Preferences.Set("DORREZO_NUMBER_ENTERED", true);
                                Preferences.Set("DORREZO_NUMBER", result);
                                Preferences.Set("DORREZO_GUID_KEY", updatedUser.RelationGuid);
                                IsExtraInfoVisible = true;
                                UserNrInfo = Preferences.Get("DORREZO_NUMBER", "");
                                GetUserClubs();
                                Dialog.DisplayLoader("Lidnummer controleren...", false);
                            }
                            else
                            {
                                Dialog.DisplayLoader("Lidnummer controleren...", false);
                                Dialog.DisplayAlert("Fout!", "Dit Sportbond lidnummer bestaat niet! Gelieve een ander in te vullen.");
                            }
                        }
                        else
                        {
                            Dialog.DisplayLoader("Lidnummer controleren...", false);
                            Dialog.DisplayAlert("Fout!", "Er liep iets mis bij het ophalen van de relatiegegevens! Gelieve een ander lidnummer in te vullen.");
                        }
                    }
                    else
                    {
                        Dialog.DisplayLoader("Lidnummer controleren...", false);
                    }
                });
            }
        }

        /// <summary>
        /// Gets the open history command.
        /// </summary>
        /// <value>The open history command.</value>
        public ICommand OpenHistoryCommand {
            get {
                return new CustomCommand(async () =>
                {
                    RelationDetail detail = await APIService.GetUserRelationDetails(Preferences.Get("DORREZO_GUID_KEY", ""));
                    if (detail == null)
                    {
                        Dialog.DisplayAlert("Fout!", "Er liep iets mis bij het ophalen van de relatiegegevens!");
                        return;
                    }
                    HistoryGenericClass historyObject = new HistoryGenericClass { MemberNr = detail.MemberNr, BirthDate = detail.BirthDate, Category = detail.Category, CurrentClubMembershipHistory = detail.CurrentClubMembershipHistory, CurrentClubs = detail.CurrentClubs, CurrentClubsMembershipHistories = detail.CurrentClubsMembershipHistories, CurrentClubStamNumbers = detail.CurrentClubStamNumbers, FirstName = detail.FirstName, Gender = detail.Gender, LastName = detail.LastName, PreviousClubsMembershipHistories = detail.PreviousClubsMembershipHistories, RelationGuid = detail.RelationGuid, RelationKey = detail.RelationKey, RelationType = detail.RelationType, Teams = detail.Teams };
                    await Navigation.NavigateTo("HistoryViewModel", new object[] { historyObject });
                });
            }
        }

        /// <summary>
        /// Gets the date changed command.
        /// </summary>
        /// <value>The date changed command.</value>
        public ICommand DateChangedCommand {
            get {
                return new CustomCommand<Tuple<bool, DateTime>>((Tuple<bool, DateTime> obj) =>
                {
                    Logger.Log("CHANGE LISTSOURCE IN DATECHANGED COMMAND");
                    if (obj.Item1)
                    {
                        ChangeListSourceFromDatePicker(obj.Item2);
                    }
                });
            }
        }

        /// <summary>
        /// Gets the go to blog detail command.
        /// </summary>
        /// <value>The go to blog detail command.</value>
        public ICommand GoToBlogDetailCommand {
            get {
                return new CustomCommand<ApiItem>(async (ApiItem item) =>
                {
                    Dialog.DisplayLoader("Item ophalen...", true);
                    ApiItem itemToPass;

                    if (item.ItemType == ApiItemType.Blog)
                    {
                        dynamic responseBlogItem = await APIService.Execute(item.ID, APIMethods.GetBlogItemDetail);
                        BlogItem blogDetail = responseBlogItem;
                        itemToPass = blogDetail == null ? null : new ApiItem { Title = blogDetail.title, Category = blogDetail.category_url, Image = blogDetail.image, Text = blogDetail.text, ItemType = ApiItemType.Blog, PublishedOn = blogDetail.publish_on };
                    }
                    else
                    {
                        dynamic responseEventItem = await APIService.Execute(item.ID, APIMethods.GetEventItemDetail);
                        EventItem eventDetail = responseEventItem;
                        itemToPass = eventDetail == null ? null : new ApiItem { Title = eventDetail.title, Category = eventDetail.category_url, Image = eventDetail.image, Text = eventDetail.text, ItemType = ApiItemType.Event, StartsOn = eventDetail.starts_on, EndsOn = eventDetail.ends_on, Location = "Locatie: \n" + eventDetail.location.CheckNull() };
                    }

                    if (itemToPass != null)
                        await Navigation.NavigateTo("BlogItemDetailViewModel", new object[] { itemToPass });
                    else
                        Dialog.DisplayAlert("Fout!", "Er liep iets mis bij het ophalen van het item!");
                    Dialog.DisplayLoader("Item ophalen...", false);
                });
            }
        }

        /// <summary>
        /// Gets the go to blog category command.
        /// </summary>
        /// <value>The go to blog category command.</value>
        public ICommand GoToBlogCategoryCommand {
            get {
                return new CustomCommand<ApiItem>(async (ApiItem item) =>
                {
                    await ChangeBlogListSource(0, item.Generic);
                    Logger.Log("Blog list count: " + BlogListSource.Count.ToString());
                    Logger.Log("Event list count: " + AgendaListSource.Count.ToString());
                });
            }
        }

        /// <summary>
        /// Gets the open category filter command.
        /// </summary>
        /// <value>The open category filter command.</value>
        public ICommand OpenCategoryFilterCommand {
            get {
                return new CustomCommand(async () =>
                {
                    //Filter is clicked, but it was already active, so reset list and return
                    if (_isBlogFilterActive)
                    {
                        BlogListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Blog));
                        _isBlogFilterActive = false;
                        // The restored list is the first page again, so "MEER NIEUWS" goes on from page 2.
                        _currentPage = 1;
                        MoreNewsButtonVisible = true;
                        FilterIconSource = "filterempty.png";
                        Logger.Log("Blog list count after message refresh: " + BlogListSource.Count.ToString());
                    }
                    else 
                    {
                        await Navigation.NavigateModalTo("CategoryFilterViewModel", new object[] { true, _isBlogFilterActive });
                    }
                });
            }
        }

        /// <summary>
        /// Gets the open event category filter command.
        /// </summary>
        /// <value>The open event category filter command.</value>
        public ICommand OpenEventCategoryFilterCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    if (_isAgendaFilterActive)
                    {
                        AgendaListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Event));
                        _isAgendaFilterActive = false;
                        AgendaFilterIconSource = "filterempty.png";
                        Logger.Log("Event list count after message refresh: " + AgendaListSource.Count.ToString());
                    }
                    else
                    {
                        await Navigation.NavigateModalTo("CategoryFilterViewModel", new object[] { false, _isAgendaFilterActive });
                    }
                });
            }
        }

        /// <summary>
        /// Gets the get more news command.
        /// </summary>
        /// <value>The get more news command.</value>
        public ICommand GetMoreNewsCommand {
            get {
                return new CustomCommand(async () =>
                {
                    int page = _currentPage + 1;
                    await ChangeBlogListSource(page, null);
                    _currentPage++;
                    Logger.Log("Blog list count after pushing get more button: " + BlogListSource.Count.ToString());
                    Logger.Log("Event list count: after pushing get more button:" + AgendaListSource.Count.ToString());
                });
            }
        }

        /// <summary>
        /// Gets the go to overview events command.
        /// </summary>
        /// <value>The go to overview events command.</value>
        public ICommand GoToOverviewEventsCommand {
            get {
                return new CustomCommand(() =>
                {
                    MoreEventsButtonVisible = false;
                    IsAgendaVisible = false;
                    IsAgendaLoading = true;
                    AgendaListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Event));
                    IsAgendaVisible = true;
                    IsAgendaLoading = false;
                    Logger.Log("Blog list count after pushing get more button: " + BlogListSource.Count.ToString());
                    Logger.Log("Event list count: after pushing get more button:" + AgendaListSource.Count.ToString());
                });
            }
        }

        /// <summary>
        /// Gets the more tab item selected command.
        /// </summary>
        /// <value>The more tab item selected command.</value>
        public ICommand MoreTabItemSelectedCommand {
            get {
                return new CustomCommand<Object>(async (object selectedPage) =>
                {
                    Logger.Log(selectedPage.ToString());
                    switch (((MoreTabItem)selectedPage).Title)
                    {
                        case MenuItemsEnum.Agenda:
                            {
                                await Navigation.NavigateTo("AgendaViewModel", new object[] { _agendaList });
                                break;
                            }
                        case MenuItemsEnum.Profiel:
                            {
                                Dialog.DisplayLoader("Profiel ophalen...", true);
                                UserInfo user = await APIService.GetUser();
                                if (user == null)
                                {
                                    user = new UserInfo();
                                }
                                await Navigation.NavigateTo("ProfileViewModel", new object[] { _allFavorites, _allClubs, _allPools, _fetchedClubs, _fetchedClubFavorites, _selectedFavorites, MenuItemsEnum.Profiel, user });
                                Dialog.DisplayLoader("Profiel ophalen...", false);
                                break;
                            }
                        case MenuItemsEnum.Instellingen:
                            {
                                Dialog.DisplayLoader("Instellingen ophalen...", true);
                                await Navigation.NavigateTo("SettingsViewModel", new object[] { _selectedFavorites });
                                break;
                            }

                        case MenuItemsEnum.Contact:
                            await Navigation.NavigateTo("ContactViewModel", System.Array.Empty<object>());
                            break;
                        default:
                            break;
                    }

                });
            }
        }

        /// <summary>
        /// Gets the open date picker command.
        /// </summary>
        /// <value>The open date picker command.</value>
        public ICommand OpenDatePickerCommand
        {
            get
            {
                return new CustomCommand(() =>
                {
                    Logger.Log("Hello from dp");
                    MessagingCenter.Send(new OpenDatePickerMessage(),"Open Date Picker");
                });
            }
        }

        /// <summary>
        /// Gets the edit profile command.
        /// </summary>
        /// <value>The edit profile command.</value>
        public ICommand EditProfileCommand {
            get {
                return new CustomCommand(async () =>
                {
                    Logger.Log("Hello from profile");
                    if (Preferences.Get("HAS_LOGGED_ON_KEY", false))
                    {
                        ProfileObject profile = new ProfileObject
                        {
                            Email = UserEmail,
                            Weight = UserWeightInfo,
                            Position = UserPosInfo,
                            Length = UserLengthInfo,
                            Username = UserName,
                            IssGuid = _user.IssGuid,
                            Prename = _user.Firstname,
                            Surname = _user.Lastname
                        };
                        await Navigation.NavigateModalTo("EditProfileViewModel", new object[] { profile });
                    }
                    else {
                        await Navigation.NavigateTo("LoginViewModel", new object[] { true });
                    }
                });
            }
        }

        /// <summary>
        /// Gets the pushes enabled command.
        /// </summary>
        /// <value>The pushes enabled command.</value>
        public ICommand PushesEnabledCommand {
            get {
                return new CustomCommand <bool>((bool isEnabled) => {
                    Logger.Log("pushes enabled: " + isEnabled.ToString());
                    Preferences.Set("PUSHES_ENABLED_KEY", isEnabled);
                });
            }
        }

        /// <summary>
        /// Handles the <see cref="E:EnteredResult" /> event.
        /// </summary>
        /// <param name="obj">The <see cref="ResultEnteredMessage"/> instance containing the event data.</param>
        private void OnEnteredResult(ResultEnteredMessage obj)
        {
            if (obj != null)
            {
                ObservableCollection<Game> tempGames = new ObservableCollection<Game>(_allGames.Where(x => x.Date.Equals(obj.EditedGame.Date)).ToList());
                Game editedGame = tempGames.FirstOrDefault(x => x.Id == obj.EditedGame.Id);
                if (editedGame != null)
                {
                    editedGame.Result = obj.EditedGame.Result;
                    _allTodayGames = new ObservableCollection<Game>(tempGames.OrderBy(x => x.StartTime.ToDouble()));
                    ObservableCollection<CarouselItem> newList = new ObservableCollection<CarouselItem>
                    {
                        new CarouselItem {
                            Games = _allTodayGames,
                            SelectedDate = _newDayToShow
                        }
                    };
                    CarouselItems = new ObservableCollection<CarouselItem>(newList);
                }
            }
        }

        /// <summary>
        /// Fills the current and previous club lists of the user.
        /// </summary>
        private void GetUserClubs()
        {
            List<MemberShipHistory> currentHistories = _relationDetails.CurrentClubsMembershipHistories;
            List<GenericListClass> currentClubs = new List<GenericListClass>();
            foreach (MemberShipHistory history in currentHistories)
            {
                GenericListClass club = new GenericListClass { Name = history.ClubName, Id = history.ClubId };
                currentClubs.Add(club);
            }
            CurrentClubList = new ObservableCollection<GenericListClass>(currentClubs);
            GroupedClubList<GenericListClass> currentGroup = new GroupedClubList<GenericListClass> { Title = "Mijn huidige clubs." };
            foreach (GenericListClass club in CurrentClubList)
            {
                currentGroup.Add(club);
            }
            ClubsGroupedSource.Add(currentGroup);

            List<MemberShipHistory> previousHistories = _relationDetails.PreviousClubsMembershipHistories;
            List<GenericListClass> previousClubs = new List<GenericListClass>();
            foreach (MemberShipHistory history in previousHistories)
            {
                if (!previousClubs.Select(x => x.Name).Contains(history.ClubName))
                {
                    GenericListClass club = new GenericListClass { Name = history.ClubName, Id = history.ClubId };
                    previousClubs.Add(club);
                }
            }
            PreviousClubList = new ObservableCollection<GenericListClass>(previousClubs);
            GroupedClubList<GenericListClass> previousGroup = new GroupedClubList<GenericListClass> { Title = "Mijn vorige clubs." };
            foreach (GenericListClass club in PreviousClubList)
            {
                previousGroup.Add(club);
            }
            ClubsGroupedSource.Add(previousGroup);
        }

        /// <summary>
        /// Gets the profile take picture command.
        /// </summary>
        /// <value>The profile take picture command.</value>
        public ICommand ProfileTakePicCommand {
            get {
                return new CustomCommand(async () =>
                {
                    CameraOptions option = await Dialog.OpenCameraOptionsChooser("Neem een foto" ,"Wil je een foto kiezen uit je bibliotheek, of er een nemen met je camera?", "Neem een foto", "Kies een foto", "Annuleer");
                    if (option == CameraOptions.PickPhoto)
                    {
                        var file = await Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
                        {
                            CompressionQuality = 92,
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small
                        });

                        if (file != null)
                        {
                            ProfilePicSource = file.Path;
                        }
                    }
                    else if (option == CameraOptions.TakePhoto)
                    {
                        var file = await Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
                        {
                            CompressionQuality = 92,
                            PhotoSize = Plugin.Media.Abstractions.PhotoSize.Small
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
        /// Gets the go to favorites from profile command.
        /// </summary>
        /// <value>The go to favorites from profile command.</value>
        public ICommand GoToFavoritesFromProfileCommand {
            get {
                return new CustomCommand(async () =>
                {
                    await Navigation.NavigateTo("FavoritesViewModel", new object[] { _allFavorites, _allClubs, _allPools, _fetchedClubs, _fetchedClubFavorites, _selectedFavorites, MenuItemsEnum.Profiel, _user });
                }); ;
            }
        }

        /// <summary>
        /// Gets the refresh blog list command.
        /// </summary>
        /// <value>The refresh blog list command.</value>
        public ICommand RefreshBlogListCommand {
            get {
                return new CustomCommand(async () =>
                {
                    IsRefreshingBlogList = true;
                    _blogList.Clear();
                    dynamic responseItems = await APIService.Execute(string.Empty, APIMethods.GetBlogItems);
                    _blogList = new ObservableCollection<BlogItem>(responseItems);
                    _currentPage = 1;
                    BlogListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Blog));
                    IsRefreshingBlogList = false;
                });
            }
        }

        /// <summary>
        /// Gets the refresh agenda list command.
        /// </summary>
        /// <value>The refresh agenda list command.</value>
        public ICommand RefreshAgendaListCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    IsRefreshingAgendaList = true;
                    _agendaList.Clear();
                    dynamic responseItems = await APIService.Execute(string.Empty, APIMethods.GetEventItems);
                    _agendaList = new ObservableCollection<EventItem>(responseItems);
                    AgendaListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Event));
                    IsRefreshingAgendaList = false;
                });
            }
        }

        /// <summary>
        /// Gets the refresh calendar list command.
        /// </summary>
        /// <value>The refresh calendar list command.</value>
        public ICommand RefreshCalendarListCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    IsRefreshingCalendarList = true;
                    await RefreshCalendar();
                    IsRefreshingCalendarList = false;
                });
            }
        }

        #region onesignal


        private  void UpdateOneSignalTag(Favorite item) {
            if (item != null)
            {

                bool isTagEnabled = SettingsFavoritesSource.Where(x => x.Favorite.Name.Equals(item.Name)).FirstOrDefault().IsPushEnabled;
                string prefix = string.Empty;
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
                if (isTagEnabled)
                {
                    OneSignalService.AddTag(prefix + item.Id);


                }
                else {
                    OneSignalService.RemoveTag(prefix + item.Id);
                }
            }

        }
        #endregion
        /// <summary>
        /// Gets the logout command.
        /// </summary>
        /// <value>The logout command.</value>
        public ICommand LogoutCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    _user = null;
                    Dialog.DisplayLoader("Uitloggen...", true);
                    Preferences.Clear();
                    SecureStorage.Remove("PASSWORD_KEY");
                    await Navigation.NavigateTo("LoginViewModel", new object[] { false });
                    Navigation.ClearBackStack();
                    Dialog.DisplayLoader("Uitloggen...", false);
                });
            }
        }
        #endregion
    }
}
