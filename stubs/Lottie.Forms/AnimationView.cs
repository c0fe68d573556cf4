// Stand-in for Lottie.Forms (not served here): an animation view that draws nothing but keeps time. An
// auto-playing view starts once it is placed in a layout (or when AutoPlay is turned on while placed);
// after PlayTime per run (RepeatCount + 1 runs) it raises OnFinishedAnimation on the UI thread.
// RepeatMode.Infinite plays for ever and never finishes. LauncherPage relies on the event to leave the
// splash screen.
namespace Lottie.Forms
{
    using System;
    using Xamarin.Forms;

    public enum AnimationSource
    {
        AnimationFile,
        EmbeddedResource
    }

    public enum RepeatMode
    {
        Restart,
        Infinite
    }

    public class AnimationView : View
    {
        bool autoPlay;
        bool started;

        /// <summary>How long one run of an animation lasts here (the animation files are not read).</summary>
        public static TimeSpan PlayTime { get; set; } = TimeSpan.FromSeconds(2);

        /// <summary>File name or resource:// address of the animation; kept as given.</summary>
        public string Animation { get; set; }

        public AnimationSource AnimationSource { get; set; }

        public int RepeatCount { get; set; }

        public RepeatMode RepeatMode { get; set; }

        public bool AutoPlay
        {
            get => autoPlay;
            set
            {
                autoPlay = value;
                if (autoPlay && Parent != null)
                    Play();
            }
        }

        public event EventHandler OnFinishedAnimation;

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (autoPlay && Parent != null)
                Play();
        }

        void Play()
        {
            if (started)
                return;
            started = true;
            if (RepeatMode == RepeatMode.Infinite)
                return;
            var runs = Math.Max(RepeatCount, 0) + 1;
            try
            {
                Device.StartTimer(TimeSpan.FromTicks(PlayTime.Ticks * runs), () =>
                {
                    started = false;
                    OnFinishedAnimation?.Invoke(this, EventArgs.Empty);
                    return false;
                });
            }
            catch (InvalidOperationException)
            {
                // No Forms platform is set up yet (Forms.Init not called): there is no clock to play on.
                started = false;
            }
        }
    }
}
