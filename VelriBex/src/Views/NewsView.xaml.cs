/*
 * Builds the news page from its compiled XAML and adjusts its navigation and iOS layout settings.
 */
using System;
using VelriBex.Core.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewsView
    {
        public NewsView()
        {
            InitializeComponent();
            // An empty title leaves only the back arrow on pages pushed above this one.
            NavigationPage.SetBackButtonTitle(this, String.Empty);
            On<iOS>().SetUseSafeArea(true);
        }
    }
}
