// Stand-in for the phone settings behind Xamarin.Essentials: where the phone keeps its stored
// data, whether it is online, and how the display is turned.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class StandInSettings
    {
        private static string _dataFolder;

        /// <summary>
        /// The phone's stored data (preferences, photos). Default: env VELRIBEX_PHONE_DATA, else
        /// &lt;temp&gt;/velribex-phone.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_dataFolder))
                {
                    var fromEnvironment = Environment.GetEnvironmentVariable("VELRIBEX_PHONE_DATA");
                    _dataFolder = string.IsNullOrEmpty(fromEnvironment)
                        ? Path.Combine(Path.GetTempPath(), "velribex-phone")
                        : fromEnvironment;
                }
                return _dataFolder;
            }
            set => _dataFolder = value;
        }

        /// <summary>
        /// When true, Connectivity.NetworkAccess reports None, else Internet.
        /// </summary>
        public static bool Offline { get; set; }

        /// <summary>
        /// Turns the display: sets DeviceDisplay.MainDisplayInfo and raises MainDisplayInfoChanged.
        /// </summary>
        public static void SetOrientation(DisplayOrientation orientation)
        {
            DeviceDisplay.SetMainDisplayInfo(new DisplayInfo(orientation));
        }
    }
}
