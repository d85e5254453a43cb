/*
 * A club detail page for iOS that switches between an info list and a teams list through a
 * two-option segmented control, starting on info.
 */
using System;
using VelriBex.Controls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace VelriBex.Views
{
    public partial class ClubDetailIOsView : ContentPage
    {
        public ClubDetailIOsView()
        {
            InitializeComponent();
            // Keeps content inside the iOS safe area, clear of the notch and status bar.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<iOS>(), true);

            lvInfo.IsVisible = true;
            lvTeams.IsVisible = false;
            menu.Children.Add(new SegmentedControlOption() { Text = "Info" });
            menu.Children.Add(new SegmentedControlOption() { Text = "Teams" });
            menu.ValueChanged += (sender, e) => {
                // Any selected value other than "Info" shows the teams list.
                if (menu.SelectedValue.Equals("Info"))
                {
                    lvInfo.IsVisible = true;
                    lvTeams.IsVisible = false;
                } else
                {
                    lvInfo.IsVisible = false;
                    lvTeams.IsVisible = true;
                }
            };
        }
    }
}
