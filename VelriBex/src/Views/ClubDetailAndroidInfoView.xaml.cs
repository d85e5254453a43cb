/*
 * Code-behind for a XAML-compiled page whose constructor only builds the controls its markup
 * declares.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClubDetailAndroidInfoView : ContentPage
    {
        public ClubDetailAndroidInfoView()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
