/*
 * A DatePicker that passes each chosen date to a bound command together with whether the picker
 * had focus. It also focuses itself when an "Open Date Picker" message arrives, so other code can
 * open it without holding a reference to it.
 */
using System;
using System.Windows.Input;
using VelriBex.Core.Model;
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty DateSelectedCommandProperty =
                        BindableProperty.Create(nameof(DateSelectedCommand),
                                                typeof(ICommand),
                                                typeof(CustomDatePicker),
                                                null);

        int count = 0;
        public CustomDatePicker()
        {
            DateSelected += DateSelectedEvent;
            // The subscriber is this instance. Every picker built this way reacts to a message
            // sent by an OpenDatePickerMessage under this exact text.
            MessagingCenter.Subscribe<OpenDatePickerMessage>(this, "Open Date Picker", (obj) =>
            {
                OnOpenedDatePicker(obj);
            });
        }

        public ICommand DateSelectedCommand
        {
            get => (ICommand)GetValue(DateSelectedCommandProperty);
            set => SetValue(DateSelectedCommandProperty, value);
        }

        private void DateSelectedEvent(object sender, DateChangedEventArgs e)
        {
            // Item1 is the focus state at the moment of selection and Item2 is the new date, so
            // the command receives both in one parameter.
            Tuple<bool, DateTime> response = new Tuple<bool, DateTime>(IsFocused, e.NewDate);
            DateSelectedCommand?.Execute(response);
            ++count;
        }

        private void OnOpenedDatePicker(OpenDatePickerMessage obj)
        {
            // The check skips a second Focus call when the picker already has focus.
            if (!IsFocused)
                Focus();
        }
    }
}
