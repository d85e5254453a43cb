/*
 * A ContentPage with a bindable ItemSelectedCommand that bindings can set and read; the page
 * itself never invokes the command.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class CustomPage : ContentPage
    {
        public static readonly BindableProperty ItemSelectedCommandProperty =
            BindableProperty.Create("ItemSelectedCommand", typeof(ICommand), typeof(CustomPage));

        public ICommand ItemSelectedCommand
        {
            get => (ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }
    }
}
