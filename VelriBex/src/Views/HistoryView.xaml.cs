/*
 * Sets up a content page with a fixed title, a text-free back button and iOS safe-area insets.
 */
using VelriBex.Constants;
using VelriBex.Core.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryView : ContentPage
    {
        public HistoryView()
        {
            InitializeComponent();

            Title = "Aansluitingshistoriek";

            // Applies to pages pushed on top of this one, whose back button then shows no label.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            // Only iOS reads this setting; it keeps the page's content clear of the notch and home
            // indicator.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
