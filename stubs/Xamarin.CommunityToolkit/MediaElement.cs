// Stand-in for Xamarin.CommunityToolkit MediaElement and MediaSource (not served here): a plain view that keeps its settings; nothing plays.
using System;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.Core
{
    public class MediaSource
    {
        readonly string path;

        MediaSource(string path)
        {
            this.path = path;
        }

        public static MediaSource FromFile(string file) => new MediaSource(file);

        /// <summary>
        /// Any string, whether a URL or a path, becomes this one kind of source holding the text as
        /// given. The toolkit instead tells URIs from files and makes a UriMediaSource or a
        /// FileMediaSource.
        /// </summary>
        public static implicit operator MediaSource(string source) => source == null ? null : new MediaSource(source);

        public override string ToString() => path;
    }
}

namespace Xamarin.CommunityToolkit.UI.Views
{
    using Xamarin.CommunityToolkit.Core;

    public class MediaElement : View
    {
        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(MediaElement), true);

        public static readonly BindableProperty IsLoopingProperty =
            BindableProperty.Create(nameof(IsLooping), typeof(bool), typeof(MediaElement), false);

        public static readonly BindableProperty KeepScreenOnProperty =
            BindableProperty.Create(nameof(KeepScreenOn), typeof(bool), typeof(MediaElement), false);

        public static readonly BindableProperty ShowsPlaybackControlsProperty =
            BindableProperty.Create(nameof(ShowsPlaybackControls), typeof(bool), typeof(MediaElement), false);

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(MediaSource), typeof(MediaElement), null);

        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        public bool IsLooping
        {
            get => (bool)GetValue(IsLoopingProperty);
            set => SetValue(IsLoopingProperty, value);
        }

        public bool KeepScreenOn
        {
            get => (bool)GetValue(KeepScreenOnProperty);
            set => SetValue(KeepScreenOnProperty, value);
        }

        public bool ShowsPlaybackControls
        {
            get => (bool)GetValue(ShowsPlaybackControlsProperty);
            set => SetValue(ShowsPlaybackControlsProperty, value);
        }

        public MediaSource Source
        {
            get => (MediaSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        // No media is opened here, so this is never raised.
        public event EventHandler MediaOpened
        {
            add { }
            remove { }
        }

        /// <summary>
        /// The body is empty: the toolkit's Play starts playback of Source, while here nothing
        /// changes.
        /// </summary>
        public void Play()
        {
        }
    }
}
