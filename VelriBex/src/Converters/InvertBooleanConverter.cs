/*
 * Negates a bound bool for bindings that need the opposite of a flag.
 */
using System;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class InvertBooleanConverter : MarkupConverterExtension<InvertBooleanValueConverter> { }

    public class InvertBooleanValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null stays null. A non-null value that is not a bool throws at the cast.
            return value != null ? !(bool)value : (object)null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
