/*
 * Page code-behind that loads its compiled XAML layout and keeps content inside the iOS safe area.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemDetailView : ContentPage
    {
        public ItemDetailView()
        {
            InitializeComponent();
            // This is an iOS-only setting, and other platforms ignore it.
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
