/*
 * Resolves an analytics service from DependencyService when the class is first used;
 * LogScrollEvent has an empty body.
 */
using GalsaVo.Model.Transport;
using GalsaVo.Shared;
using Xamarin.Forms;

namespace GalsaVo.Util
{
    public static class ScrollHandler
    {
        static IFirebaseAnalyticsService _analyticsService = DependencyService.Get<IFirebaseAnalyticsService>();

        public static void LogScrollEvent()
        {
        }
    }
}
