/*
 * Prepares the favorites page: it loads the XAML layout, sets navigation and iOS layout options,
 * and fills the page title and two labels with fixed Dutch text on how to add favorites.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using VelriBex.Constants;
using VelriBex.Controls;
using VelriBex.Converters;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoritesView : ContentPage
    {
        #region Constructors

        public FavoritesView()
        {
            // This must run first, because LblTitle and LblSubTitle exist only after the XAML
            // loads, so setting their text earlier would fail.
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, string.Empty);
            On<iOS>().SetUseSafeArea(true);
            Title = "Favorieten";

            LblTitle.Text = "Voeg clubs, teams en reeksen toe aan jouw favorieten";
            LblSubTitle.Text = "Gebruik de zoekfunctie om clubs, teams (via clubdetail) en reeksen als favoriet toe te voegen om optimaal gebruik te maken van de app" +
                 "\nTip: typ minstens 3 letters uit de club- of reeksnaam om suggesties te krijgen";
        }
        #endregion
    }
}
