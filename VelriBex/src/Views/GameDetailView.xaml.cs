/*
 * Code-behind for a Xamarin.Forms page that loads its XAML layout, then adjusts back-button text
 * and iOS safe-area handling.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace VelriBex.Views
{
    public partial class GameDetailView : ContentPage
    {
        public GameDetailView()
        {
            InitializeComponent();

            // An empty title leaves only the arrow on back buttons of pages pushed above this one.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            // Insets content so it avoids iOS notches and the home indicator.
            this.On<iOS>().SetUseSafeArea(true);
        }
    }
}
