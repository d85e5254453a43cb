/*
 * Styles the five text entries of the profile-editing page to suit the running platform, right
 * after the layout is built. On Android each entry gets the main color for its text, underline and
 * placeholder over a transparent background. On iOS each entry gets main-colored text on a
 * MainTextColor background with a border. Any other platform keeps the styles the layout already
 * gives.
 */
using VelriBex.Constants;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditProfileView : ContentPage
    {
        public EditProfileView()
        {
            // This must run first because it creates the named entries; setting their properties
            // before it would hit null fields.
            InitializeComponent();
            // Keeps the page content inside the iOS safe area so the status bar or home indicator
            // does not cover it; other platforms ignore this setting.
            On<iOS>().SetUseSafeArea(true);

            // The platform is matched by exact string. A new entry added to the page needs its own
            // lines in both branches.
            if (Device.RuntimePlatform == "Android")
            {
                EntryMail.TextColor = DefaultColors.MainColor;
                EntryMail.BackgroundColor = Color.Transparent;
                EntryMail.UnderlineColor = DefaultColors.MainColor;
                EntryMail.PlaceholderColor = DefaultColors.MainColor;

                EntryWeight.TextColor = DefaultColors.MainColor;
                EntryWeight.BackgroundColor = Color.Transparent;
                EntryWeight.UnderlineColor = DefaultColors.MainColor;
                EntryWeight.PlaceholderColor = DefaultColors.MainColor;

                EntryLength.TextColor = DefaultColors.MainColor;
                EntryLength.BackgroundColor = Color.Transparent;
                EntryLength.UnderlineColor = DefaultColors.MainColor;
                EntryLength.PlaceholderColor = DefaultColors.MainColor;

                EntryPrename.TextColor = DefaultColors.MainColor;
                EntryPrename.BackgroundColor = Color.Transparent;
                EntryPrename.UnderlineColor = DefaultColors.MainColor;
                EntryPrename.PlaceholderColor = DefaultColors.MainColor;

                EntrySurname.TextColor = DefaultColors.MainColor;
                EntrySurname.BackgroundColor = Color.Transparent;
                EntrySurname.UnderlineColor = DefaultColors.MainColor;
                EntrySurname.PlaceholderColor = DefaultColors.MainColor;
            } else if (Device.RuntimePlatform == "iOS")
            {
				// Unlike Android, iOS sets no underline or placeholder color here.
				EntryMail.TextColor = DefaultColors.MainColor;
                EntryMail.BackgroundColor = DefaultColors.MainTextColor;
				EntryMail.HasBorder = true;

				EntryWeight.TextColor = DefaultColors.MainColor;
				EntryWeight.BackgroundColor = DefaultColors.MainTextColor;
				EntryWeight.HasBorder = true;

				EntryLength.TextColor = DefaultColors.MainColor;
				EntryLength.BackgroundColor = DefaultColors.MainTextColor;
				EntryLength.HasBorder = true;

				EntryPrename.TextColor = DefaultColors.MainColor;
				EntryPrename.BackgroundColor = DefaultColors.MainTextColor;
				EntryPrename.HasBorder = true;

				EntrySurname.TextColor = DefaultColors.MainColor;
				EntrySurname.BackgroundColor = DefaultColors.MainTextColor;
				EntrySurname.HasBorder = true;
			}

        }
    }
}
