using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;


namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RankingView : ContentPage
    {
        public RankingView()
        {
            InitializeComponent();

            // This keeps the tables in step when the device turns while the page is open.
            DeviceDisplay.MainDisplayInfoChanged += DeviceDisplay_MainDisplayInfoChanged;      

            NavigationPage.SetBackButtonTitle(this, string.Empty);
            On<iOS>().SetUseSafeArea(true);            
        }  

        void DeviceDisplay_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e) => 
            ToggleVisibleGrid();

        /// <summary>
        /// Both the header and the list of each layout follow the orientation. An orientation that
        /// is neither Portrait nor Landscape hides both tables.
        /// </summary>
        void ToggleVisibleGrid()
        {
            gridHeaderPortrait.IsVisible = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait;
            gridHeaderLandscape.IsVisible = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;
            lvPortrait.IsVisible = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait;
            lvLandscape.IsVisible = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Landscape;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The display event fires only on a change, so the layout is set here for the
            // orientation the page opens in; the handler is attached once while the page shows.
            DeviceDisplay.MainDisplayInfoChanged -= DeviceDisplay_MainDisplayInfoChanged;
            DeviceDisplay.MainDisplayInfoChanged += DeviceDisplay_MainDisplayInfoChanged;
            ToggleVisibleGrid();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The display event is static: a closed page lets go of it.
            DeviceDisplay.MainDisplayInfoChanged -= DeviceDisplay_MainDisplayInfoChanged;
        }
    }
}
