/*
 * Sets defaults for each FFImageLoading CachedImage it creates: memory and disk caching for 30
 * days, downsampling to the view's size in device-independent units, an "icon" placeholder while
 * loading or on error, and no fade-in.
 */
using System;
using FFImageLoading.Cache;
using FFImageLoading.Forms;

namespace VelriBex.Controls
{
    public class CachingImage : CachedImage
    {
        public CachingImage()
        {
            CacheDuration = TimeSpan.FromDays(30);
            CacheType = FFImageLoading.Cache.CacheType.All;
            DownsampleToViewSize = true;
            DownsampleUseDipUnits = true;
            ErrorPlaceholder = "icon";
            LoadingPlaceholder = "icon";
            LoadingDelay = 500;
            BitmapOptimizations = true;
            FadeAnimationEnabled = false;
        }
    }
}
