/*
 * Builds the agenda page from its compiled XAML, titles it, and keeps its iOS content inside the
 * safe area.
 */
using VelriBex.Controls;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace VelriBex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AgendaView : AgendaPage
    {
        public AgendaView() 
        {
            InitializeComponent();
            // Set after InitializeComponent, so this title replaces any title the XAML assigns.
            Title = "Agenda";

            On<iOS>().SetUseSafeArea(true);
        }
    }
}
