using System.Net;
using VelriBex.Core.Extensions;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using VelriBex.Core.Model.Enum;

namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Detail of one news item or event, shown by ItemDetailView.
    /// </summary>
    public class BlogItemDetailViewModel : BaseViewModel
    {
        #region Fields

        private string _titleImageSource;
        private double _imageHeight;
        private string _titleText;
        private string _dateText;
        private string _writtenByText;
        private string _eventLocation;
        private bool _isEvent;
        private string _contentSource;

        #endregion

        #region Properties

        /// <summary>
        /// The item's image, or the placeholder when it has none.
        /// </summary>
        public string TitleImageSource {
            get { return _titleImageSource; }
            set {
                _titleImageSource = value;
                OnPropertyChanged(nameof(TitleImageSource));
            }
        }

        /// <summary>
        /// The height of the title image.
        /// </summary>
        public double ImageHeight {
            get { return _imageHeight; }
            set {
                _imageHeight = value;
                OnPropertyChanged(nameof(ImageHeight));
            }
        }

        /// <summary>
        /// The title, with HTML entities decoded.
        /// </summary>
        public string TitleText {
            get { return _titleText; }
            set {
                _titleText = value;
                OnPropertyChanged(nameof(TitleText));
            }
        }

        /// <summary>
        /// An event's start (through its end), or a news item's publication date.
        /// </summary>
        public string DateText {
            get { return _dateText; }
            set {
                _dateText = value;
                OnPropertyChanged(nameof(DateText));
            }
        }

        /// <summary>
        /// The line under the image: the category the item was posted in.
        /// </summary>
        public string WrittenByText {
            get { return _writtenByText; }
            set {
                _writtenByText = value;
                OnPropertyChanged(nameof(WrittenByText));
            }
        }

        /// <summary>
        /// An event's location line.
        /// </summary>
        public string EventLocation {
            get { return _eventLocation; }
            set {
                _eventLocation = value;
                OnPropertyChanged(nameof(EventLocation));
            }
        }

        /// <summary>
        /// Whether the item is an event, which shows the location.
        /// </summary>
        public bool IsEvent {
            get { return _isEvent; }
            set {
                _isEvent = value;
                OnPropertyChanged(nameof(IsEvent));
            }
        }

        /// <summary>
        /// The HTML body.
        /// </summary>
        public string ContentSource {
            get { return _contentSource; }
            set {
                _contentSource = value;
                OnPropertyChanged(nameof(ContentSource));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Fills the view from the item built by the news or agenda list: events carry StartsOn,
        /// EndsOn and Location, news items PublishedOn.
        /// </summary>
        public BlogItemDetailViewModel(ApiItem item)
        {
            IsEvent = item.ItemType == ApiItemType.Event;
            PageTitle = IsEvent ? "Agenda" : "Nieuws";
            ImageHeight = 250;
            // Events and news items keep their images in different folders.
            TitleImageSource = string.IsNullOrEmpty(item.Image)
                ? "clubDetail.png"
                : (IsEvent ? Constants.ApiResources.EventApiImageBaseUrl : Constants.ApiResources.BlogApiImageBaseUrl) + item.Image;
            TitleText = WebUtility.HtmlDecode(item.Title);

            // The same date rules as the list rows: "dd MMMMM yyyy", an event "tot en met" its end.
            if (IsEvent)
            {
                DateText = item.StartsOn != null ? item.StartsOn.UnixTimeStampToDateTime().ToString("dd MMMMM yyyy") : "Onbekend";
                if (item.EndsOn != null)
                {
                    DateText += " tot en met " + item.EndsOn.UnixTimeStampToDateTime().ToString("dd MMMMM yyyy");
                }
            }
            else
            {
                DateText = item.PublishedOn.UnixTimeStampToDateTime().ToString("dd MMMMM yyyy");
            }

            WrittenByText = "Geplaatst in " + item.Category.CheckNull();
            EventLocation = item.Location;
            ContentSource = item.Text;
        }

        #endregion
    }
}
