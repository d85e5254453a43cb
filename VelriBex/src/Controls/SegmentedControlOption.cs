using Xamarin.Forms;

namespace VelriBex.Controls
{
    /// <summary>
    /// One option of a SegmentedControl; its Text is what SelectedValue is compared with.
    /// </summary>
    public class SegmentedControlOption : View
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SegmentedControlOption), null);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
