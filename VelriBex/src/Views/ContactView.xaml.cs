/*
 * Builds a contact page from its XAML, gives it a title and keeps its content inside the iOS safe
 * area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    public partial class ContactView : ContentPage
    {
        public ContactView()
        {
            InitializeComponent();
            // Blanks the back-button text on pages pushed above this one.
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, string.Empty);
            Title = "Contact";

            On<iOS>().SetUseSafeArea(true);
        }
    }
}
