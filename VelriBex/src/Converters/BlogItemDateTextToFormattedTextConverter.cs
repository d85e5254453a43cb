/*
 * Turns an ApiItem into the date text shown for a blog or event entry. Events show their start
 * date, followed by " tot en met " and the end date when an end is set. Every other item type
 * shows its publish date.
 */
using System;
using VelriBex.Core.Extensions;
using VelriBex.Core.Model;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class BlogItemDateTextToFormattedTextConverter : MarkupConverterExtension<BlogItemDateTextToFormattedTextValueConverter> { }

    public class BlogItemDateTextToFormattedTextValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything that is not an ApiItem, including null, gets the fixed text "Onbekend".
            if (!(value is ApiItem apiItem)) return "Onbekend";

            // StartsOn, EndsOn and PublishedOn are converted as Unix timestamps. ToString without
            // a provider uses the thread's current culture for month names, not the culture
            // argument.
            var startTime = apiItem.StartsOn != null ? apiItem.StartsOn.UnixTimeStampToDateTime().ToString("dd MMMMM yyyy") : "Onbekend";
            var endsWith = apiItem.EndsOn != null ? " tot en met " : string.Empty;
            var end = apiItem.EndsOn != null ? apiItem.EndsOn.UnixTimeStampToDateTime().ToString("dd MMMMM yyyy") : string.Empty;
            var date = apiItem.PublishedOn.UnixTimeStampToDateTime().ToString("dd MMMMM yyyy");

            // For an event with both dates, this gives "start tot en met end". Without EndsOn, it
            // gives only the start date.
            return apiItem.ItemType == Core.Model.Enum.ApiItemType.Event ? startTime + endsWith + end : date;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
