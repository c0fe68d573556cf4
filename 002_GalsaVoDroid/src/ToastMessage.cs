/*
 * Shows the shared code's messages as Android toasts over the current activity, registered for
 * DependencyService; the two methods differ only in how long the toast stays.
 */
using Android.Widget;
using GalsaVo.Shared;
using Plugin.CurrentActivity;

[assembly: Xamarin.Forms.Dependency(typeof(GalsaVo.Droid.ToastMessage))]

namespace GalsaVo.Droid
{
    /// <summary>Shows a message in an Android toast over the current activity.</summary>
    public class ToastMessage : IToastMessage
    {
        public void LongAlert(string message) =>
            Toast.MakeText(CrossCurrentActivity.Current.Activity, message, ToastLength.Long).Show();

        public void ShortAlert(string message) =>
            Toast.MakeText(CrossCurrentActivity.Current.Activity, message, ToastLength.Short).Show();
    }
}
