// Stand-in for FFImageLoading.Forms (Xamarin.FFImageLoading.Forms): CachedImage as a plain
// Xamarin.Forms Image carrying the caching options the app sets.
using System;
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public TimeSpan? CacheDuration { get; set; }

        public CacheType? CacheType { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public bool DownsampleUseDipUnits { get; set; }

        public ImageSource ErrorPlaceholder { get; set; }

        public ImageSource LoadingPlaceholder { get; set; }

        public int? LoadingDelay { get; set; }

        public bool? BitmapOptimizations { get; set; }

        public bool? FadeAnimationEnabled { get; set; }
    }
}
