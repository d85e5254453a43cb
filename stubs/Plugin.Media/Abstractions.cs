// Stand-in for Xam.Plugin.Media's Plugin.Media.Abstractions: the option classes and MediaFile
// that the view models use.
namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Full
    }

    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;

        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }

    public class StoreCameraMediaOptions
    {
        public int CompressionQuality { get; set; } = 100;

        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
