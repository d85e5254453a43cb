using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Android.Content;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Views;
using VelriBex.Controls;
using VelriBex.Core.Model;
using VelriBex.Droid.CarouselViewImpl;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ExtendedCarouselView), typeof(ExtendedCarouselViewRenderer))]

namespace VelriBex.Droid.CarouselViewImpl
{
    /// <summary>
    /// Shows the items of an ExtendedCarouselView as pages to swipe through: one CarouselItemFragment
    /// per CarouselItem, holding the ItemTemplate content bound to that item. A new ItemsSource opens
    /// on its middle page (the calendar's day between yesterday and tomorrow). A swipe executes
    /// PageChangedCommand with NeedsToUpdate true; a page change caused by the list itself (an item
    /// inserted before the shown page moves it) with NeedsToUpdate false, so the view model only
    /// follows the shown date.
    /// </summary>
    public class ExtendedCarouselViewRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<ExtendedCarouselView, ViewPager>
    {
        private ObservableCollection<CarouselItem> _items;
        private bool _isUpdatingItems;

        public ExtendedCarouselViewRenderer(Context context) : base(context)
        {
        }

        /// <summary>
        /// The template content of the page shown, null when there is none.
        /// </summary>
        public Xamarin.Forms.View CurrentPage =>
            ((Control?.CurrentObject as CarouselItemFragment)?.NativeView?.Tag as CarouselPageContent)?.Content;

        protected override void OnElementChanged(ElementChangedEventArgs<ExtendedCarouselView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null && Control == null)
            {
                var pager = new ViewPager(Context);
                pager.PageSelected += OnPageSelected;
                SetNativeControl(pager);
            }

            if (e.NewElement != null)
            {
                SetItems(e.NewElement.ItemsSource);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == ExtendedCarouselView.ItemsSourceProperty.PropertyName
                || e.PropertyName == ExtendedCarouselView.ItemTemplateProperty.PropertyName)
            {
                SetItems(Element.ItemsSource);
            }
        }

        private void SetItems(ObservableCollection<CarouselItem> items)
        {
            if (_items != null)
            {
                _items.CollectionChanged -= OnItemsChanged;
            }
            _items = items;
            if (_items != null)
            {
                _items.CollectionChanged += OnItemsChanged;
            }

            var wasUpdating = _isUpdatingItems;
            _isUpdatingItems = true;
            var adapter = new CarouselPagerAdapter(((AppCompatActivity)Context).SupportFragmentManager, this);
            Control.Adapter = adapter;
            Control.SetCurrentItem(adapter.Count / 2, false);
            _isUpdatingItems = wasUpdating;
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var wasUpdating = _isUpdatingItems;
            _isUpdatingItems = true;
            Control.Adapter.NotifyDataSetChanged();
            _isUpdatingItems = wasUpdating;
        }

        private void OnPageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            var parameter = new CarouselItemChangedParameterModel
            {
                PageIndex = e.Position,
                NeedsToUpdate = !_isUpdatingItems
            };
            var command = Element?.PageChangedCommand;
            if (command != null && command.CanExecute(parameter))
            {
                command.Execute(parameter);
            }
        }

        /// <summary>
        /// Builds a page: the template's content bound to the item, given the carousel as parent so it
        /// finds the page's resources, and rendered.
        /// </summary>
        private CarouselItemFragment CreatePage(CarouselItem item)
        {
            var content = (Xamarin.Forms.View)Element.ItemTemplate.CreateContent();
            content.BindingContext = item;
            content.Parent = Element;
            Platform.Render(content, Context);

            return new CarouselItemFragment
            {
                NativeView = new FormsViewGroup(Context) { Tag = new CarouselPageContent(content, item) }
            };
        }

        private class CarouselPagerAdapter : FragmentStatePagerAdapter
        {
            private readonly ExtendedCarouselViewRenderer _renderer;

            public CarouselPagerAdapter(FragmentManager fragmentManager, ExtendedCarouselViewRenderer renderer)
                : base(fragmentManager)
            {
                _renderer = renderer;
            }

            public override int Count => _renderer.Element?.ItemTemplate == null ? 0 : _renderer._items?.Count ?? 0;

            public override Fragment GetItem(int position)
            {
                return _renderer.CreatePage(_renderer._items[position]);
            }

            /// <summary>
            /// Where the page's item is in the list now; PositionNone once it was removed.
            /// </summary>
            public override int GetItemPosition(Java.Lang.Object @object)
            {
                var item = ((CarouselPageContent)((CarouselItemFragment)@object).NativeView.Tag).Item;
                var index = _renderer._items?.IndexOf(item) ?? -1;
                return index < 0 ? PositionNone : index;
            }

            public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
            {
                base.DestroyItem(container, position, @object);
                @object.Dispose();
            }
        }

        /// <summary>
        /// Kept in the page's Tag; disposing it detaches the content from the carousel.
        /// </summary>
        private class CarouselPageContent : Java.Lang.Object
        {
            public CarouselPageContent(Xamarin.Forms.View content, CarouselItem item)
            {
                Content = content;
                Item = item;
            }

            public Xamarin.Forms.View Content { get; private set; }

            public CarouselItem Item { get; }

            protected override void Dispose(bool disposing)
            {
                if (Content != null)
                {
                    Content.Parent = null;
                    Content = null;
                }
                base.Dispose(disposing);
            }
        }
    }
}
