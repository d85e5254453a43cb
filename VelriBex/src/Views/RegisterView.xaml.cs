/*
 * Registration page code-behind that loads the XAML layout, fills in the info label text and
 * styles the six entry fields per platform. Every step runs once in the constructor, and nothing
 * is shared beyond the XAML-generated controls and the colors in Constants.DefaultColors.
 */
using Xamarin.Forms;

namespace VelriBex.Views
{
	public partial class RegisterView : ContentPage
	{
		/// <summary>
		/// InitializeComponent must run first because lblInfo and the Entry fields are created by
		/// it, so touching them earlier would fail with a null reference.
		/// </summary>
		public RegisterView ()
		{
			InitializeComponent ();
			
			// This text is set in code, so it replaces any Text the XAML gives lblInfo.
			lblInfo.Text = "Door te registreren kan je optimaal gebruik maken van de Sportclub Noord App, jouw profiel beheren, push notificaties instellen en veel meer.";

			// Keeps the content clear of notches and status bars on iOS, and has no effect on
			// other platforms.
			Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea (On<Xamarin.Forms.PlatformConfiguration.iOS> (), true);
			// On Android every entry gets a transparent background with text, underline and
			// placeholder in the main color. This gives an underlined look rather than a filled
			// box.
			if (Device.RuntimePlatform == Device.Android)
			{
				EntryMail.TextColor = Constants.DefaultColors.MainColor;
				EntryMail.BackgroundColor = Color.Transparent;
				EntryMail.UnderlineColor = Constants.DefaultColors.MainColor;
				EntryMail.PlaceholderColor = Constants.DefaultColors.MainColor;
				EntryPass.PlaceholderColor = Constants.DefaultColors.MainColor;
				EntryPass.TextColor = Constants.DefaultColors.MainColor;
				EntryPass.BackgroundColor = Color.Transparent;
				EntryPass.UnderlineColor = Constants.DefaultColors.MainColor;
				EntryConfirmPass.TextColor = Constants.DefaultColors.MainColor;
				EntryConfirmPass.BackgroundColor = Color.Transparent;
				EntryConfirmPass.UnderlineColor = Constants.DefaultColors.MainColor;
				EntryConfirmPass.PlaceholderColor = Constants.DefaultColors.MainColor;
				EntryPrename.TextColor = Constants.DefaultColors.MainColor;
				EntryPrename.BackgroundColor = Color.Transparent;
				EntryPrename.UnderlineColor = Constants.DefaultColors.MainColor;
				EntryPrename.PlaceholderColor = Constants.DefaultColors.MainColor;
				EntrySurname.TextColor = Constants.DefaultColors.MainColor;
				EntrySurname.BackgroundColor = Color.Transparent;
				EntrySurname.UnderlineColor = Constants.DefaultColors.MainColor;
				EntrySurname.PlaceholderColor = Constants.DefaultColors.MainColor;
				EntryDorrezo.TextColor = Constants.DefaultColors.MainColor;
				EntryDorrezo.BackgroundColor = Color.Transparent;
				EntryDorrezo.UnderlineColor = Constants.DefaultColors.MainColor;
				EntryDorrezo.PlaceholderColor = Constants.DefaultColors.MainColor;
			}
			else if (Device.RuntimePlatform == Device.iOS)
			{
				// On iOS every entry instead gets a solid MainTextColor background with a border,
				// and its placeholder color is left as is. On any other platform the XAML styling
				// stays unchanged.
				EntryMail.TextColor = Constants.DefaultColors.MainColor;
				EntryMail.BackgroundColor = Constants.DefaultColors.MainTextColor;
				EntryMail.HasBorder = true;
				EntryPass.TextColor = Constants.DefaultColors.MainColor;
				EntryPass.BackgroundColor = Constants.DefaultColors.MainTextColor;
				EntryPass.HasBorder = true;
				EntryConfirmPass.TextColor = Constants.DefaultColors.MainColor;
				EntryConfirmPass.BackgroundColor = Constants.DefaultColors.MainTextColor;
				EntryConfirmPass.HasBorder = true;
				EntryPrename.TextColor = Constants.DefaultColors.MainColor;
				EntryPrename.BackgroundColor = Constants.DefaultColors.MainTextColor;
				EntryPrename.HasBorder = true;
				EntrySurname.TextColor = Constants.DefaultColors.MainColor;
				EntrySurname.BackgroundColor = Constants.DefaultColors.MainTextColor;
				EntrySurname.HasBorder = true;
				EntryDorrezo.TextColor = Constants.DefaultColors.MainColor;
				EntryDorrezo.BackgroundColor = Constants.DefaultColors.MainTextColor;
				EntryDorrezo.HasBorder = true;
			}
		}
	}
}
