/*
 * Builds a compiled XAML profile page with an empty back-button title, and pads its root by the
 * iOS safe-area insets each time it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileView : ContentPage
    {
        public ProfileView()
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            Title = "Profiel";
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The insets are read on every appearance rather than once in the constructor, so
            // profileRoot's padding is refreshed each time.
            var safePadding = this.On<iOS>().SafeAreaInsets();
            profileRoot.Padding = safePadding;
        }
    }
}
