/*
 * Maps a bool to a colour: true gives the platform's normal colour and false gives red.
 */
using System;
using Xamarin.Forms;
using VelriBex.Constants;

namespace VelriBex.Converters
{
    public class BoolToColorConverter : MarkupConverterExtension<BoolToColorValueConverter> { }

    public class BoolToColorValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;

            // Android uses MainTextColor and every other platform uses MainColor. A non-null value
            // that is not a bool makes the cast throw.
            Color correctColor = Device.RuntimePlatform == "Android" ? DefaultColors.MainTextColor : DefaultColors.MainColor;
            return (bool)value ? correctColor : Color.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;
            // Any colour other than red reads back as true, so both platform colours give true.
            return (Color)value != Color.Red;
        }
    }
}
