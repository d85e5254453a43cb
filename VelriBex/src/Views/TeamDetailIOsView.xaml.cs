/*
 * Shows one of two lists on an iOS page, switched by a segmented control. The constructor starts
 * on the team info list and adds the two option labels. Its ValueChanged handler shows exactly one
 * list, chosen by the selected option's text.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace VelriBex.Views
{
    public partial class TeamDetailIOsView : ContentPage
    {
        public TeamDetailIOsView()
        {
            InitializeComponent();

            lvTeamInfo.IsVisible = true;
            lvCompetitions.IsVisible = false;
            menu.Children.Add(new Controls.SegmentedControlOption { Text = "Info" });
            menu.Children.Add(new Controls.SegmentedControlOption { Text = "Competities" });

            // Lays the page out inside the iOS safe area, so content stays clear of the status bar
            // and screen edges.
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            menu.ValueChanged += (sender, e) =>
            {
                // Any value other than "Info" shows the competitions list.
                if (menu.SelectedValue.Equals("Info"))
                {
                    lvTeamInfo.IsVisible = true;
                    lvCompetitions.IsVisible = false;
                }
                else
                {
                    lvTeamInfo.IsVisible = false;
                    lvCompetitions.IsVisible = true;
                }
            };
        }
    }
}
