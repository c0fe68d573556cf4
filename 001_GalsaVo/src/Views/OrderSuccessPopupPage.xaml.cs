/*
 * Shows a popup listing the view model's orders. Closing it pops every open popup, and continuing
 * also runs the callback the caller passed in.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderSuccessPopupPage : PopupPage
    {
        private Action Callback;
        public ViewModels.OrderSuccessViewModel _viewModel;
        public OrderSuccessPopupPage(ViewModels.OrderSuccessViewModel viewModel, Action callback)
        {
            InitializeComponent();
            Callback = callback;
            BindingContext = _viewModel = viewModel;
            // Sizes the list from the order count at 18 per row plus 10, so three orders give 64.
            OrdersList.HeightRequest = (_viewModel.Orders.Count * 18) + 10;
        }

        public void OnCloseButtonTapped(object sender, EventArgs e)
        {
            CloseAllPopup();
        }
        private async void CloseAllPopup()
        {
            await PopupNavigation.Instance.PopAllAsync();
        }

        void ContinueButton_Clicked(object sender, EventArgs e)
        {
            CloseAllPopup();
            // Runs as soon as the pop has started, because CloseAllPopup is not awaited. A null
            // callback is skipped.
            Callback?.Invoke();
        }

        private void OrdersList_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            GalsaVo.Util.ScrollHandler.LogScrollEvent();
        }
    }
}
