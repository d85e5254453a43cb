/*
 * Favorites page that swallows the hardware back button and runs its view model's back command
 * whenever it disappears.
 */
using VelriBex.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesTeamsView : ContentPage
    {
        public FavoritesTeamsView()
        {
            InitializeComponent();
            Title = "Favorieten";
            // Keeps content within the iOS safe area.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {         
            // Returning true marks the press as handled, so the page stays.
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            (BindingContext as FavoritesTeamsViewModel).BackCommand?.Execute(null);
        }
    }
}
