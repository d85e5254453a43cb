// Stand-in for FFImageLoading (Xamarin.FFImageLoading): the image service and its configuration,
// only the members the Forms UI uses.
using System.Net.Http;

namespace FFImageLoading.Config
{
    /// <summary>
    /// Image loading settings; the app sets only the HTTP client used to download images.
    /// </summary>
    public class Configuration
    {
        public HttpClient HttpClient { get; set; }
    }
}

namespace FFImageLoading
{
    /// <summary>
    /// The shared image service; Initialize keeps the configuration it is given.
    /// </summary>
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();

        public Config.Configuration Config { get; private set; }

        public void Initialize(Config.Configuration configuration)
        {
            Config = configuration;
        }
    }
}

namespace FFImageLoading.Cache
{
    public enum CacheType
    {
        Memory,
        Disk,
        All,
        None
    }
}
