/*
 * Replaces the AppCompat renderer for every Xamarin.Forms Switch and tints the native switch: the
 * thumb with the accent colour and the track with light grey. Multiply blends each colour into the
 * drawable's own pixels instead of replacing them, so shading in the drawables still shows
 * through.
 */
using Android.Content;
using Android.Graphics;
using VelriBex.Constants;
using VelriBex.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;

[assembly: ExportRenderer(typeof(Switch), typeof(ExtendedSwitchRenderer))]

namespace VelriBex.Droid.Renderers
{
    public class ExtendedSwitchRenderer : Xamarin.Forms.Platform.Android.AppCompat.SwitchRenderer
    {
        public ExtendedSwitchRenderer(Context context) : base(context)
        {
        }
        protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
        {
            base.OnElementChanged(e);
            // The tint is applied only once a native control exists; without this check, an
            // element change with no control would fail on the drawables.
            if(Control != null)
            {
                Control.ThumbDrawable.SetColorFilter(DefaultColors.AccentColor.ToAndroid(), PorterDuff.Mode.Multiply);
                Control.TrackDrawable.SetColorFilter(DefaultColors.LightGrayColor.ToAndroid(), PorterDuff.Mode.Multiply);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only a change of ExtendedSwitch's ToggledCommand reapplies the same two filters;
            // every other property change goes only to the base renderer.
            if (e.PropertyName == VelriBex.Controls.ExtendedSwitch.ToggledCommandProperty.PropertyName)
            {
                if (Control != null)
                {
                    Control.ThumbDrawable.SetColorFilter(DefaultColors.AccentColor.ToAndroid(), PorterDuff.Mode.Multiply);
                    Control.TrackDrawable.SetColorFilter(DefaultColors.LightGrayColor.ToAndroid(), PorterDuff.Mode.Multiply);
                }
            }
        }
    }
}
