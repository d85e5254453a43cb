// Stand-in for Xamarin.Essentials.Connectivity: the phone is online unless StandInSettings.Offline.
namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        None = 1,
        Internet = 4
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => StandInSettings.Offline ? NetworkAccess.None : NetworkAccess.Internet;
    }
}
