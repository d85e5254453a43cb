/*
 * A view with no content of its own that exposes its web source as a two-way bindable string,
 * empty by default.
 */
using Xamarin.Forms;

namespace VelriBex.Controls
{
    public class NonScrollableWebView : View
    {
        public static readonly BindableProperty WebviewSourceProperty =
            BindableProperty.Create("WebViewSource", typeof(string), typeof(NonScrollableWebView),
                string.Empty, BindingMode.TwoWay);
        public string WebviewSource
        {
            get { return (string)GetValue(WebviewSourceProperty); }
            set { SetValue(WebviewSourceProperty, value); }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Reacts only to changes of this one property. Assigning the current value back goes
            // through SetValue again.
            if (propertyName == WebviewSourceProperty.PropertyName)
                WebviewSource = WebviewSource;
        }
    }
}
