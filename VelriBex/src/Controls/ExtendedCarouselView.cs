/*
 * A View that only carries bindable values for a carousel: the CarouselItem collection, the
 * template used for each item, and a command intended for page changes. No drawing, paging or
 * command calls happen in this class, so any behaviour depends on code elsewhere that reads these
 * properties.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using VelriBex.Core.Model;
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class ExtendedCarouselView:View
    {
        /// <summary>
        /// No default value is given, so ItemsSource is null until it is set.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
               BindableProperty.Create("ItemsSource", typeof(ObservableCollection<CarouselItem>), typeof(ExtendedCarouselView));
        public ObservableCollection<CarouselItem> ItemsSource
        {
            get => (ObservableCollection<CarouselItem>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }


        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(ExtendedCarouselView));
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// This class never executes this command itself.
        /// </summary>
        public static readonly BindableProperty PageChangedCommandProperty =
               BindableProperty.Create("PageChangedCommand", typeof(ICommand), typeof(ExtendedCarouselView));
        public ICommand PageChangedCommand
        {
            get => (ICommand)GetValue(PageChangedCommandProperty);
            set => SetValue(PageChangedCommandProperty, value);
        }        
    }
}
