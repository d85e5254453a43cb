/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout, then sets iOS navigation and
 * safe-area options.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace VelriBex.Views
{
    public partial class SearchClubsView : ContentPage
    {
        public SearchClubsView()
        {
            InitializeComponent();
            // Pages pushed on top of this one show a back button without text.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
