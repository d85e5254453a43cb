/*
 * Turns a bound string into an image source that loads from that URI with caching enabled for 30
 * days.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class StringToUriSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // A null value and a string that is empty after ToString both produce an empty
                // string instead of an image source.
                return string.Empty;
            }
            else if (!String.IsNullOrEmpty(value.ToString()))
            {
                // The text must be an absolute URI; otherwise the Uri constructor throws.
                return new UriImageSource
                {
                    Uri = new Uri(value.ToString()),
                    CachingEnabled = true,
                    CacheValidity = TimeSpan.FromDays(30)
                };
            }
            else
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
