/*
 * Builds the image source for an ApiItem from a remote base folder and the item's image name, or
 * falls back to the local "clubDetail.png".
 */
using System;
using VelriBex.Core.Model;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class BlogItemImageNullToPlaceholderConverter : MarkupConverterExtension<BlogItemImageNullToPlaceholderValueConverter> { }

    public class BlogItemImageNullToPlaceholderValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The fallback is used for null, for values that are not an ApiItem, and for an empty
            // Image.
            if (!(value is ApiItem apiItem)) return "clubDetail.png";
            if (string.IsNullOrEmpty(apiItem.Image)) return "clubDetail.png";

            // Events and other items keep their 800x500 images in different folders. Image is
            // appended as is, so it must be a bare file name.
            var baseImagePath =
                apiItem.ItemType == Core.Model.Enum.ApiItemType.Event
                ? "http://www.sportsleague.example/src/Frontend/Files/events/images/800x500/"
                : "http://www.sportsleague.example/src/Frontend/Files/blog/images/800x500/";
            return baseImagePath + apiItem.Image;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
