using System;
using System.Globalization;
using VelriBex.Core.Model;
using VelriBex.Views;
using Xamarin.Forms;

namespace VelriBex.Converters
{
    public class MenuItemToPageConverter : IValueConverter
    {
        /// <summary>
        /// Builds a new page on every call. Only Wedstrijdkalender maps to the calendar, and
        /// any other enum value falls back to NewsView.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            else if ((MenuItemsEnum)value == MenuItemsEnum.Wedstrijdkalender)
            {
                return new GameCalendarView();
            }
            else
            {
                return new NewsView();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
