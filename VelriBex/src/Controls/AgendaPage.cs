/*
 * A ContentPage that holds a bindable ItemSelectedCommand so a view model can supply it through
 * binding; nothing in this class ever executes the command.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class AgendaPage : ContentPage
    {
        public static readonly BindableProperty ItemSelectedCommandProperty =
            BindableProperty.Create("ItemSelectedCommand", typeof(ICommand), typeof(AgendaPage));


        public ICommand ItemSelectedCommand
        {
            get => (ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }
    }
}
