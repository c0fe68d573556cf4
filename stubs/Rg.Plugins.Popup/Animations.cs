// Stand-in for Rg.Plugins.Popup (not served here): the popup animations the XAML declares. Visual only:
// the values are stored and nothing moves.
namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Top,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Animations.Base
{
    using Xamarin.Forms;

    public abstract class BaseAnimation
    {
        public uint DurationIn { get; set; } = 200;

        public Easing EasingIn { get; set; } = Easing.Linear;

        public bool HasBackgroundAnimation { get; set; } = true;
    }
}

namespace Rg.Plugins.Popup.Animations
{
    using Rg.Plugins.Popup.Animations.Base;
    using Rg.Plugins.Popup.Enums;

    public class ScaleAnimation : BaseAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }

        public MoveAnimationOptions PositionOut { get; set; }

        public double ScaleIn { get; set; } = 0.8;

        public double ScaleOut { get; set; } = 0.8;
    }
}
