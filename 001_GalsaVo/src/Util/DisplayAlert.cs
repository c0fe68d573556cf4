/*
 * Shows a message in a CustomMessagesPopup pushed onto the Rg.Plugins popup stack. The view model
 * flag is false for errors and true for other messages, and 5 is passed to every popup. The async
 * variants let callers await the push, while the void variants start it and return at once.
 */
using GalsaVo.ViewModels;
using GalsaVo.Views;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;

namespace GalsaVo.Util
{
    public static class DisplayAlert
    {
        public static async Task ShowErrorAsync(string message) => await PopupNavigation.Instance
            .PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(false)
            {
                Message = message
            }, 5));

        /// <summary>
        /// The push is started and not awaited, so this returns before the popup appears and the
        /// caller never sees a failed push.
        /// </summary>
        public static void ShowError(string message) => PopupNavigation.Instance
            .PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(false)
            {
                Message = message
            }, 5))
            .ConfigureAwait(false);

        public static async Task ShowAsync(string message) => await PopupNavigation.Instance
            .PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(true)
            {
                Message = message
            }, 5));

        public static void Show(string message) => PopupNavigation.Instance
            .PushAsync(new CustomMessagesPopup(new CustomMessagesViewModel(true)
            {
                Message = message
            }, 5))
            .ConfigureAwait(false);
    }
}
