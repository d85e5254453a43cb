/*
 * Renders ExtendedEntry on Android. It tints the native EditText background with the element's
 * UnderlineColor and limits typing to digits when IsNumeric is set. It also switches the activity
 * window between resizing and not resizing for the keyboard as the entry gains or loses focus.
 * OnElementChanged applies these settings on attach, and OnElementPropertyChanged responds when
 * either of the two bindable properties changes.
 */
using Android.Content;
using Android.Graphics;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using VelriBex.Constants;
using VelriBex.Controls;
using VelriBex.Droid.Renderers;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ExtendedEntry), typeof(ExtendedEntryRenderer))]

namespace VelriBex.Droid.Renderers
{
    public class ExtendedEntryRenderer : EntryRenderer
    {
        private EditText _editText;

        public ExtendedEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            _editText = Control;

            if (Element != null)
            {
                // SrcIn keeps the background drawable's shape (its alpha) but replaces all of its
                // colours with UnderlineColor.
                Control.Background.SetColorFilter(((ExtendedEntry)Element).UnderlineColor.ToAndroid(), PorterDuff.Mode.SrcIn);
                // Once per control, also when the renderer is reused for a new element.
                Control.FocusChange -= Control_FocusChange;
                Control.FocusChange += Control_FocusChange;

                if (((ExtendedEntry)Element).IsNumeric)
                {
                    // DigitsKeyListener accepts only the listed characters, so no sign, decimal
                    // separator or space can be typed.
                    Control.KeyListener = DigitsKeyListener.GetInstance("1234567890");
                }
            }
        }

        /// <summary>
        /// When focused, AdjustResize shrinks the window above the keyboard. When focus is lost,
        /// AdjustNothing is set, so a keyboard opened elsewhere leaves the layout as it is. This
        /// assumes the renderer's Context is a FormsAppCompatActivity.
        /// </summary>
        private void Control_FocusChange(object sender, FocusChangeEventArgs e)
        {
            if (e.HasFocus)
            {
                (Context as Xamarin.Forms.Platform.Android.FormsAppCompatActivity).Window.SetSoftInputMode(SoftInput.AdjustResize);
            }
            else
            {
                (Context as Xamarin.Forms.Platform.Android.FormsAppCompatActivity).Window.SetSoftInputMode(SoftInput.AdjustNothing);
            }
        }

        /// <summary>
        /// Only changes to UnderlineColor and IsNumeric reach the native control here; all other
        /// properties are left to the base renderer.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if(e.PropertyName == ExtendedEntry.UnderlineColorProperty.PropertyName)
            {
                if (Element != null)
                {
                    Control.Background.SetColorFilter(((ExtendedEntry)Element).UnderlineColor.ToAndroid(), PorterDuff.Mode.SrcIn);
                }
            }
            else if(e.PropertyName == ExtendedEntry.IsNumericProperty.PropertyName)
            {
                if (Element != null)
                {
                    Control.KeyListener = DigitsKeyListener.GetInstance("1234567890");
                }
            }
        }
    }
}
