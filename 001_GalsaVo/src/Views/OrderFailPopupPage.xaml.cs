/*
 * Shows an order-failure popup built from a view model whose message, missing-product and
 * delayed-product list heights are sized from their item counts. The close button dismisses every
 * open popup. The continue button does the same and then hands the view model to the caller's
 * callback. The wait and split checkboxes act as a pair where at most one stays checked.
 */
namespace GalsaVo.Views
{
    using global::Xamarin.Forms;
    using GalsaVo.Util;
    using GalsaVo.ViewModels;
    using Rg.Plugins.Popup.Services;
    using System;
    using System.Threading.Tasks;

    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class OrderFailPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private OrderFailPopupViewModel _viewModel;
        /// <summary>
        /// Runs only from the continue button, after the popups are gone; a null callback is
        /// skipped.
        /// </summary>
        private Func<OrderFailPopupViewModel, Task> Callback;

        public OrderFailPopupPage(OrderFailPopupViewModel viewModel, Func<OrderFailPopupViewModel, Task> callback)
        {
            InitializeComponent();

            Callback = callback;
            BindingContext = _viewModel = viewModel;
            if (_viewModel.MainMessages == null || _viewModel.MainMessages.Count == 0)
            {
                MessagesCollection.IsVisible = false;
            }
            else
            {
                // Each row gets 23 units plus 50 of padding, so 3 messages give 3 * 23 + 50 = 119.
                MessagesCollection.HeightRequest = _viewModel.MainMessages.Count * 23 + 50;
            }

            if (_viewModel.MissingProducts != null)
            {
                // An empty list is not hidden and still gets a height of 50.
                MissingProductsList.HeightRequest = (_viewModel.MissingProducts.Count * 23) + 50;
            }

            if (_viewModel.DelayProducts != null)
            {
                DelayProductsList.HeightRequest = (_viewModel.DelayProducts.Count * 23) + 50;
            }

            // The split option needs more than one product and at least one that can be supplied.
            SplitOrderStack.IsVisible = !viewModel.IsJustOne && viewModel.TotalProductsOk >= 1;
        }

        public void OnCloseButtonTapped(object sender, System.EventArgs e)
        {
            CloseAllPopup();
        }

        private async void CloseAllPopup()
        {
            await PopupNavigation.Instance.PopAllAsync();
        }

        private async void ContinueButton_Clicked(object sender, EventArgs e)
        {
            // Popups are closed before the callback runs, so the callback starts with no popup
            // open.
            await PopupNavigation.Instance.PopAllAsync();
            await Callback?.Invoke(_viewModel);
        }

        private void WaitOrderCheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // Only a check clears the other box. The uncheck it causes raises that box's handler
            // with a false value, which does nothing, so the two handlers never loop.
            if (e.Value)
            {
                SplitOrderCheck.IsChecked = false;
            }
        }

        private void SplitOrderCheck_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (e.Value)
            {
                WaitOrderCheck.IsChecked = false;
            }
        }

        private void MessagesCollection_Scrolled(System.Object sender, ItemsViewScrolledEventArgs e)
        {
            ScrollHandler.LogScrollEvent();
        }
    }
}
