/*
 * Sets up a page with no back button and iOS safe-area insets, then fills its title label with a
 * fixed Dutch note that only favourite series and teams show rankings.
 */
using VelriBex.Constants;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    public partial class RankingMainView : ContentPage
    {
        public RankingMainView()
        {
            // Must run first, since it creates lblTitle from the XAML that the last line writes
            // to.
            InitializeComponent();
            NavigationPage.SetHasBackButton(this, false);
            On<iOS>().SetUseSafeArea(true);
            lblTitle.Text = "Enkel de rangschikkingen van jouw favoriete reeksen en teams worden hier weergegeven. Om reeksen toe te voegen aan jouw favorieten, ga naar de kalender en druk op het icoontje bovenaan.";
        }
    }
}
