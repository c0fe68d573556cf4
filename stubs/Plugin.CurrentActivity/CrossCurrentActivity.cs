// Stand-in for Plugin.CurrentActivity (Android only; not served here): Init keeps the activity and Activity
// returns it.
using Android.App;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; }

        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();
    }

    sealed class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; private set; }

        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
        }
    }
}
