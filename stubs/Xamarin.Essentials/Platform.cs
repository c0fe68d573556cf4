// Stand-in for Xamarin.Essentials.Platform (Android): Init records the activity; the other stand-ins here need
// nothing from it.
namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static Android.App.Activity CurrentActivity { get; private set; }

        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
            CurrentActivity = activity;
        }
    }
}
