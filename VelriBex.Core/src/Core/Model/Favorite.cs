using VelriBex.Core.Model.Enum;

namespace VelriBex.Core.Model
{
    /// <summary>
    /// A club, team or pool the user follows, as the app keeps it.
    /// </summary>
    public class Favorite
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public FavType Type { get; set; }

        public bool IsSelected { get; set; }

        public bool HasEyeSelected { get; set; }

        public bool HasTeamsSelected { get; set; }

        public TopFavoritesEnum TopFavorite { get; set; }

        public string LogoSource { get; set; }

        public string Entity { get; set; }
    }
}
