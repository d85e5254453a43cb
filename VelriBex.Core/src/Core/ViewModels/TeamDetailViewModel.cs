using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using VelriBex.Core.API;
using VelriBex.Core.Extensions;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using VelriBex.Core.Model.API.Aldatec;
using VelriBex.Core.Model.Enum;
using VelriBex.Model;

namespace VelriBex.Core.ViewModels
{
    /// <summary>
    /// Team detail view model: the team's games, paged from the upcoming ones back and forth, and
    /// its competitions.
    /// </summary>
    public class TeamDetailViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// How many games one tap on "Laad voorbije/komende wedstrijden" adds.
        /// </summary>
        private const int GamesPageSize = 10;

        private string _tabTitle;
        private string _titleText;
        private string _logoSource;
        private string _teamColors;
        private bool _hasPreviousGames;
        private bool _hasNextGames;

        private ObservableCollection<Game> _gamesSource;
        private ObservableCollection<GenericListClass> _competitionsSource;

        private readonly Team _team;
        // Played games (with a result), oldest first, and upcoming games, soonest first.
        private readonly List<Game> _previousGames;
        private readonly List<Game> _nextGames;
        private int _shownPreviousGames;
        private int _shownNextGames;

        #endregion

        #region Properties

        /// <summary>
        /// The tab title of the team detail.
        /// </summary>
        public string TabTitle {
            get { return _tabTitle; }
            set {
                _tabTitle = value;
                OnPropertyChanged(nameof(TabTitle));
            }
        }

        /// <summary>
        /// The title text: the team name.
        /// </summary>
        public string TitleText {
            get { return _titleText; }
            set {
                _titleText = value;
                OnPropertyChanged(nameof(TitleText));
            }
        }

        /// <summary>
        /// The logo source: the club logo passed in.
        /// </summary>
        public string LogoSource {
            get { return _logoSource; }
            set {
                _logoSource = value;
                OnPropertyChanged(nameof(LogoSource));
            }
        }

        /// <summary>
        /// The shirt and reserve shirt colours.
        /// </summary>
        public string TeamColors {
            get { return _teamColors; }
            set {
                _teamColors = value;
                OnPropertyChanged(nameof(TeamColors));
            }
        }

        /// <summary>
        /// Whether played games remain that are not shown yet.
        /// </summary>
        public bool HasPreviousGames {
            get { return _hasPreviousGames; }
            set {
                _hasPreviousGames = value;
                OnPropertyChanged(nameof(HasPreviousGames));
            }
        }

        /// <summary>
        /// Whether upcoming games remain that are not shown yet.
        /// </summary>
        public bool HasNextGames {
            get { return _hasNextGames; }
            set {
                _hasNextGames = value;
                OnPropertyChanged(nameof(HasNextGames));
            }
        }

        /// <summary>
        /// The shown games, in date order.
        /// </summary>
        public ObservableCollection<Game> GamesSource {
            get { return _gamesSource; }
            set {
                _gamesSource = value;
                OnPropertyChanged(nameof(GamesSource));
            }
        }

        /// <summary>
        /// The competitions (pools) the team plays in.
        /// </summary>
        public ObservableCollection<GenericListClass> CompetitionsSource {
            get { return _competitionsSource; }
            set {
                _competitionsSource = value;
                OnPropertyChanged(nameof(CompetitionsSource));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Shows the fetched team detail, or the club's own team entry when the detail is null,
        /// with the club logo. The first page of upcoming games is shown; played games come in
        /// through LoadPreviousGamesCommand.
        /// </summary>
        public TeamDetailViewModel(Team teamDetail, Club club, Team team, ObservableCollection<Game> games, string imgSource)
        {
            _team = teamDetail ?? team;
            TabTitle = _team.Name;
            TitleText = _team.Name;
            LogoSource = string.IsNullOrEmpty(imgSource) ? "icon.png" : imgSource;
            TeamColors = "Kleuren: " + _team.ShirtColor.CheckNull() + " / " + _team.ReserveShirtColor.CheckNull();

            // The list spans many days, so every game shows its date next to its start time.
            var ordered = games.OrderBy(x => GameDate(x)).ThenBy(x => x.StartTime.ToDouble()).ToList();
            foreach (var game in ordered)
            {
                game.ShowDate = true;
            }
            _previousGames = ordered.Where(x => !string.IsNullOrEmpty(x.Result)).ToList();
            _nextGames = ordered.Where(x => string.IsNullOrEmpty(x.Result)).ToList();

            GamesSource = new ObservableCollection<Game>();
            LoadNextGames();
            HasPreviousGames = _previousGames.Count > 0;

            CompetitionsSource = new ObservableCollection<GenericListClass>(
                _team.Pools.Select(p => new GenericListClass
                {
                    Id = p.Id,
                    Name = p.Name,
                    Type = FavType.Reeks
                }));
        }

        #endregion

        #region Methods

        /// <summary>
        /// The game date, given as dd-MM-yyyy; an unreadable date sorts first.
        /// </summary>
        private static DateTime GameDate(Game game)
        {
            return DateTime.TryParseExact(game.Date, "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date
                : DateTime.MinValue;
        }

        /// <summary>
        /// Appends the next page of upcoming games.
        /// </summary>
        private void LoadNextGames()
        {
            foreach (var game in _nextGames.Skip(_shownNextGames).Take(GamesPageSize))
            {
                GamesSource.Add(game);
                _shownNextGames++;
            }
            HasNextGames = _shownNextGames < _nextGames.Count;
        }

        /// <summary>
        /// Puts the page of played games just before the shown ones at the top of the list.
        /// </summary>
        private void LoadPreviousGames()
        {
            int end = _previousGames.Count - _shownPreviousGames;
            int start = Math.Max(0, end - GamesPageSize);
            for (int i = end - 1; i >= start; i--)
            {
                GamesSource.Insert(0, _previousGames[i]);
                _shownPreviousGames++;
            }
            HasPreviousGames = _shownPreviousGames < _previousGames.Count;
        }

        /// <summary>
        /// Opens the game detail as the game calendar does: the match, both teams, both clubs and
        /// the home team's pool of the game are fetched first.
        /// </summary>
        private async Task GameSelected(Game game)
        {
            Dialog.DisplayLoader("Wedstrijd ophalen...", true);

            GameDetail gameToPass = (GameDetail)await APIService.Execute(game.Id, APIMethods.GetMatchDetail);
            Team gameHomeTeam = (Team)await APIService.Execute(gameToPass?.Game.FirstTeamDetailId, APIMethods.GetTeamDetail);
            Team gameAwayTeam = (Team)await APIService.Execute(gameToPass?.Game.SecondTeamDetailId, APIMethods.GetTeamDetail);

            if (gameHomeTeam != null && gameAwayTeam != null)
            {
                Club gameHomeClub = (Club)await APIService.Execute(gameHomeTeam.Id.Substring(0, 8), APIMethods.GetClubDetail);
                Club gameAwayClub = (Club)await APIService.Execute(gameAwayTeam.Id.Substring(0, 8), APIMethods.GetClubDetail);
                Pool poolToPass = gameHomeTeam.Pools.SingleOrDefault(x => x.Id == gameToPass.Game.PoolId);
                await Navigation.NavigateTo("GameDetailViewModel", new object[] { gameToPass.Game, poolToPass, gameHomeClub, gameAwayClub });
            }
            else
            {
                Dialog.DisplayAlert("Error", "Kan een van de teams niet vinden!");
            }
            Dialog.DisplayLoader("Wedstrijd ophalen...", false);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Opens the tapped game.
        /// </summary>
        public ICommand SelectedNextGameCommand {
            get {
                return new CustomCommand<Game>(async game => await GameSelected(game));
            }
        }

        /// <summary>
        /// Adds the previous page of played games.
        /// </summary>
        public ICommand LoadPreviousGamesCommand {
            get {
                return new CustomCommand(LoadPreviousGames);
            }
        }

        /// <summary>
        /// Adds the next page of upcoming games.
        /// </summary>
        public ICommand LoadNextGamesCommand {
            get {
                return new CustomCommand(LoadNextGames);
            }
        }

        /// <summary>
        /// Opens the standings of the tapped competition, fetched fresh as the game calendar does.
        /// </summary>
        public ICommand SelectedCompetitionsCommand {
            get {
                return new CustomCommand<GenericListClass>(async obj => {
                    Dialog.DisplayLoader("Rangschikking ophalen...", true);
                    Pool poolToPass = (Pool)await APIService.Execute(obj.Id, APIMethods.GetPoolDetail);
                    await Navigation.NavigateTo("RankingViewModel", new object[] { poolToPass });
                    Dialog.DisplayLoader("Rangschikking ophalen...", false);
                });
            }
        }

        /// <summary>
        /// The current page changed command: the info tab shows the team name, the competitions
        /// tab its own name.
        /// </summary>
        public ICommand CurrentPageChangedCommand {
            get {
                return new CustomCommand<MenuItemsEnum>((page) => {
                    switch (page) {
                        case MenuItemsEnum.TeamDetail:
                            TabTitle = _team.Name;
                            break;
                        case MenuItemsEnum.Competities:
                            TabTitle = page.ToString();
                            break;
                    }
                });
            }
        }

        #endregion
    }
}
