/*
 * Lets one converter type be used directly as a XAML markup extension, and also forwards
 * conversions to it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace VelriBex.Converters
{
    public abstract class MarkupConverterExtension<T> : IMarkupExtension, IValueConverter where T : class, IValueConverter, new()
    {
        /// <summary>
        /// A static field in a generic class exists once per closed type T, so all uses with the
        /// same T share one converter.
        /// </summary>
        static T _converter;

        /// <summary>
        /// It is created on the first ProvideValue call, and Convert and ConvertBack depend on that
        /// call having happened.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_converter == null)
                _converter = new T();

            return _converter;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return _converter.Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return _converter.ConvertBack(value, targetType, parameter, culture);
        }
    }
}
