// Stand-in for Rg.Plugins.Popup (not served here): the Android back-button hook, and Popup.Init (Android),
// which only records that the plugin was set up with a context.
namespace Rg.Plugins.Popup
{
    using System;
    using Rg.Plugins.Popup.Services;
    using Xamarin.Forms;

    public static class Popup
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Android.Content.Context context)
        {
            IsInitialized = true;
        }

        /// <summary>
        /// With a popup open: hands the back press to the top popup's OnBackButtonPressed and, unless that
        /// keeps it open (returns true), closes it in a posted action; returns true. With none open: runs
        /// the default back behaviour and returns false.
        /// </summary>
        public static bool SendBackPressed(Action backPressedHandler = null)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count == 0)
            {
                backPressedHandler?.Invoke();
                return false;
            }
            var top = stack[stack.Count - 1];
            if (!top.SendBackButtonPressed())
            {
                try
                {
                    Device.BeginInvokeOnMainThread(() => PopupNavigation.Instance.RemovePageAsync(top));
                }
                catch (InvalidOperationException)
                {
                    PopupNavigation.Instance.RemovePageAsync(top);
                }
            }
            return true;
        }
    }
}
