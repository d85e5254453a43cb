/*
 * Builds a page that, once its markup loads, sets its title, an empty back-button title and iOS
 * safe-area insets.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace VelriBex.Views
{
    public partial class GameCalendarView : ContentPage
    {
        public GameCalendarView()
        {
            InitializeComponent();

            Title = "Wedstrijdkalender";
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            // Keeps content inside the iOS safe area, clear of the notch and home indicator.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
