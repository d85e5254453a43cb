/*
 * Builds the state of a ranking page from one Pool: the constructor copies the pool's teams into
 * an observable collection for the view to bind to, sets an upper-case heading from the pool name,
 * and flags whether a pool was given. Each property setter raises a change notification, so the
 * view refreshes when the constructor assigns them.
 */
using System;
using System.Collections.ObjectModel;
using VelriBex.Core.Infrastructure;
using VelriBex.Model;

namespace VelriBex.Core.ViewModels
{
    public class RankingViewModel : BaseViewModel
    {
        private string _competitionText;
        public string CompetitionText
        {
            get
            {
                return _competitionText;
            }
            set
            {
                _competitionText = value;
                OnPropertyChanged("CompetitionText");
            }
        }

        private bool _isPoolAvailable;
        public bool IsPoolAvailable
        {
            get
            {
                return _isPoolAvailable;
            }
            set
            {
                _isPoolAvailable = value;
                OnPropertyChanged("IsPoolAvailable");
            }
        }

        private ObservableCollection<Team> _teamsSource;
        public ObservableCollection<Team> TeamsSource
        {
            get { return _teamsSource; }
            set { _teamsSource = value; OnPropertyChanged("TeamsSource"); }
        }

        /// <summary>
        /// With a pool whose Teams is null, TeamsSource stays unassigned and the heading falls back
        /// to a fixed text; with no pool, TeamsSource gets an empty collection and CompetitionText
        /// stays unassigned.
        /// </summary>
        public RankingViewModel(Pool gamePool)
        {
            PageTitle = "Rangschikking";

            if (gamePool != null)
            {
                IsPoolAvailable = true;
                // Teams are added one by one in the pool's order, so adding to or removing from
                // this collection leaves the pool's own Teams untouched.
                ObservableCollection<Team> teams = new ObservableCollection<Team>();

                if (gamePool.Teams != null)
                {
                    foreach (var item in gamePool.Teams)
                    {
                        teams.Add(item);
                    }
                    TeamsSource = teams;
                    CompetitionText = gamePool.Name.ToUpper();
                }
                else
                {
                    CompetitionText = "REEKS";
                }
            }
            else
            {
                IsPoolAvailable = false;
                TeamsSource = new ObservableCollection<Team>();
            }
        }
    }
}
