/*
 * Pads the page's root layout by the iOS safe-area insets each time the page appears, so the
 * filter content stays out of areas the device reserves.
 */
using VelriBex.Constants;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CategoryFilterView : ContentPage
    {
        public CategoryFilterView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            var safeInsets = this.On<iOS>().SafeAreaInsets();

            // Replaces any padding set on this element in XAML.
            categoryFilterRoot.Padding = safeInsets;
        }
    }
}
