// Stand-in for FFImageLoading.Forms (not served here): CachedImage is a Forms Image (Source, Aspect) that also keeps
// ErrorPlaceholder and DownsampleToViewSize; nothing is cached.
using System;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage), null);

        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        // A performance hint only.
        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }
    }

    // Turns a URL into a URI image source and anything else into a file image source.
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            if (Uri.TryCreate(value, UriKind.Absolute, out Uri uri) && uri.Scheme != "file")
                return ImageSource.FromUri(uri);
            return ImageSource.FromFile(value);
        }
    }
}
