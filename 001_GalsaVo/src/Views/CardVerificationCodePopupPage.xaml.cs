/*
 * Collects a card verification code in a popup and passes it to the callback given at
 * construction, after closing every open popup; the close button dismisses all popups without
 * calling the callback.
 */
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CardVerificationCodePopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private Action<string> _callback;

        public CardVerificationCodePopupPage(Action<string> callback)
        {
            InitializeComponent();

            _callback = callback;
        }

        public void OnCloseButtonTapped(object sender, EventArgs e)
        {
            CloseAllPopup();
        }

        private async void CloseAllPopup()
        {
            await PopupNavigation.Instance.PopAllAsync();
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // Empty or null input does nothing, so the popup stays open.
            if (!string.IsNullOrEmpty(CvvText.Text))
            {
                await PopupNavigation.Instance.PopAllAsync();
                // This runs only after all popups have been removed.
                _callback?.Invoke(CvvText.Text);
            }
        }
    }
}
