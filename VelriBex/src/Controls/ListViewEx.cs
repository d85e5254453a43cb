/*
 * Turns a row selection in a list into a command call. The constructor hooks the selection
 * handler, which runs the bindable Command with the selected item and then clears the selection.
 * With no Command bound, selecting a row only clears the selection.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class ListViewEx : ListView
    {
        public ListViewEx() : base()
        {
            ItemSelected += OnItemSelected;
        }

        /// <summary>
        /// A bindable property lets XAML bind Command to a view model command. It defaults to null
        /// and uses two-way binding.
        /// </summary>
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(propertyName: "Command",
            returnType: typeof(ICommand),
            declaringType: typeof(ListViewEx),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay);

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises ItemSelected again with no item: nothing to run.
            if (e?.SelectedItem == null)
                return;

            if (Command != null)
            {
                // The selected row's item becomes the command parameter.
                Command.Execute(e.SelectedItem);
            }
            // Clearing lets the same row be tapped again.
            SelectedItem = null;
        }
    }
}
