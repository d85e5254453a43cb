/*
 * Shows a list of agenda events and lets the view switch between the full list and a single
 * category. The events given to the constructor are kept in _agendaList, and FillApiLists turns
 * them into display items sorted by start time. Category views are fetched from the API in
 * ChangeBlogListSource, and every change replaces AgendaListSource wholesale. A category comes
 * either from tapping an item's category or from the filter page, whose result arrives as a
 * "Refresh Agenda" message. The filter icon and _isAgendaFilterActive record whether the filter
 * page chose the current list. Pull-to-refresh reloads the whole list from the API.
 */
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
using VelriBex.Core.Model.API.Wijs;
using VelriBex.Core.Model.Enum;
using Xamarin.Forms;

namespace VelriBex.Core.ViewModels
{

    public class AgendaViewModel : BaseViewModel
    {
        #region Viewmodel functions

        /// <summary>
        /// Set true for the duration of RefreshAgendaListCommand's API call and false after it
        /// returns.
        /// </summary>
        private bool _isRefreshingAgendaList;
        public bool IsRefreshingAgendaList
        {
            get { return _isRefreshingAgendaList; }
            set
            {
                _isRefreshingAgendaList = value;
                OnPropertyChanged(nameof(IsRefreshingAgendaList));
            }
        }

        private string _agendaFilterIconSource;
        public string AgendaFilterIconSource
        {
            get { return _agendaFilterIconSource; }
            set
            {
                _agendaFilterIconSource = value;
                OnPropertyChanged(nameof(AgendaFilterIconSource));
            }
        }

        private bool _moreEventsButtonVisible;
        public bool MoreEventsButtonVisible
        {
            get { return _moreEventsButtonVisible; }
            set
            {
                _moreEventsButtonVisible = value;
                OnPropertyChanged(nameof(MoreEventsButtonVisible));
            }
        }

        private string _moreEventsButtonText;
        public string MoreEventsButtonText
        {
            get { return _moreEventsButtonText; }
            set
            {
                _moreEventsButtonText = value;
                OnPropertyChanged(nameof(MoreEventsButtonText));
            }
        }

        /// <summary>
        /// Every change assigns a new collection instead of editing this one in place, so each
        /// change goes through the setter and raises a property change.
        /// </summary>
        private ObservableCollection<ApiItem> _agendaListSource;//items that are listed in view
        public ObservableCollection<ApiItem> AgendaListSource
        {
            get
            {
                return _agendaListSource;
            }
            set
            {
                _agendaListSource = value;
                OnPropertyChanged(nameof(AgendaListSource));
            }
        }

        private bool _isAgendaVisible;
        public bool IsAgendaVisible
        {
            get
            {
                return _isAgendaVisible;
            }
            set
            {
                _isAgendaVisible = value;
                OnPropertyChanged(nameof(IsAgendaVisible));
            }
        }
        private bool _isAgendaLoading;
        public bool IsAgendaLoading
        {
            get
            {
                return _isAgendaLoading;
            }
            set
            {
                _isAgendaLoading = value;
                OnPropertyChanged(nameof(IsAgendaLoading));
            }
        }

        /// <summary>
        /// Source for the unfiltered view. It starts as the caller's collection and is replaced by
        /// each refresh.
        /// </summary>
        private ObservableCollection<EventItem> _agendaList;//list with all items from api

        /// <summary>
        /// Set true only by OnAgendaRefreshed. It decides whether the filter button clears the
        /// filter or opens the filter page. Tapping a category on an item does not set it.
        /// </summary>
        private bool _isAgendaFilterActive;
        public AgendaViewModel(ObservableCollection<EventItem> agendaItems)
        {
            _agendaList = agendaItems;
            IsAgendaVisible = true;
            IsAgendaLoading = false;
            //set filter icon
            AgendaFilterIconSource = "filterempty.png";
            //fill view agendaitemslist
            AgendaListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Event));
            //handle when category filter returns 
            MessagingCenter.Subscribe<RefreshAgendaMessage>(this, "Refresh Agenda", OnAgendaRefreshed);
        }
        /// <summary>
        /// Loads page 0 of the category carried by the message, then marks the filter active so the
        /// next filter-button press restores the full list.
        /// </summary>
        private async void OnAgendaRefreshed(RefreshAgendaMessage obj)
        {
            // If obj.Item is null, ChangeBlogListSource leaves the list unchanged, but the lines
            // below still flag the filter as active and switch the icon.
            await ChangeBlogListSource(0, obj.Item);
            _isAgendaFilterActive = true;
            AgendaFilterIconSource = "filterfull.png";
            Logger.Log("Event list count after message refresh: " + AgendaListSource.Count);
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each read of this property builds a new command object, and the same holds for every
        /// command below.
        /// </summary>
        public ICommand GoToBlogDetailCommand
        {
            get
            {
                return new CustomCommand<ApiItem>(async item =>
                {
                    Dialog.DisplayLoader("Item ophalen...", true);
                    // Loads the full event by its URL, because list items only carry summary
                    // fields; null when it could not be fetched (no network).
                    EventItem eventItem = (EventItem)await APIService.Execute(item.ID, APIMethods.GetEventItemDetail);
                    // A null result hides the loader before the alert is shown, and the command
                    // stops without navigating.
                    if (eventItem == null)
                    {
                        Dialog.DisplayLoader("Item ophalen...", false);
                        Dialog.DisplayAlert("Fout!", "Er liep iets mis bij het ophalen van het item!");
                        return;
                    }
                    // The tapped list item is not reused; the detail page gets a fresh item built
                    // from the full event, with the location placed under a label line.
                    ApiItem detailItem = new ApiItem
                    {
                        Title = eventItem.title,
                        Category = eventItem.category_url,
                        Image = eventItem.image,
                        Text = eventItem.text,
                        ItemType = ApiItemType.Event,
                        StartsOn = eventItem.starts_on,
                        EndsOn = eventItem.ends_on,
                        Location = "Locatie: \n" + eventItem.location.CheckNull()
                    };
                    await Navigation.NavigateTo("BlogItemDetailViewModel", detailItem);
                    // The loader is hidden only after navigation has finished.
                    Dialog.DisplayLoader("Item ophalen...", false);
                });
            }
        }

        /// <summary>
        /// Shows the tapped item's category without setting _isAgendaFilterActive or the icon, so
        /// the filter button still opens the filter page afterwards.
        /// </summary>
        public ICommand GoToBlogCategoryCommand
        {
            get
            {
                return new CustomCommand<ApiItem>(async item =>
                {
                    await ChangeBlogListSource(0, item.Generic);
                    Logger.Log("Event list count: " + AgendaListSource.Count);
                });
            }
        }

        /// <summary>
        /// Restores the full list from the cached _agendaList without an API call and hides the
        /// more-events button that ChangeBlogListSource showed.
        /// </summary>
        public ICommand GoToOverviewEventsCommand
        {
            get
            {
                return new CustomCommand(() =>
                {
                    MoreEventsButtonVisible = false;
                    IsAgendaVisible = false;
                    IsAgendaLoading = true;
                    AgendaListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Event));
                    IsAgendaVisible = true;
                    IsAgendaLoading = false;
                    Logger.Log("Event list count: after pushing get more button:" + AgendaListSource.Count);
                });
            }
        }

        public ICommand OpenEventCategoryFilterCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    // Acts as a toggle. With a filter active, the press clears it locally;
                    // otherwise it opens the filter page modally and passes the flag, which is
                    // false on that branch.
                    if (_isAgendaFilterActive)
                    {
                        AgendaListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Event));
                        _isAgendaFilterActive = false;
                        Logger.Log("Event list count after message refresh: " + AgendaListSource.Count);
                        AgendaFilterIconSource = "filterempty.png";
                    }
                    else
                        await Navigation.NavigateModalTo("CategoryFilterViewModel", false, _isAgendaFilterActive);
                });
            }

        }

        public ICommand RefreshAgendaListCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    IsRefreshingAgendaList = true;
                    // Empties the collection currently held, which at first is the instance passed
                    // to the constructor, before the field is pointed at a new collection built
                    // from the API result.
                    _agendaList.Clear();

                    _agendaList = new
                            ObservableCollection<EventItem>((List<EventItem>)await APIService.Execute(string.Empty, APIMethods.GetEventItems));
                    // The refreshed list is shown unfiltered even if a category was on screen,
                    // while _isAgendaFilterActive and the icon keep their previous values.
                    AgendaListSource = new ObservableCollection<ApiItem>(FillApiLists(ApiItemType.Event));
                    IsRefreshingAgendaList = false;
                });
            }
        }
        #endregion Commands

        #region Methods
        /// <summary>
        /// Replaces the displayed list with the events of item.Id's category, mapped the same way
        /// as in FillApiLists and sorted by start time.
        /// </summary>
        private async Task ChangeBlogListSource(int page, GenericListClass item)
        {
            // A null item leaves the list and every visibility flag unchanged.
            if (item != null)
            {
                List<ApiItem> eventItems = new List<ApiItem>();
                //show loader
                IsAgendaVisible = false;
                IsAgendaLoading = true;
                // Shown whenever a category view is loaded, so GoToOverviewEventsCommand can take
                // the user back to the full list.
                MoreEventsButtonVisible = true;
                foreach (var eventItem in (List<EventItem>)await APIService.Execute(item.Id, APIMethods.GetEventItemsByCategory))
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
                        Generic = new GenericListClass
                        {
                            ApiItemType = ApiItemType.Event,
                            Id = eventItem.category_url
                        },
                        Image = eventItem.image
                    });
                }
                // The old collection is emptied first and then replaced by a new, sorted one; the
                // view follows the replacement through the setter.
                AgendaListSource.Clear();
                //order list by start date
                AgendaListSource = new ObservableCollection<ApiItem>(eventItems.OrderBy(x => x.StartsOn.UnixTimeStampToDateTime()));
                IsAgendaVisible = true;
                IsAgendaLoading = false;
            }
        }
        /// <summary>
        /// Maps every cached event to a display item of the given type. Each item's Generic carries
        /// its own category, so GoToBlogCategoryCommand can load that category when the item is
        /// tapped. An empty cache gives an empty list.
        /// </summary>
        private List<ApiItem> FillApiLists(ApiItemType type)
        {
            List<ApiItem> items = new List<ApiItem>();
            foreach (var item in _agendaList)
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
                    Generic = new GenericListClass
                    {
                        ApiItemType = type,
                        Id = item.category_url
                    },
                    Image = item.image
                });
            }
            // Sorts ascending by start time after converting each Unix timestamp. For example,
            // StartsOn values 1700086400 and 1700000000 come out with 1700000000 first. OrderBy is
            // stable, so equal start times keep the cache order.
            return new List<ApiItem>(items.OrderBy(x => x.StartsOn.UnixTimeStampToDateTime()));
        }
        #endregion Methods
    }
}
