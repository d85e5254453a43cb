/*
 * Content page that only loads its XAML layout and has iOS lay its content out within the safe
 * area.
 */
using VelriBex.Constants;
using VelriBex.Core.ViewModels;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class MoreTabView : ContentPage {
		public MoreTabView () {
			InitializeComponent ();

			On<iOS>().SetUseSafeArea(true);
		}
	}
}
