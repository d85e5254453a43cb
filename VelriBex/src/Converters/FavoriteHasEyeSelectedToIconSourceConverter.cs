/*
 * Chooses the eye icon name from a bool: "eyeoranje" when selected and "eyeblack" otherwise.
 */
using System;
using VelriBex.Constants;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class FavoriteHasEyeSelectedToIconSourceConverter : MarkupConverterExtension<FavoriteHasEyeSelectedToIconSourceValueConverter> { }

    public class FavoriteHasEyeSelectedToIconSourceValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, or any value that is not a bool, gives an empty source.
            if (!(value is bool hasEyeSelected)) return string.Empty;

            return hasEyeSelected ? "eyeoranje" : "eyeblack";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
