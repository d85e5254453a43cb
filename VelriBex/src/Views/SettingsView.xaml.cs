/*
 * Code-behind for the settings page: loads its XAML layout, sets a Dutch title and enables the iOS
 * safe area.
 */
using VelriBex.Constants;
using VelriBex.Controls;
using VelriBex.Converters;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace VelriBex.Views
{
	public partial class SettingsView : ContentPage
	{
		public SettingsView()
		{
			InitializeComponent();
			Title = "Instellingen";
			// Keeps content clear of iOS notch and home-indicator areas; other platforms ignore
			// this setting.
			On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);

		}
	}
}
