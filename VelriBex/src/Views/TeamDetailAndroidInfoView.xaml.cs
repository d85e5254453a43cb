/*
 * Code-behind for a XAML page compiled at build time, adding no behavior beyond loading its
 * markup.
 */
using VelriBex.Constants;
using VelriBex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamDetailAndroidInfoView : ContentPage
    {
        public TeamDetailAndroidInfoView()
        {
            // Builds the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
