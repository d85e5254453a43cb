/*
 * Prepares a blog title for a label by turning a few HTML entities back into their characters.
 */
using System;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class BlogItemTitleToLabelTextConverter : MarkupConverterExtension<BlogItemTitleToLabelTextValueConverter> { }

    public class BlogItemTitleToLabelTextValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, or any value that is not a string, shows as an empty label.
            if (!(value is string title))
            {
                return string.Empty;
            }
            // Only these three entities are decoded, in this order. So "&amp;quot;" becomes
            // "&quot;", not a quote character.
            return title.Replace("&quot;", "\"")
                .Replace("&amp;", "&")
                .Replace("&#039;", "'");
        }

        /// <summary>
        /// One-way in practice: the text is returned unchanged, with no re-encoding of entities.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
