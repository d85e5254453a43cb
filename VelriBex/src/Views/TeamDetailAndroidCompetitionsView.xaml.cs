/*
 * Code-behind for a Xamarin.Forms page with compiled XAML, which only loads its markup.
 */
namespace VelriBex.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamDetailAndroidCompetitionsView : ContentPage
    {
        #region Constructor

        public TeamDetailAndroidCompetitionsView()
        {
            // Builds the controls declared in the XAML; without this call the page shows nothing.
            InitializeComponent();
        }

        #endregion
    }
}
