/*
 * Chooses the star icon name for a Favorite from its selection state.
 */
using System;
using VelriBex.Constants;
using VelriBex.Core.Model;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class FavoriteHasClubOrTeamsSelectedToStarIconConverter : MarkupConverterExtension<FavoriteHasClubOrTeamsSelectedToStarIconValueConverter> { }

    public class FavoriteHasClubOrTeamsSelectedToStarIconValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values that are not a Favorite give an empty source.
            if (!(value is Favorite favorite)) return string.Empty;
            // There are three states. Selected gives "starFilled". Not selected but with teams
            // selected gives "starOrange". Neither gives "star". IsSelected is checked first.
            if (!favorite.IsSelected)
            {
                return !favorite.HasTeamsSelected ? "star" : "starOrange";
            }
            return "starFilled";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
