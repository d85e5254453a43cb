// Stand-in for Xamarin.Essentials.DeviceDisplay: the display's orientation, turned by
// StandInSettings.SetOrientation (the phone starts in portrait).
using System;

namespace Xamarin.Essentials
{
    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2
    }

    /// <summary>
    /// Carries only the orientation; the Xamarin.Essentials struct also gives width, height,
    /// density and rotation.
    /// </summary>
    public readonly struct DisplayInfo
    {
        public DisplayInfo(DisplayOrientation orientation)
        {
            Orientation = orientation;
        }

        public DisplayOrientation Orientation { get; }
    }

    public class DisplayInfoChangedEventArgs : EventArgs
    {
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo)
        {
            DisplayInfo = displayInfo;
        }

        public DisplayInfo DisplayInfo { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo { get; private set; } = new DisplayInfo(DisplayOrientation.Portrait);

        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

        internal static void SetMainDisplayInfo(DisplayInfo displayInfo)
        {
            MainDisplayInfo = displayInfo;
            MainDisplayInfoChanged?.Invoke(null, new DisplayInfoChangedEventArgs(displayInfo));
        }
    }
}
