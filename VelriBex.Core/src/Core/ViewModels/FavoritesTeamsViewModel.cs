/*
 * Drives a team-picking screen. It takes a list of favorites and a club, lets the user toggle
 * teams one at a time or all at once, filters the shown list by typed text, and reports the choice
 * through MessagingCenter under the "Favorites" key. _favoritesToShow holds the full list,
 * FavoritesSource holds the list currently shown, and _teams holds the chosen subset that
 * DoneCommand sends. Selection flags live on the Favorite objects themselves, so toggles, bulk
 * changes and resets alter the same instances the caller passed in. BackCommand sends an empty
 * result unless DoneCommand ran first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MoreLinq;
using VelriBex.Core.Infrastructure;
using VelriBex.Core.Model;
using Xamarin.Forms;

namespace VelriBex.Core.ViewModels
{
    public class FavoritesTeamsViewModel : BaseViewModel
    {
        private string _allFavosSource;
        private ObservableCollection<Favorite> _favoritesSource;
        private ObservableCollection<Favorite> _teams;
        private ObservableCollection<Favorite> _favoritesToShow;
        private Favorite _favClub;
        /// <summary>
        /// Only DoneCommand sets this. BackCommand reads it to skip clearing selections after a
        /// confirmed choice.
        /// </summary>
        private bool _fromDoneCommand = false;

        public string AllFavosSource
        {
            get => _allFavosSource;
            set
            {
                _allFavosSource = value;
                OnPropertyChanged(nameof(AllFavosSource));
            }
        }

        public ObservableCollection<Favorite> FavoritesSource
        {
            get => _favoritesSource;
            set
            {
                _favoritesSource = value;
                OnPropertyChanged(nameof(FavoritesSource));
            }
        }

        public FavoritesTeamsViewModel(ObservableCollection<Favorite> favorites, Favorite club)
        {
            _favClub = club;
            _teams = new ObservableCollection<Favorite>();
            // Both fields start as the caller's own collection instance. Later filtering swaps
            // FavoritesSource but leaves this full list intact.
            _favoritesToShow = favorites;
            FavoritesSource = favorites;
            var isFavosSelected = false;
            // The star icon starts filled if any incoming team is already selected; those teams
            // are part of the choice from the start.
            foreach (var fav in favorites)
            {
                if (fav.IsSelected)
                {
                    isFavosSelected = true;
                    _teams.Add(fav);
                }
            }

            AllFavosSource = isFavosSelected ? "starOrange.png" : "star.png";
        }

        public ICommand FavoriteSelected
        {
            get
            {
                return new CustomCommand<Favorite>(favorite =>
                {
                    // Toggles the tapped item and keeps _teams in step: a newly selected item is
                    // appended and a deselected one is removed. The star stays orange while any
                    // team remains chosen.
                    favorite.IsSelected = !favorite.IsSelected;
                    if (favorite.IsSelected)
                    {
                        favorite.HasEyeSelected = true;
                        _teams.Add(favorite);
                        AllFavosSource = "starOrange.png";
                    }
                    else
                    {
                        favorite.HasEyeSelected = false;
                        _teams.Remove(favorite);
                        AllFavosSource = _teams.Count > 0 ? "starOrange.png" : "star.png";
                    }

                    // Wrapping the same items in a new collection and assigning it raises the
                    // FavoritesSource change, so bound views pick up the altered flags.
                    FavoritesSource = new ObservableCollection<Favorite>(FavoritesSource);
                });
            }
        }

        public ICommand EntryTextChangedCommand
        {
            get
            {
                return new CustomCommand<string>(newText =>
                {
                    var itemsToAdd = new ObservableCollection<Favorite>();

                    // Text shorter than three characters shows the whole list again. Otherwise
                    // each name gets a case-insensitive substring test. The count check runs
                    // before each add, and the add at count 10 still passes, so up to eleven
                    // matches are kept. For example, typing "uni" against "United" and "Union"
                    // keeps both.
                    if (newText.Length >= 3)
                    {
                        foreach (var fav in _favoritesToShow)
                        {
                            if (itemsToAdd.Count <= 10 && fav.Name.ToUpper().Contains(newText.ToUpper()))
                                itemsToAdd.Add(fav);
                        }

                        FavoritesSource = itemsToAdd;
                    }
                    else
                    {
                        FavoritesSource = _favoritesToShow;
                    }
                });
            }
        }

        public ICommand DoneCommand
        {
            get
            {
                return new CustomCommand(() =>
                {
                    // The two branches differ only in HasTeamSelected, which is true when at least
                    // one team is chosen. The _teams instance itself is what gets sent.
                    if (_teams.Count > 0)
                        MessagingCenter.Send(new FavoritesMessage
                            {Favorites = _teams, HasTeamSelected = true, SelectedClub = _favClub}, "Favorites");
                    else
                        MessagingCenter.Send(new FavoritesMessage
                            {Favorites = _teams, HasTeamSelected = false, SelectedClub = _favClub}, "Favorites");

                    // This is set before navigating back so that BackCommand does not wipe the
                    // choice just sent.
                    _fromDoneCommand = true;
                    Navigation.GoBack();
                });
            }
        }

        public ICommand AddAllFavoritesCommand
        {
            get
            {
                return new CustomCommand(() =>
                {
                    var selectedFavsCount = 0;
                    foreach (var fav in _favoritesToShow)
                    {
                        if (fav.IsSelected)
                            selectedFavsCount++;
                    }

                    // If every item is already selected, all are deselected and _teams is emptied;
                    // otherwise all become selected. With five items and three selected, the else
                    // branch runs. An empty list matches 0 == 0 and takes the deselect path.
                    if (selectedFavsCount == _favoritesToShow.Count)
                    {
                        var updatedFavorites = new ObservableCollection<Favorite>();
                        foreach (var fav in _favoritesToShow)
                        {
                            fav.IsSelected = false;
                            fav.HasEyeSelected = false;
                            updatedFavorites.Add(fav);
                        }

                        AllFavosSource = "star.png";
                        _teams.Clear();
                        FavoritesSource = updatedFavorites;
                    }
                    else
                    {
                        var updatedFavorites = new ObservableCollection<Favorite>();
                        foreach (var fav in _favoritesToShow)
                        {
                            fav.IsSelected = true;
                            fav.HasEyeSelected = true;
                            updatedFavorites.Add(fav);
                        }

                        AllFavosSource = "starFilled.png";
                        // This copies into a new collection, so any reference held to the previous
                        // _teams no longer changes. Teams already picked are not added twice.
                        _teams = new ObservableCollection<Favorite>(_teams.Union(_favoritesToShow).ToList());
                        FavoritesSource = updatedFavorites;
                    }
                });
            }
        }

        public ICommand BackCommand
        {
            get
            {
                return new CustomCommand(() =>
                {
                    if (!_fromDoneCommand)
                    {
                        // Select is lazy, so ToList is what actually runs the lambda that clears
                        // both flags on every item. These are the same objects, so the caller's
                        // list is reset too.
                        _favoritesToShow = new ObservableCollection<Favorite>(
                            _favoritesToShow
                                .Select(c =>
                                {
                                    c.IsSelected = false;
                                    c.HasEyeSelected = false;
                                    return c;
                                }).ToList());

                        // Without a confirmed choice, listeners receive an empty list,
                        // HasTeamSelected false and a new blank Favorite as the club.
                        MessagingCenter.Send(new FavoritesMessage {Favorites = new ObservableCollection<Favorite>(), HasTeamSelected = false, SelectedClub = new Favorite()},
                            "Favorites");
                    }
                });
            }
        }
    }
}
