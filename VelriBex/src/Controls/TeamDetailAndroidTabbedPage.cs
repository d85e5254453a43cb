/*
 * A two-tab page for team details, with an info tab and a competitions tab. When the visible tab
 * changes, the bound CurrentPageChangedCommand runs with the matching MenuItemsEnum value. Unlike
 * the main tab page, nothing is reported when the page is created or bound, so the first tab shown
 * is only reported after switching away and back.
 */
using System.Windows.Input;
using VelriBex.Views;
using Xamarin.Forms;
using VelriBex.Core.Model;

namespace VelriBex.Controls
{
    public class TeamDetailAndroidTabbedPage : ExtendedTabbedPage
    {
        public TeamDetailAndroidTabbedPage()
        {
            // The info tab is added first and so is shown at start.
            Children.Add(new TeamDetailAndroidInfoView()
            {
                Title = "Team Detail"
            });
            Children.Add(new TeamDetailAndroidCompetitionsView()
            {
                Title = "Competities"
            });
            // The lambda reports only these two page types, by runtime type. A null command is
            // skipped.
            CurrentPageChanged += (sender, e) =>
            {
                if (CurrentPage is TeamDetailAndroidInfoView)
                {
                    CurrentPageChangedCommand?.Execute(MenuItemsEnum.TeamDetail);
                }
                else if (CurrentPage is TeamDetailAndroidCompetitionsView)
                {
                    CurrentPageChangedCommand?.Execute(MenuItemsEnum.Competities);
                }
            };
        }

        /// <summary>
        /// The default is null, so until a command is bound, tab changes are reported to nobody.
        /// </summary>
        public static readonly BindableProperty CurrentPageChangedCommandProperty =
            BindableProperty.Create(
                nameof(CurrentPageChangedCommand), typeof(ICommand), typeof(TeamDetailAndroidTabbedPage), null, BindingMode.TwoWay);

        public ICommand CurrentPageChangedCommand
        {
            get { return GetValue(CurrentPageChangedCommandProperty) as ICommand; }
            set { SetValue(CurrentPageChangedCommandProperty, value); }
        }
    }
}
