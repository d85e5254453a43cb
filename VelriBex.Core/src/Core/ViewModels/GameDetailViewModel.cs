/*
 * Shows one game's details and lets the user enter its final score. The constructor copies the
 * game's fields into the bindable text properties, deriving the round, date, location and
 * competition label, and keeps the game, pool and both clubs in fields for the commands. The map
 * command geocodes a string and opens the maps service at the coordinates. The series command
 * navigates to the ranking with the pool. The result command asks for a security code and a score,
 * sends a padded result to the API, and on an "OK" reply updates the bound game, broadcasts a
 * message and sends push notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Newtonsoft.Json;
using VelriBex.Core.Extensions;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using VelriBex.Core.Model.Messages;
using VelriBex.Model;
using Xamarin.Forms;

namespace VelriBex.Core.ViewModels
{
    public class GameDetailViewModel : BaseViewModel
    {
        private string _gameDay;
        private string _gameRound;
        private string _gameSeries;
        private string _competitionType;
        private string _gameCode;
        private string _gameReferees;
        private string _gameLocation;
        /// <summary>
        /// Always holds exactly one game: the constructor sets it to a one-item collection, and a
        /// successful result entry replaces it with a new one-item collection.
        /// </summary>
        private ObservableCollection<Game> _gamesSource;
        private Pool _gamePool;
        private Game _game;
        private Club _homeClub;
        private Club _awayClub;
        public string GameDay
        {
            get
            {
                return _gameDay;
            }

            set
            {
                _gameDay = value;
                OnPropertyChanged("GameDay");
            }
        }

        public string GameRound
        {
            get
            {
                return _gameRound;
            }

            set
            {
                _gameRound = value;
                OnPropertyChanged("GameRound");
            }
        }

        public string GameSeries
        {
            get
            {
                return _gameSeries;
            }

            set
            {
                _gameSeries = value;
                OnPropertyChanged("GameSeries");
            }
        }

        public string CompetitionType
        {
            get
            {
                return _competitionType;
            }

            set
            {
                _competitionType = value;
                OnPropertyChanged("CompetitionType");
            }
        }

        public string GameCode
        {
            get
            {
                return _gameCode;
            }

            set
            {
                _gameCode = value;
                OnPropertyChanged("GameCode");
            }
        }

        public string GameReferees
        {
            get
            {
                return _gameReferees;
            }

            set
            {
                _gameReferees = value;
                OnPropertyChanged("GameReferees");
            }
        }

        public string GameLocation
        {
            get
            {
                return _gameLocation;
            }

            set
            {
                _gameLocation = value;
                OnPropertyChanged("GameLocation");
            }
        }

        public ObservableCollection<Game> GamesSource
        {
            get
            {
                return _gamesSource;
            }

            set
            {
                _gamesSource = value;
                OnPropertyChanged("GamesSource");
            }
        }

        /// <summary>
        /// Has no change notification of its own; EnterResultCommand raises it by hand after
        /// changing the game's Result. It starts as the same instance as _game.
        /// </summary>
        public Game Game { get; set; }

        /// <summary>
        /// All display properties are filled here, once, from the game and pool given; nothing
        /// recomputes them later except GamesSource after a result is entered.
        /// </summary>
        public GameDetailViewModel(Game game, Pool gamePool, 
            Club teamHomeClub, Club teamAwayClub)
        {
            _homeClub = teamHomeClub;
            _awayClub = teamAwayClub;
            _gamePool = gamePool;
            _game = game;
            Game = game;
            PageTitle = "Wedstrijdinfo";

            // The single game is wrapped in a collection so it can be shown through a list-style
            // binding.
            var gamesList = new ObservableCollection<Game>
            {
                game
            };

            GamesSource = gamesList;

            // Falls back to the fixed text when either the accommodation detail or its address is
            // null.
            GameLocation =
                game.AccomodationDetail?.Address?.ToString() ?? "Geen locatie gevonden...";

            GameSeries = game.PoolName;
            GameCode = game.GameId;

            // Without a pool the label uses the fixed fallback text instead of the pool's
            // category.
            var competition = gamePool != null
                ? gamePool.Category.CheckIfNull("competitie")
                : "Geen competitie gevonden...";
            // Combines the pool name from the game with the competition text, for example "U12 A:
            // competitie X".
            CompetitionType = $"{GameSeries}: {competition}";
            GameReferees = game.Referees.CheckIfOffNull();
            // The round is the last two characters of the game id, so "ABC0412" gives "12".
            GameRound = game.GameId.Substring(game.GameId.Length - 2, 2);
            // The date string must be in dd-MM-yyyy form for the parse to succeed.
            GameDay =
                DateTime.ParseExact(game.Date.CheckIfDateNull(), "dd-MM-yyyy", null)
                    .ToFormattedString();
        }

        /// <summary>
        /// Each read of the property builds a new command. The parameter is the string passed to
        /// the geocoder, and the loader is shown while the lookup runs.
        /// </summary>
        public ICommand OpenMapsCommand
        {
            get
            {
                return new CustomCommand<string>(async obj =>
                {
                    Dialog.DisplayLoader("Locatie ophalen...",true);
                    var geocoded = await GeoCoderService.GetCoordinates(obj);
                    // The geocoder returns a pair, and its two items are passed in order to the
                    // maps service.
                    MapsService.OpenMaps(geocoded.Item1, geocoded.Item2);
                    Dialog.DisplayLoader("Locatie ophalen...", false);
                });
            }
        }

        /// <summary>
        /// The command parameter is ignored; without a pool nothing happens.
        /// </summary>
        public ICommand GoToGameSeriesCommand
        {
            get
            {
                return new CustomCommand<string>(async (obj) =>
                {
                    if (_gamePool != null) await Navigation.NavigateTo("RankingViewModel", _gamePool);
                });
            }
        }

        /// <summary>
        /// Two prompts run in sequence. An empty or cancelled security code stops before the score
        /// prompt, and an empty score stops before any API call or loader.
        /// </summary>
        public ICommand EnterResultCommand
        {
            get
            {
                return new CustomCommand(async () =>
                {
                    var title = "Vul uw security code in";
                    var message = "Om een uitslag in te voegen moet u uw security code ingeven.";
                    string input = await Dialog.DisplayInputAlert(title, message, "Security code");

                    var titleResult = "Vul de uitslag in";
                    var messageResult = "De input moet numeriek zijn en max. 3 cijfers hebben.";
                    if (!string.IsNullOrEmpty(input))
                    {
                        // The score is expected as home-away, for example "3-12", and is split on
                        // its dash below.
                        var result = await Dialog.DisplayInputAlert(titleResult, messageResult, "Uitslag thuisteam", true);
                        if (!string.IsNullOrEmpty(result))
                        {
                            Logger.Log(result);
                            Dialog.DisplayLoader("Resultaat ingeven...", true);
                            // Result is in format x-y with max 3chars each;
                            var homeScore = result.Split('-')[0];
                            var awayScore = result.Split('-')[1];
                            // The notification text escapes "&" in the team names as "%26". It
                            // uses the pool name when a pool exists, and otherwise the pool name
                            // stored on the game.
                            var score = $"De eindscore van de wedstrijd in de reeks {_gamePool?.Name ?? _game.PoolName} tussen {_game.FirstTeamDetailName.Replace("&", "%26")}" +
                                        $" en {_game.SecondTeamDetailName.Replace("&", "%26")} is {homeScore}-{awayScore}";

                            // For the alignment of the result to work in the API. Max resultChar is 7.
                            var homeScoreChar = ConvertScore(homeScore);
                            var awayScoreChar = ConvertScore(awayScore);
                            // With scores "3" and "12" this gives "  3- 12", seven characters.
                            var resultString = homeScoreChar + "-" + awayScoreChar;

                            // The security code typed by the user is sent with the game id, the
                            // padded result and both team ids.
                            var response = await APIService.EnterGameResult(_game.Id,resultString, input, _game.FirstTeamDetailId,_game.SecondTeamDetailId);
                            Logger.Log(response);
                            // The reply is compared case-insensitively, so "ok" also counts as
                            // success; any other text shows the failure alert.
                            if (response.ToUpper().Equals("OK"))
                            {
                                Dialog.DisplayLoader("Resultaat ingeven...", false);
                                Dialog.DisplayAlert("Succes!", "Je score werd met succes ingegeven!");
                                // The unpadded text as typed, for example "3-12", is stored on the
                                // game, not the padded string sent to the API.
                                _game.Result = result;
                                var newGamesList = new System.Collections.Generic.List<Game>() { _game };

                                // A new collection is assigned, not the existing one changed in
                                // place. Setting the property raises the change event, so bound
                                // views rebuild with the updated result; the view binds Game.
                                GamesSource = new ObservableCollection<Game>(newGamesList);
                                OnPropertyChanged(nameof(Game));
                                // Other screens can subscribe to this message key to receive the
                                // edited game.
                                MessagingCenter.Send(new ResultEnteredMessage()
                                    {EditedGame = _game}, "Entered result");
                                // Pushes go out only after the screen and the message are updated.
                                // Each topic is one digit prefixed to an id: both teams, both
                                // clubs, and the pool when there is one.
                                await APIService.SendPush("3"+_game.FirstTeamDetailId,"3"+_game.FirstTeamDetailId, score);
                                await APIService.SendPush("3"+_game.SecondTeamDetailId,"3"+_game.SecondTeamDetailId, score);
                                await APIService.SendPush("2"+_homeClub.Id, "2"+_homeClub.Id, score);
                                await APIService.SendPush("2"+_awayClub.Id, "2"+_awayClub.Id, score);
                                if (_gamePool != null)
                                    await APIService.SendPush("6" + _gamePool.Id, "6" + _gamePool.Id, score);
                            }
                            else
                            {
                                Dialog.DisplayLoader("Resultaat ingeven...", false);
                                Dialog.DisplayAlert("Mislukt!", "Er liep iets mis bij het ingeven van je score!");
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Left-pads a score with spaces to three characters: "5" becomes "  5" and "42" becomes "
        /// 42". Three characters or more are returned unchanged.
        /// </summary>
        private string ConvertScore(string input)
        {
            switch (input.Length)
            {
                case 1:
                    return "  " + input;
                case 2:
                    return " " + input;
                case 3:
                    return input;
                default:
                    return input;
            }
        }
    }
}
