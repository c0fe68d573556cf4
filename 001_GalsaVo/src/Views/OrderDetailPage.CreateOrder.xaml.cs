/*
 * Checks the checkout input, builds a CreateOrder request from the page and cart view models, and
 * sends it through the cart service. The result decides what comes next: an error alert, a modal
 * checkout web page for online payment, a success page with purchase analytics, or an order-fail
 * popup. Choices made in that popup go to CreateOrdeWithRetry, which calls CreateOrder again with
 * those choices and the failed response. Both methods share the busy flag, the commit button and
 * the back button: the retry path sets them before the call, and CreateOrder resets them on every
 * exit.
 */
using GalsaVo.Model.Transport;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using GalsaVo.ViewModels;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using GalsaVo.Util;
using System.Linq;
using GalsaVo.Model;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderDetailPage : ContentPage
    {
        /// <summary>
        /// orderFailModel may be null, and then the split, wait and remove-missing flags in the
        /// request all default to false; lastResponse is copied into the request unchanged.
        /// </summary>
        private async Task CreateOrder(OrderFailPopupViewModel orderFailModel, CreateOrderResponse lastResponse)
        {
            // An order needs a destination, either a delivery address or a pickup store; only when
            // both are missing is it rejected.
            if (_viewModel.SelectedAddress == null && _viewModel.SelectedStore == null)
            {
                _viewModel.IsBusy = false;
                CommitButton.IsEnabled = true;
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["SelectAddressStore"]);
                return;
            }

            // A null or empty contact number, or one shorter than ten characters, is rejected;
            // like every early exit, this re-enables the button and clears IsBusy so the user can
            // try again.
            if (string.IsNullOrEmpty(_viewModel.ContactNumber) || _viewModel.ContactNumber.Length < 10)
            {
                _viewModel.IsBusy = false;
                CommitButton.IsEnabled = true;
                await Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["ContactNumberMessage"]);
                return;
            }

            // While out of service, an order without a chosen schedule hour is not sent; the user
            // is taken to the scheduled orders page instead.
            if (await OutOfServiceHelper.IsOutOfService() && this.SelectedScheduleHour == null)
            {
                _viewModel.IsBusy = false;
                CommitButton.IsEnabled = true;
                await TabNavigation.TabbedPage.Navigation.PushAsync(new ScheduledOrdersPage(_cartViewModel));
                return;
            }

            // Unselected address, billing or store ids become 0, and the pickup date is only set
            // when a store is selected, for example null for home delivery.
            var createOrderModel = new CreateOrder
            {
                IdAddress = _viewModel.SelectedAddress?.IdAddress ?? 0,
                IdBilling = _viewModel.SelectedBilling != null ? _viewModel.SelectedBilling.IdBilling : 0,
                Products = _cartViewModel.Products.ToList(),
                PrescriptionImage1Path = _cartViewModel.PrescriptionModel?.Image1Path,
                PrescriptionImage2Path = _cartViewModel.PrescriptionModel?.Image2Path,
                IsSplit = orderFailModel?.SplitOrder ?? false,
                PostDelivery = orderFailModel?.WaitOrder ?? false,
                RemoveMissingProducts = orderFailModel?.RemoveMissingProducts ?? false,
                LastResponse = lastResponse,
                IsPickupStore = _cartViewModel.SelectedStore != null,
                IdStoreAddress = (int)(_cartViewModel.SelectedStore?.Id ?? 0),
                DatePickUp = _cartViewModel.SelectedStore != null ? _cartViewModel.PickupDate : (DateTime?)null,
                ContactNumber = _viewModel.ContactNumber,
                OptionalReference = _viewModel.OptionalReference,
                IsTicketsCheckout = _cartViewModel.IsTicketsCheckout,
                IsScheduleOrder = _cartViewModel.IsScheduleOrder,
                SelectedScheduleOrder = _cartViewModel.SelectedSheduledHour?.StartTime.ToString() ?? null,
                PromotionCode = _viewModel.PromotionalCode
            };

            SetupPaymentMethod(createOrderModel);

            // The back button stays hidden while the request is in flight; every path after the
            // call shows it again.
            TabNavigation.SetHasBackButton(this, false);
            var result = await _cartService.CreateOrder(createOrderModel);

            // A message containing "ERROR" in any letter case wins over the Success flag.
            if (result.Message != null && result.Message.ToUpper().Contains("ERROR"))
            {
                CommitButton.IsEnabled = true;
                await Util.DisplayAlert.ShowErrorAsync(result.Message);
                _viewModel.IsBusy = false;
                TabNavigation.SetHasBackButton(this, true);
                return;
            }
            else if (result.Success && result.Data.IsReadyToPay)
            {
                // Online payment with a charge URL opens the checkout web page modally, with
                // OrderResult handed to its view model.
                if (createOrderModel.IsOnlinePayment && !string.IsNullOrEmpty(result.Data.UrlCobro))
                    await Navigation.PushModalAsync(new NavigationPage(new CheckoutWebPage(new CheckoutWebViewModel(result.Data.UrlCobro, OrderResult)))
                    {
                        BarBackgroundColor = Color.FromHex("11377E")
                    });
                else {
                    // Both analytics events carry the same cart total as their value.
                    _analyticsService.LogEvent("purchase", new Dictionary<string, string>()
                    {
                        { "currency", "MXN" }, { "value", _cartViewModel.Total.ToString() }
                    });
                    _analyticsService.LogEvent("in_app_purchase", new Dictionary<string, string>()
                    {
                        { "currency", "MXN" }, { "value", _cartViewModel.Total.ToString() }
                    });

                    // The success page receives only the order numbers, and its callback pops
                    // every modal page still open.
                    await Navigation.PushAsync(new CartOrderSuccessPage(new CreateOrderResponse
                    {
                        Message = new Message()
                        {
                            OrderStat = result.Data.OrderNumber?.ToArray()
                        }
                    },()=> {
                        while(Navigation.ModalStack.Count > 0)
                        {
                            Navigation.PopModalAsync();
                        }
                    }));
                }
            }
            else if(result.Data != null && !result.Data.IsEmpty)
            {
                // The popup is told whether the cart holds exactly one product; its callback
                // resubmits with the user's choices and this response.
                await PopupNavigation.Instance.PushAsync(new OrderFailPopupPage(new OrderFailPopupViewModel(result.Data, createOrderModel.Products.Count == 1),
                    async (responseResult) =>
                {
                    await this.CreateOrdeWithRetry(responseResult.WaitOrder, responseResult.SplitOrder, responseResult.RemoveMissingProducts, result.Data);
                }), true);
            }
            else
            {
                // With no usable data and no message, the alert shows "Error".
                await Util.DisplayAlert.ShowErrorAsync(result.Message ?? "Error");
            }
            // This reset runs as soon as the popup is shown, before the user chooses; the retry
            // then sets the busy state again.
            CommitButton.IsEnabled = true;
            _viewModel.IsBusy = false;
            TabNavigation.SetHasBackButton(this, true);
        }

        /// <summary>
        /// Re-submits the order with the choices made in the order-fail popup, handing back the
        /// server response that popup was shown for.
        /// </summary>
        private async Task CreateOrdeWithRetry(bool waitOrder, bool splitOrder, bool removeMissingProducts, CreateOrderResponse lastResponse)
        {
            // The popup model is rebuilt from the choices, and the busy state is set here because
            // CreateOrder only clears it.
            var orderFailModel = new OrderFailPopupViewModel(lastResponse, _cartViewModel.Products.Count == 1)
            {
                WaitOrder = waitOrder,
                SplitOrder = splitOrder,
                RemoveMissingProducts = removeMissingProducts
            };
            _viewModel.IsBusy = true;
            CommitButton.IsEnabled = false;
            await CreateOrder(orderFailModel, lastResponse);
        }
    }
}
