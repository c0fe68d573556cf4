using System;
using System.Linq;
using System.Threading.Tasks;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    /// <summary>
    /// Links the user's loyalty card (number, phone, birth date). The callback gets the
    /// validation's result after every attempt; the popup closes itself once the card is
    /// registered. onClose runs when the user closes it.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterGalnoViaPopupPage : PopupPage
    {
        private readonly RegisterGalnoViaPopupViewModel _viewModel;
        private readonly System.Action<CardValidateResponse> _callback;
        private readonly System.Action _onClose;

        public RegisterGalnoViaPopupPage(System.Action<CardValidateResponse> callback, System.Action onClose = null)
        {
            InitializeComponent();
            _callback = callback;
            _onClose = onClose;
            BindingContext = _viewModel = new RegisterGalnoViaPopupViewModel();
        }

        private async void RegisterButton_Clicked(object sender, EventArgs e)
        {
            if (_viewModel.IsBusy || !ValidationHelper.IsFormValid(_viewModel, this))
                return;

            var response = await _viewModel.ValidateCard();
            // Null only when the validation gave no answer at all: the caller reads it as "no code".
            var result = response?.Data?.Result;

            // A failed attempt leaves the form open, under the caller's message, to be corrected.
            if (result != null && result.RegisterSuccess)
                await ClosePopup();

            _callback?.Invoke(result);
        }

        private async void OnCloseButtonTapped(object sender, EventArgs e)
        {
            await ClosePopup();
            _onClose?.Invoke();
        }

        private async Task ClosePopup()
        {
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}
