/*
 * A Switch that runs a bound command on every Toggled event.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class ExtendedSwitch : Switch
    {
        public static readonly BindableProperty ToggledCommandProperty =
                BindableProperty.Create(nameof(ToggledCommand),
                                        typeof(ICommand),
                                        typeof(ExtendedSwitch),
                                        null);

        public ExtendedSwitch()
        {
            Toggled += (sender, e) =>
            {
                // The new state is not passed on, because the parameter is null. A command that
                // needs the value must read IsToggled or its bound property.
                ToggledCommand?.Execute(null);
            };
        }

        public ICommand ToggledCommand
        {
            get => (ICommand)GetValue(ToggledCommandProperty);
            set => SetValue(ToggledCommandProperty, value);
        }
    }
}
