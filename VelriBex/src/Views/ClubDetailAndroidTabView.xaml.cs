/*
 * Compiled XAML code-behind for a page built on ClubDetailAndroidTabbedPage; its constructor sets
 * one navigation property, then loads the markup.
 */
using VelriBex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClubDetailAndroidTabView : ClubDetailAndroidTabbedPage
    {
        public ClubDetailAndroidTabView()
        {
            // Empty text leaves a bare back arrow, with no title, on pages pushed above this one.
            NavigationPage.SetBackButtonTitle(this, string.Empty);
            InitializeComponent();
        }
    }
}
