/*
 * Makes an element visible only when the bound FavType is Club.
 */
using System;
using VelriBex.Core.Model;
using VelriBex.Core.Model.Enum;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class FavoriteIsClubItemToVisibleConverter : MarkupConverterExtension<FavoriteIsClubItemToVisibleValueConverter> { }

    public class FavoriteIsClubItemToVisibleValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, or any value that is not a FavType, hides the element.
            if (!(value is FavType favType)) return false;
            return favType == FavType.Club;
        }

        /// <summary>
        /// The value is passed back unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
