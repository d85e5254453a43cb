/*
 * Compiled XAML code-behind for a ContentPage whose constructor loads the markup, then blanks its
 * back button title.
 */
using VelriBex.Constants;
using VelriBex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClubDetailAndroidTeamsView : ContentPage
    {
        public ClubDetailAndroidTeamsView()
        {
            InitializeComponent();
            // Pages pushed above this one then show their back arrow without text.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
        }
    }
}
