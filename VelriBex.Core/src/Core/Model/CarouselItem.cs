using System;
using System.Collections.ObjectModel;
using VelriBex.Model;

namespace VelriBex.Core.Model
{
    /// <summary>
    /// One day of the game calendar carousel.
    /// </summary>
    public class CarouselItem
    {
        public ObservableCollection<Game> Games { get; set; }

        public DateTime SelectedDate { get; set; }

        public bool IsRefreshed { get; set; }

        public bool HasGames => Games != null && Games.Count > 0;
    }
}
