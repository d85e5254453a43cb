/*
 * Android side of the device service: it opens a URI through Xamarin.Forms, reports Android as the
 * operating system, gives the screen height in density-independent units computed from the current
 * activity's display metrics, and closes the app by finishing every activity in the current task
 * affinity.
 */
using System;
using VelriBex.Core.Services;
using Xamarin.Forms;
using Forms = Xamarin.Forms.Forms;

namespace VelriBex.Droid.Services
{
    public class DeviceService : IDeviceService
    {
        public void OpenURI(string uri)
        {
            Device.OpenUri(new Uri(uri));
        }

        public OperatingSystems GetOS()
        {
            return OperatingSystems.Android;
        }

        public double GetScreenHeight()
        {
            var heightPixels = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.HeightPixels;
            return ConvertPixelsToDp(heightPixels);
        }

        private int ConvertPixelsToDp(float pixelValue)
        {
            // Dividing by density gives dp, and the int cast truncates the result: 1920 pixels at
            // density 2.625 is 731.43, returned as 731.
            return (int)((pixelValue) / Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics.Density);
        }

        public void KillApp()
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.FinishAffinity();
        }
    }
}
