/*
 * Tabbed root page that loads its XAML, keeps iOS content inside the safe area, hides the
 * navigation back button, and exits the app on back.
 */
using VelriBex.Constants;
using VelriBex.Core.Services;
using VelriBex.Core.Infrastructure;
using VelriBex.Controls;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class MainTabView : MainTabbedPage {

        public MainTabView () 
            : base() {
            InitializeComponent ();

            On<iOS>().SetUseSafeArea(true);

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }

        protected override bool OnBackButtonPressed () {
            // The device service is resolved from the container at the moment back is pressed;
            // returning true marks the press handled, so the page is not popped.
            Injector.Container.GetInstance<IDeviceService>().KillApp();
            return true;
        }
    }
}
