/*
 * Adds three bindable properties to Entry: an underline color (white by default), a numeric flag
 * and a border flag (both false by default). They are stored through BindableProperty so XAML and
 * bindings can set them. Nothing in this class reads them, and the constructor adds no behavior.
 * So whatever effect they have comes from code that reads these properties elsewhere.
 */
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class ExtendedEntry : Entry
    {
        public static readonly BindableProperty UnderlineColorProperty =
                        BindableProperty.Create(nameof(UnderlineColor),
                                                typeof(Color),
                                                typeof(ExtendedEntry),
                                                Color.White);

        public static readonly BindableProperty IsNumericProperty =
                        BindableProperty.Create(nameof(IsNumeric),
                                                typeof(bool),
                                                typeof(ExtendedEntry),
                                                false);

        public static readonly BindableProperty HasBorderProperty =
                        BindableProperty.Create(nameof(HasBorder),
                                                typeof(bool),
                                                typeof(ExtendedEntry),
                                                false);

        public Color UnderlineColor
        {
            get => (Color)GetValue(UnderlineColorProperty);
            set => SetValue(UnderlineColorProperty, value);
        }

        public bool IsNumeric
        {
            get => (bool)GetValue(IsNumericProperty);
            set => SetValue(IsNumericProperty, value);
        }

        public bool HasBorder
        {
            get => (bool)GetValue(HasBorderProperty);
            set => SetValue(HasBorderProperty, value);
        }

        public ExtendedEntry()
        {
        }
    }
}
