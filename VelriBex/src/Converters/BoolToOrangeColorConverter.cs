/*
 * Maps true to AccentColor and false to MainColor. Unlike the other converters, it has no
 * MarkupConverterExtension wrapper.
 */
using System;
using VelriBex.Constants;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class BoolToOrangeColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return null;
            return (bool)value ? DefaultColors.AccentColor : DefaultColors.MainColor;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
