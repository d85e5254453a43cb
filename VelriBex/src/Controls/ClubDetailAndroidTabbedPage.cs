/*
 * Builds a two-tab club page: one tab for club details and one for teams. Each time the user
 * switches tabs, the bound command receives the menu value that matches the tab now shown.
 */
using System.Windows.Input;
using VelriBex.Core.Model;
using VelriBex.Views;
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class ClubDetailAndroidTabbedPage : ExtendedTabbedPage
    {
        /// <summary>
        /// Bindable, so a view model can bind the command in XAML. While it is null, tab changes
        /// are ignored.
        /// </summary>
        public static readonly BindableProperty CurrentPageChangedCommandProperty =
           BindableProperty.Create(nameof(CurrentPageChangedCommand),
               typeof(ICommand),
               typeof(ClubDetailAndroidTabbedPage),
               null);

        public ICommand CurrentPageChangedCommand
        {
            get => (ICommand)GetValue(CurrentPageChangedCommandProperty);
            set => SetValue(CurrentPageChangedCommandProperty, value);
        }

        public ClubDetailAndroidTabbedPage()
        {
            Children.Add(new ClubDetailAndroidInfoView { Title = "Club Detail" });
            Children.Add(new ClubDetailAndroidTeamsView { Title = "Teams" });

            // The page type is checked, not its index. A current page of any other type sends
            // nothing.
            CurrentPageChanged += (sender, e) =>
            {
                if (CurrentPage is ClubDetailAndroidInfoView)
                {
                    CurrentPageChangedCommand?.Execute(MenuItemsEnum.Detail);
                }
                else if (CurrentPage is ClubDetailAndroidTeamsView)
                {
                    CurrentPageChangedCommand?.Execute(MenuItemsEnum.Teams);
                }
            };
        }
    }
}
