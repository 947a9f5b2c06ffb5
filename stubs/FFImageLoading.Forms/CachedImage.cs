// Stand-in for the Xamarin.FFImageLoading.Forms package: CachedImage, an Image whose downloaded pictures are cached for CacheDuration.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty CacheDurationProperty = BindableProperty.Create(nameof(CacheDuration), typeof(TimeSpan?), typeof(CachedImage));
        public static readonly BindableProperty DownsampleToViewSizeProperty = BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);
        public static readonly BindableProperty RetryCountProperty = BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage), 3);
        public static readonly BindableProperty RetryDelayProperty = BindableProperty.Create(nameof(RetryDelay), typeof(int), typeof(CachedImage), 250);

        // How long a downloaded picture stays cached (Xamarin.Forms' UriImageSource cache).
        public TimeSpan? CacheDuration { get => (TimeSpan?)GetValue(CacheDurationProperty); set => SetValue(CacheDurationProperty, value); }
        // Whether the picture is decoded at the view's size rather than its own (the platform's decoder reads it).
        public bool DownsampleToViewSize { get => (bool)GetValue(DownsampleToViewSizeProperty); set => SetValue(DownsampleToViewSizeProperty, value); }
        // Tries and the delay between them (milliseconds) for a failed download, read by the platform's loader.
        public int RetryCount { get => (int)GetValue(RetryCountProperty); set => SetValue(RetryCountProperty, value); }
        public int RetryDelay { get => (int)GetValue(RetryDelayProperty); set => SetValue(RetryDelayProperty, value); }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if ((propertyName == SourceProperty.PropertyName || propertyName == CacheDurationProperty.PropertyName) && Source is UriImageSource uri)
            {
                uri.CachingEnabled = true;
                if (CacheDuration is TimeSpan duration)
                    uri.CacheValidity = duration;
            }
        }
    }
}
