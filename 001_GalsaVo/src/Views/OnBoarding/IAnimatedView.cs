/*
 * Lets callers start a view's animation through one parameterless StartAnimation call.
 */
namespace GalsaVo.Views.OnBoarding
{
    public interface IAnimatedView
    {
        void StartAnimation();
    }
}
