/*
 * Code-behind for a page derived from TeamDetailAndroidTabbedPage, with its XAML compiled at build
 * time.
 */
using VelriBex.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamDetailAndroidTabView : Controls.TeamDetailAndroidTabbedPage
    {
        public TeamDetailAndroidTabView()
        {
            // Builds the XAML-declared content, which markup-named members need.
            InitializeComponent();
        }
    }
}
