/*
 * Builds the main tab bar of content pages and picks which of them become tabs by platform and
 * device idiom. A "Refresh Blog" message carrying a ChangeSelectedTabPageMessage switches the
 * visible tab from elsewhere in the app. Every page change, and every new binding context, is
 * reported by running the bound CurrentPageChangedCommand with the matching MenuItemsEnum value.
 * The pages are kept in fields so the message handler can select them later.
 */
using System;
using System.Windows.Input;
using VelriBex.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using AndroidTabbedPage = Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage;
using VelriBex.Core.Model;

namespace VelriBex.Controls
{
    public class MainTabbedPage : ExtendedTabbedPage
    {
        public MainTabbedPage()
        {
            news = new NewsView
            {
                Title = "Nieuws"
            };

            calendar = new GameCalendarView
            {
                Title = "Kalender"
            };

            ranking = new RankingMainView
            {
                Title = "Rangschikking"
            };

            clubs = new SearchClubsView
            {
                Title = "Clubs"
            };

            contact = new ContactView
            {
                Title = "Contact"
            };

            profile = new ProfileView
            {
                Title = "Profiel"
            };

            settings = new SettingsView
            {
                Title = "Instellingen"
            };

            agenda = new AgendaView
            {
                Title = "Agenda"
            };

            meer = new MoreTabView
            {
                Title = "Meer"
            };

            // iOS gets tab icons. A phone shows the four main tabs plus the Meer page, five in
            // all. Other iOS idioms show the four main tabs plus agenda, profile, settings and
            // contact, eight in all.
            if (Device.RuntimePlatform == Device.iOS)
            {
                news.Icon = "news.png";
                calendar.Icon = "calendar.png";
                ranking.Icon = "rank.png";
                clubs.Icon = "clubs.png";
                meer.Icon = "Meer.png";

                Children.Add(news);
                Children.Add(calendar);
                Children.Add(ranking);
                Children.Add(clubs);
                if (Device.Idiom == TargetIdiom.Phone)
                {
                    Children.Add(meer);
                }
                else
                {
                    Children.Add(agenda);
                    Children.Add(profile);
                    Children.Add(settings);
                    Children.Add(contact);
                }
            }
            else
            {
                // Android turns off swipe paging, so tabs change only by selection. It shows all
                // eight pages without icons and never adds the Meer page.
                this.On<Android>().SetIsSwipePagingEnabled(false);
                Children.Add(news);
                Children.Add(calendar);
                Children.Add(ranking);
                Children.Add(clubs);
                Children.Add(agenda);
                Children.Add(profile);
                Children.Add(settings);
                Children.Add(contact);
            }

            // The subscription only accepts messages sent with this exact key by a
            // ChangeSelectedTabPageMessage sender. That sender is passed on as the message itself.
            MessagingCenter.Subscribe<ChangeSelectedTabPageMessage>(this, "Refresh Blog", (args) => OnPageSelected(args));
            // Tapping a tab, or setting CurrentPage in code, ends up in the handler that reports
            // the new page through the command.
            CurrentPageChanged += MainTabbedPage_CurrentPageChanged;
        }

        private void OnPageSelected(ChangeSelectedTabPageMessage obj)
        {
            // Only news and calendar are ever selected here, and every layout above adds both of
            // them. The Title is set only for the calendar cases, so selecting news leaves the
            // previous title.
            switch (obj.SelectedTab)
            {
                case MenuItemsEnum.Wedstrijdkalender:
                    CurrentPage = calendar;
                    Title = "Wedstrijdkalender";

                    CurrentPageChangedCommand?.Execute(MenuItemsEnum.Wedstrijdkalender);
                    break;
                case MenuItemsEnum.Nieuws:
                    CurrentPage = news;

                    CurrentPageChangedCommand?.Execute(MenuItemsEnum.Nieuws);
                    break;
                // Uitslagen has no tab of its own here, so it opens the calendar and is reported as
                // Wedstrijdkalender.
                case MenuItemsEnum.Uitslagen:
                    CurrentPage = calendar;
                    Title = "Wedstrijdkalender";

                    CurrentPageChangedCommand?.Execute(MenuItemsEnum.Wedstrijdkalender);
                    break;
                // Any other menu item falls back to news without an explicit command call. If the
                // page really changes, CurrentPageChanged still reports Nieuws.
                default:
                    CurrentPage = news;
                    break;
            }
        }

        // The start tab's message comes before the binding context: once it is there, the tab shown
        // is reported (and the title, bound two-way, survives the Title set above).
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Calling the handler directly reports the page already showing, even though no change
            // event fired. Nothing happens if the new context binds no command.
            MainTabbedPage_CurrentPageChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Two-way with a null default, so a page with no binding simply skips every report through
        /// the null-conditional calls.
        /// </summary>
        public static readonly BindableProperty CurrentPageChangedCommandProperty =
            BindableProperty.Create(
                "CurrentPageChangedCommand", typeof(ICommand), typeof(MainTabbedPage), null, BindingMode.TwoWay);

        public ICommand CurrentPageChangedCommand
        {
            get { return GetValue(CurrentPageChangedCommandProperty) as ICommand; }
            set { SetValue(CurrentPageChangedCommandProperty, value); }
        }

        /// <summary>
        /// Maps the visible page type to a menu item for the command (attached to CurrentPageChanged);
        /// pages matching no branch report nothing.
        /// </summary>
        void MainTabbedPage_CurrentPageChanged(object sender, EventArgs e)
        {
            // Each branch tests the runtime page type. A page of any other type runs no command at
            // all.
            if (CurrentPage is ContactView)
            {
                CurrentPageChangedCommand?.Execute(MenuItemsEnum.Contact);
            }
            else if (CurrentPage is NewsView)
            {
                CurrentPageChangedCommand?.Execute(MenuItemsEnum.Nieuws);
            }
            else if(CurrentPage is GameCalendarView)
            {
                CurrentPageChangedCommand?.Execute(MenuItemsEnum.Wedstrijdkalender);
            }
            else if (CurrentPage is SearchClubsView)
            {
                CurrentPageChangedCommand?.Execute(MenuItemsEnum.Clubs);
            }
            else if (CurrentPage is RankingMainView)
            {
                CurrentPageChangedCommand?.Execute(MenuItemsEnum.Rangschikking);
            }
            else if (CurrentPage is ProfileView)
            {
                CurrentPageChangedCommand?.Execute(MenuItemsEnum.Profiel);
            }
            else if (CurrentPage is SettingsView)
            {
                CurrentPageChangedCommand?.Execute(MenuItemsEnum.Instellingen);
            }
            else if (CurrentPage is AgendaView)
            {
                CurrentPageChangedCommand?.Execute(MenuItemsEnum.Agenda);
            }
            else if (CurrentPage is MoreTabView)
            {
                CurrentPageChangedCommand?.Execute(MenuItemsEnum.Meer);
            }
        }

        /// <summary>
        /// All nine pages are created on every platform, even those a layout never adds as tabs
        /// (the iOS phone keeps agenda, profile, settings and contact out).
        /// </summary>
        readonly ContentPage news;
        readonly ContentPage calendar;
        readonly ContentPage ranking;
        readonly ContentPage clubs;
        readonly ContentPage contact;
        readonly ContentPage profile;
        readonly ContentPage settings;
        readonly ContentPage agenda;
        readonly ContentPage meer;
    }
}
