/*
 * Chooses the circle icon for the top-favourite marker from a bool.
 */
using System;
using VelriBex.Constants;
using VelriBex.Core.Model;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class IsSelectedTopFavoriteToIconSourceConverter : MarkupConverterExtension<IsSelectedTopFavoriteToIconSourceValueConverter> { }

    public class IsSelectedTopFavoriteToIconSourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Values that are not a bool give a null source.
            if (!(value is bool isSelectedFavoriteTop)) return null;

            // The mapping is inverted: false gives "CircleFilled" and true gives "Circle".
            return !isSelectedFavoriteTop ? "CircleFilled" : "Circle";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
