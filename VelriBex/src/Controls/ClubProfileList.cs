/*
 * Builds a vertical list of tappable rows, one per GenericListClass, each showing the item's Name
 * with an arrow and a separator line beneath. The list is rebuilt in full only when the
 * ItemsSource property itself is assigned; adding to or removing from the existing collection does
 * not refresh the rows. A tap is turned back into its item by matching the tapped Grid's position
 * in _uiItems against the same index in ItemsSource, and that item is passed to
 * ItemSelectedCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using VelriBex.Core.Model;
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class ClubProfileList : ContentView
    {
        /// <summary>
        /// Outer container for all rows; it is created once and reused on every rebuild.
        /// </summary>
        StackLayout _parentStack;
        /// <summary>
        /// A single recognizer is shared by every row, so the tap handler must use the sender to
        /// tell rows apart.
        /// </summary>
        TapGestureRecognizer _tgr;
        /// <summary>
        /// Row grids in the same order as ItemsSource, so index i here pairs with ItemsSource[i].
        /// </summary>
        List<Grid> _uiItems;

        public ClubProfileList()
        {
            _parentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                BackgroundColor = Color.Transparent
            };

            _tgr = new TapGestureRecognizer();
            _tgr.Tapped += _tgr_Tapped;
            _uiItems = new List<Grid>();
        }

        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create("ItemsSource", typeof(ObservableCollection<GenericListClass>), typeof(ClubProfileList), new ObservableCollection<GenericListClass>());

        public ObservableCollection<GenericListClass> ItemsSource
        {
            get => (ObservableCollection<GenericListClass>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly BindableProperty ItemSelectedCommandProperty =
            BindableProperty.Create("ItemSelectedCommand", typeof(ICommand), typeof(ClubProfileList));

        public ICommand ItemSelectedCommand
        {
            get => (ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }

        /// <summary>
        /// Content is assigned only in MakeView, so the control shows nothing until ItemsSource is
        /// set at least once.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                MakeView();
            }
        }
        private void _tgr_Tapped(object sender, EventArgs e)
        {
            var selected = (Grid)sender;
            GenericListClass tappedItem = null;
            // For example, a tap on the third grid matches at i = 2 and selects ItemsSource[2]; if
            // no grid matches, tappedItem stays null and the command still runs with null.
            for (int i = 0; i < _uiItems.Count; i++)
            {
                if (_uiItems[i] == selected)
                {
                    tappedItem = ItemsSource[i];
                }
            }
            ItemSelectedCommand?.Execute(tappedItem);
        }

        void MakeView()
        {
            // Both lists are cleared together so each grid's index stays aligned with its item;
            // otherwise old grids would shift every later index.
            _parentStack.Children.Clear();
            _uiItems.Clear();
            // ItemsSource must be non-null here, since foreach over null throws a
            // NullReferenceException.
            foreach (var item in ItemsSource)
            {
                CreateView(item);
            }
            Content = _parentStack;
        }

        void CreateView(GenericListClass item)
        {
            StackLayout parent = new StackLayout
            {
                Padding = 0,
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent
            };
            var grid = new Grid
            {
                Padding = new Thickness(15, 12),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.Transparent,
                ColumnSpacing = 15
            };
            // The star column takes the remaining width for the name, while the auto column is
            // sized to fit the arrow.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            var lb = new Label
            {
                Text = item.Name,
                TextColor = Constants.DefaultColors.MainColor,
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            var arrowLabel = new Label
            {
                FontSize = 18,
                Text = ">",
                TextColor = Constants.DefaultColors.AccentColor,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.End
            };
            // A one-unit-high coloured strip drawn under each row as a divider.
            var separator = new StackLayout
            {
                BackgroundColor = Constants.DefaultColors.SeparatorColor,
                Padding = 0,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            grid.Children.Add(lb, 0, 0);
            grid.Children.Add(arrowLabel, 1, 0);
            // The grid is recorded before it is added to the layout, keeping _uiItems in
            // ItemsSource order.
            _uiItems.Add(grid);
            grid.GestureRecognizers.Add(_tgr);
            parent.Children.Add(grid);
            parent.Children.Add(separator);
            _parentStack.Children.Add(parent);
        }
    }
}
