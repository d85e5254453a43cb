/*
 * Shows a view group supplied from outside as a support-library fragment. OnCreateView returns
 * NativeView instead of inflating a layout, so NativeView must be set before the fragment is
 * shown.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Java.Lang;

namespace VelriBex.Droid.CarouselViewImpl
{
    public class CarouselItemFragment : Fragment
    {
        public ViewGroup NativeView { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return NativeView;
        }

        protected override void Dispose(bool disposing)
        {
            // Dispose clears the view's Tag first, then empties and disposes the view, and only
            // then disposes the fragment.
            if (NativeView?.Tag != null)
            {
                NativeView.Tag.Dispose();
                NativeView.Tag = null;
            }

            if (NativeView != null)
            {
                NativeView.RemoveAllViews();
                NativeView.Dispose();
                NativeView = null;
            }

            base.Dispose(disposing);
        }
    }
}
