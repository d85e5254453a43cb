/*
 * Builds the login page's look in code after the XAML markup loads. The constructor hides the
 * navigation bar, fills the info label, keeps iOS content inside the safe area, and then styles
 * the email and password entries differently per platform. Nothing else runs here.
 */
using VelriBex.Constants;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using NavigationPage = Xamarin.Forms.NavigationPage;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginView : ContentPage
    {
        public LoginView()
        {
            // Must run first, because it creates the named controls such as lblInfo, EntryMail and
            // EntryPass that the later lines use.
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            lblInfo.Text = "Door te registreren kan je optimaal gebruik maken van de Sportbond Noord app, jouw profiel beheren, push notificaties instellen en veel meer.";
            // Only affects iOS, padding content clear of the notch and status bar.
            On<iOS>().SetUseSafeArea(true);

            // Android gets transparent entries with MainColor text, placeholder and underline; on
            // any other platform but iOS, the entries keep their XAML styling.
            if (Device.RuntimePlatform == Device.Android)
            {
                EntryMail.TextColor = DefaultColors.MainColor;
                EntryMail.PlaceholderColor = DefaultColors.MainColor;
                EntryMail.BackgroundColor = Color.Transparent;
                EntryPass.TextColor = DefaultColors.MainColor;
                EntryPass.BackgroundColor = Color.Transparent;
                EntryPass.PlaceholderColor = DefaultColors.MainColor;
                EntryMail.UnderlineColor = DefaultColors.MainColor;
                EntryPass.UnderlineColor = DefaultColors.MainColor;
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                // iOS instead fills the entries with MainTextColor behind MainColor text and adds
                // borders.
                EntryMail.TextColor = DefaultColors.MainColor;
                EntryMail.PlaceholderColor = DefaultColors.MainColor;
                EntryMail.BackgroundColor = DefaultColors.MainTextColor;
                EntryPass.TextColor = DefaultColors.MainColor;
                EntryPass.PlaceholderColor = DefaultColors.MainColor;
                EntryPass.BackgroundColor = DefaultColors.MainTextColor;
                EntryPass.HasBorder = true;
                EntryMail.HasBorder = true;
            }
        }
    }
}
