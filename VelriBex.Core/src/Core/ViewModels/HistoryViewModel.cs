/*
 * Turns a member history object into a list of labelled rows and drives drill-down navigation
 * between such lists. The constructor reflects over the object's properties, maps each known
 * property name to a Dutch label, and decides per case whether its row is shown. Rows that point
 * at nested lists carry the list in ValueToPass and a command calling OpenDetail. OpenDetail
 * builds a new HistoryGenericClass holding only the chosen part and navigates to another
 * HistoryViewModel with it. This gives three levels: the member overview, a list of clubs or
 * teams, and one club or team.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using VelriBex.Core.Model.API;
using Xamarin.Forms;

namespace VelriBex.Core.ViewModels
{
    public class HistoryViewModel : BaseViewModel
    {
        /// <summary>
        /// Rebuilt once in the constructor and not changed afterwards.
        /// </summary>
        private ObservableCollection<TitleValuePair> _historySource;

        public ObservableCollection<TitleValuePair> HistorySource
        {
            get { return _historySource;}
            set
            {
                _historySource = value;
                OnPropertyChanged("HistorySource");
            }
        }

        /// <summary>
        /// Plain rows have no Command of their own, so OpenDetail ignores them when the view
        /// invokes this command on them.
        /// </summary>
        public ICommand OpenDetailCommand { get; }

        /// <summary>
        /// Which properties of rel are set decides the kind of screen. Lists set means a list
        /// screen, TeamId or ClubId set means a detail screen, and none of these means the member
        /// overview.
        /// </summary>
        public HistoryViewModel(HistoryGenericClass rel)
        {
            OpenDetailCommand = new Command<TitleValuePair>(async (obj) =>
            {
                await OpenDetail(obj);
            });
            var tvList = new List<TitleValuePair>();
            // Rows appear in the order reflection returns the properties, not in the order of the
            // cases below.
            foreach (PropertyInfo prop in rel.GetType().GetRuntimeProperties())
            {
                // Reset for every property, so a name matching no case leaves it null and nothing
                // is added for it.
                TitleValuePair titletv = null;
                switch (prop.Name)
                {
                    case "MemberNr":
                        titletv = new TitleValuePair()
                        {
                            Title = "Lidnummer",
                            Value = rel.MemberNr,
                            IsOrange = false
                        };
                        break;
                    case "FirstName":
                        titletv = new TitleValuePair()
                        {
                            Title = "Voornaam",
                            Value = rel.FirstName,
                            IsOrange = false
                        };
                        break;
                    case "LastName":
                        titletv = new TitleValuePair()
                        {
                            Title = "Achternaam",
                            Value = rel.LastName,
                            IsOrange = false
                        };
                        break;
                    case "BirthDate":
                        titletv = new TitleValuePair()
                        {
                            Title = "Geboortedatum",
                            Value = rel.BirthDate,
                            IsOrange = false
                        };
                        break;
                    case "Gender":
                        titletv = new TitleValuePair()
                        {
                            Title = "Geslacht",
                            Value = rel.Gender,
                            IsOrange = false
                        };
                        break;
                    case "Category":
                        titletv = new TitleValuePair()
                        {
                            Title = "Categorie",
                            Value = rel.Category,
                            IsOrange = false
                        };
                        break;
                    // The three summary rows always have ">" as their value, so on the overview
                    // they are added whether or not the list they carry is null.
                    case "CurrentClubsMembershipHistories":
                        titletv = new TitleValuePair()
                        {
                            Title = "Lidmaatschap huidige clubs",
                            Value = ">",
                            ValueToPass = rel.CurrentClubsMembershipHistories,
                            Command = new CustomCommand<TitleValuePair>(async (obj) =>
                                {
                                    await OpenDetail(obj);
                                }),
                            IsOrange = true
                        };
                        break;
                    case "PreviousClubsMembershipHistories":
                        titletv = new TitleValuePair()
                        {
                            Title = "Lidmaatschap vorige clubs",
                            Value = ">",
                            ValueToPass = rel.PreviousClubsMembershipHistories,
                            Command = new CustomCommand<TitleValuePair>(async (obj) =>
                            {
                                await OpenDetail(obj);
                            }),
                            IsOrange = true
                        };
                        break;
                    case "Teams":
                        titletv = new TitleValuePair()
                        {
                            Title = "Aangesloten teams",
                            Value = ">",
                            ValueToPass = rel.Teams,
                            Command = new CustomCommand<TitleValuePair>(async (obj) =>
                            {
                                await OpenDetail(obj);
                            }),
                            IsOrange = true
                        };
                        break;
                    // From here to the date cases each row is added inline only when its value is
                    // not null. These rows serve the club and team detail screens, where the
                    // general rule at the end of the loop does not apply.
                    case "TeamId":
                        titletv = new TitleValuePair()
                        {
                            Title = "Team ID",
                            Value = rel.TeamId,
                            IsOrange = false
                        };
                        if (rel.TeamId != null) tvList.Add(titletv);
                        break;
                    case "TeamName":
                        titletv = new TitleValuePair()
                        {
                            Title = "Team naam",
                            Value = rel.TeamName,
                            IsOrange = false
                        };
                        if (rel.TeamName != null) tvList.Add(titletv);
                        break;
                    case "Role":
                        titletv = new TitleValuePair()
                        {
                            Title = "Rol",
                            Value = rel.Role,
                            IsOrange = false
                        };
                        if (rel.Role != null) tvList.Add(titletv);
                        break;
                    case "ClubId":
                        titletv = new TitleValuePair()
                        {
                            Title = "Club ID",
                            Value = rel.ClubId,
                            IsOrange = false
                        };
                        if (rel.ClubId != null) tvList.Add(titletv);
                        break;
                    case "ClubName":
                        titletv = new TitleValuePair()
                        {
                            Title = "Club naam",
                            Value = rel.ClubName,
                            IsOrange = false
                        };
                        if (rel.ClubName != null) tvList.Add(titletv);
                        break;
                    case "CategoryId":
                        titletv = new TitleValuePair()
                        {
                            Title = "Categorie ID",
                            Value = rel.CategoryId,
                            IsOrange = false
                        };
                        if (rel.CategoryId != null) tvList.Add(titletv);
                        break;
                    case "MemberFromDate":
                        titletv = new TitleValuePair()
                        {
                            Title = "Lid sinds",
                            Value = rel.MemberFromDate,
                            IsOrange = false
                        };
                        if (rel.MemberFromDate != null) tvList.Add(titletv);
                        break;
                    case "MemberUntilDate":
                        titletv = new TitleValuePair()
                        {
                            Title = "Lid tot",
                            Value = rel.MemberUntilDate,
                            IsOrange = false
                        };
                        if (rel.MemberUntilDate != null) tvList.Add(titletv);
                        break;
                    // Each club in the list becomes its own row, and every row carries the whole
                    // list. OpenDetail later finds the chosen club again by name and start date,
                    // which is why the start date is copied onto the row.
                    case "AllCurrentClubs":
                        if (rel.AllCurrentClubs != null)
                        {
                            foreach (var club in rel.AllCurrentClubs)
                            {
                                var clubRow = new TitleValuePair()
                                {
                                    Title = club.ClubName,
                                    CurrentType = TVType.CURRENTCLUB,
                                    ValueToPass = rel.AllCurrentClubs,
                                    Value = ">",
                                    Command = new CustomCommand<TitleValuePair>(async (obj) =>
                                    {
                                        await OpenDetail(obj);
                                    }),
                                    IsOrange = true,
                                    MemberFromDate = club.MemberFromDate
                                };
                                // Each club in the list is added here, so the general rule after
                                // the switch is not needed for these rows.
                                tvList.Add(clubRow);
                            }
                        }
                        break;
                    case "AllPreviousClubs":
                        if (rel.AllPreviousClubs != null)
                        {
                            foreach (var club in rel.AllPreviousClubs)
                            {
                                var clubRow = new TitleValuePair()
                                {
                                    Title = club.ClubName,
                                    CurrentType = TVType.PREVIOUSCLUB,
                                    ValueToPass = rel.AllPreviousClubs,
                                    Value = ">",
                                    Command = new CustomCommand<TitleValuePair>(async (obj) =>
                                    {
                                        await OpenDetail(obj);
                                    }),
                                    IsOrange = true,
                                    MemberFromDate = club.MemberFromDate
                                };
                                tvList.Add(clubRow);
                            }
                        }
                        break;
                    case "AllTeams":
                        if (rel.AllTeams != null)
                        {
                            foreach (var team in rel.AllTeams)
                            {
                                var teamRow = new TitleValuePair()
                                {
                                    Title = team.TeamName,
                                    CurrentType = TVType.TEAM,
                                    ValueToPass = rel.AllTeams,
                                    Value = ">",
                                    Command = new CustomCommand<TitleValuePair>(async (obj) =>
                                    {
                                        await OpenDetail(obj);
                                    }),
                                    IsOrange = true,
                                };
                                tvList.Add(teamRow);
                            }
                        }
                        break;

                }

                // The general add rule applies only on the overview: no list, no TeamId and no
                // ClubId is set. Even there it needs a row built by a case above and a non-null
                // value. On list and detail screens only the inline adds above put rows in.
                if (rel.AllPreviousClubs == null && rel.AllCurrentClubs == null && rel.AllTeams == null &&
                    rel.TeamId == null && rel.ClubId == null && titletv != null && titletv.Value != null) tvList.Add(titletv);
            }

            // Built from the finished list in one step, so the bound view is notified once.
            HistorySource = new ObservableCollection<TitleValuePair>(tvList);
        }

        /// <summary>
        /// Handles both the summary rows and the per-item rows. It decides first by the upper-cased
        /// title and falls back to the row's CurrentType for rows whose title is a club or team
        /// name.
        /// </summary>
        private async System.Threading.Tasks.Task OpenDetail(TitleValuePair obj)
        {
            // Rows built without a Command, such as plain value rows, are ignored here.
            if (obj == null) return;
            if (obj.Command == null) return;

            // These labels are the upper-cased titles of the three summary rows built in the
            // constructor.
            switch (obj.Title.ToUpper())
            {
                case "LIDMAATSCHAP HUIDIGE CLUBS":
                    // Only the chosen list is set, so the next screen lists one row per club. The
                    // "as" cast gives null when ValueToPass is not a List of that type.
                    var allCurrentClubs = new HistoryGenericClass()
                    {
                        AllCurrentClubs = obj.ValueToPass as List<MemberShipHistory>
                    };
                    await Navigation.NavigateTo("HistoryViewModel", allCurrentClubs);
                    break;
                case "LIDMAATSCHAP VORIGE CLUBS":
                    var allPreviousClubs = new HistoryGenericClass()
                    {
                        AllPreviousClubs = obj.ValueToPass as List<MemberShipHistory>
                    };
                    await Navigation.NavigateTo("HistoryViewModel", allPreviousClubs);
                    break;
                case "AANGESLOTEN TEAMS":
                    var allTeams = new HistoryGenericClass()
                    {
                        AllTeams = obj.ValueToPass as List<MemberTeam>
                    };
                    await Navigation.NavigateTo("HistoryViewModel", allTeams);
                    break;
                default:
                    // Reached for rows titled with a club or team name; the type set on the row in
                    // the constructor picks the lookup.
                    switch (obj.CurrentType)
                    {
                        case TVType.CURRENTCLUB:
                            // A club membership is identified by club name together with its start
                            // date, so the same club joined twice gives two distinguishable rows.
                            var currentClubEntered = (obj.ValueToPass as List<MemberShipHistory>).SingleOrDefault(x =>
                                x.ClubName.Equals(obj.Title) && x.MemberFromDate.Equals(obj.MemberFromDate));

                            // Only club fields are set, so ClubId takes the next screen into
                            // detail mode, where each non-null club field gets its own row.
                            var resCurrent = new HistoryGenericClass()
                            {
                                ClubId = currentClubEntered.ClubId,
                                ClubName = currentClubEntered.ClubName,
                                CategoryId = currentClubEntered.CategoryId,
                                MemberFromDate = currentClubEntered.MemberFromDate ,
                                MemberUntilDate = currentClubEntered.MemberUntilDate ,
                            };
                            await Navigation.NavigateTo("HistoryViewModel", resCurrent);
                            break;
                        case TVType.PREVIOUSCLUB:
                            var previousClubEntered = (obj.ValueToPass as List<MemberShipHistory>).SingleOrDefault(x =>
                                x.ClubName.Equals(obj.Title) && x.MemberFromDate.Equals(obj.MemberFromDate));

                            var resPrevious = new HistoryGenericClass()
                            {
                                ClubId = previousClubEntered.ClubId,
                                ClubName = previousClubEntered.ClubName,
                                CategoryId = previousClubEntered.CategoryId,
                                MemberFromDate = previousClubEntered.MemberFromDate,
                                MemberUntilDate = previousClubEntered.MemberUntilDate,
                            };
                            await Navigation.NavigateTo("HistoryViewModel", resPrevious);
                            break;
                        case TVType.TEAM:
                            // Finds the team by name only. Of two teams with the same name, the
                            // first is taken.
                            var teamEntered = (obj.ValueToPass as List<MemberTeam>).FirstOrDefault(x =>
                                x.TeamName.Equals(obj.Title));

                            // Setting TeamId puts the next screen into team detail mode, showing
                            // team id, name and role when they are not null.
                            var resTeam = new HistoryGenericClass()
                            {
                                TeamId = teamEntered.TeamId,
                                TeamName = teamEntered.TeamName,
                                Role = teamEntered.Role,
                            };
                            await Navigation.NavigateTo("HistoryViewModel", resTeam);
                            break;
                    }



                    break;
            }
        }
    }
}
