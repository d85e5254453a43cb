/*
 * Replaces the renderer for every Xamarin.Forms DatePicker in the app through the assembly-level
 * ExportRenderer. Once an element is attached, it restyles the native control with 12 sp text, no
 * padding, the main text colour and centred text, and hides the background with a transparent
 * SrcIn tint.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using VelriBex.Constants;
using VelriBex.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(DatePicker), typeof(ExtendedDatePickerRenderer))]

namespace VelriBex.Droid.Renderers
{
    public class ExtendedDatePickerRenderer : DatePickerRenderer
    {
        public ExtendedDatePickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);

            // Element is null when the renderer is being detached, and nothing is styled then.
            if (Element != null)
            {
                Control.TextSize = 12;
                Control.SetPadding(0, 0, 0, 0);
                Control.SetTextColor(DefaultColors.MainTextColor.ToAndroid());
                Control.Background.SetColorFilter(Xamarin.Forms.Color.Transparent.ToAndroid(), PorterDuff.Mode.SrcIn);
                Control.Gravity = GravityFlags.Center;
            }
        }
    }
}
