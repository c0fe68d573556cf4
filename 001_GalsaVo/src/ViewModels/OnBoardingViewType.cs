/*
 * Lists onboarding view sources, and Unknow comes first, so it is the default value.
 */
namespace GalsaVo.ViewModels
{
    public enum OnBoardingViewType
    {
        Unknow,
        Url,
        Local,
        Lottify
    }
}
