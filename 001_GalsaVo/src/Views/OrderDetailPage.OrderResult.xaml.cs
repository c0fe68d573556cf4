/*
 * Handles the outcome of checkout. OrderResult confirms a delivery payment through the cart
 * service, closes the modal page and logs purchase analytics. On success it opens a success page
 * whose callback returns to the root; otherwise it shows the first error message.
 * AddOrderResultActionAsync adjusts the shared cart view model after a failed order validation,
 * lowering or deleting flagged products, then reopens the cart page.
 */
using GalsaVo.Controls.ui;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Services;
using GalsaVo.Shared;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    public partial class OrderDetailPage : ContentPage
    {
        async void OrderResult(CheckoutReponse data)
        {
            Logs.Log("Result UrlCobro", data);
            // Blocks the calling thread for three seconds before the confirmation request is sent.
            Thread.Sleep(TimeSpan.FromSeconds(3));
            var result = await _cartService.DeliveryOrderConfirmation(data);

            // The modal page is closed before the result is checked, so it closes on both success
            // and failure.
            await Navigation.PopModalAsync();

            if (result.IsSuccess)
            {
                var confirmationResult = result;

                // Both events carry the same currency and the cart total as text, so they report
                // one purchase twice under different names.
                _analyticsService.LogEvent("purchase", new Dictionary<string, string>() { { "currency", "MXN" }, { "value", _cartViewModel.Total.ToString() } });
                _analyticsService.LogEvent("in_app_purchase", new Dictionary<string, string>() { { "currency", "MXN" }, { "value", _cartViewModel.Total.ToString() } });

                // The push is queued on the main thread and not awaited, so OrderResult finishes
                // before the success page appears.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // OrderStat holds OrderNumber converted with ToArray, or null when OrderNumber
                    // is null.
                    await Navigation.PushAsync(new CartOrderSuccessPage(new CreateOrderResponse()
                    {
                        Message = new Message()
                        {
                            OrderStat = confirmationResult.OrderNumber?.ToArray()
                        }
                    }, () => OrderCallBack()));
                });
            }
            else
            {
                // Takes the first OrderStat entry, falling back to "Error" when the list is null
                // or empty; result.Message itself must not be null.
                var error = result.Message.OrderStat?.FirstOrDefault() ?? "Error";
                await Util.DisplayAlert.ShowErrorAsync(error);
            }

        }

        async void OrderCallBack()
        {
            // The second PopToRootAsync starts only after the first completes.
            await Navigation.PopToRootAsync();
            await Navigation.PopToRootAsync();
        }

        async void ReturnToRoot()
        {
            await Navigation.PopToRootAsync();
        }

        async Task AddOrderResultActionAsync(ServiceResult<CreateOrderResponse> result, OrderFailPopupViewModel orderFailModel)
        {
            // When neither option is set, the method does nothing, not even navigation.
            if (orderFailModel.RemoveMissingProducts || orderFailModel.WaitOrder)
            {
                // The null check plus == true treats a missing list as empty.
                if (result.Data.ShuttleProductValidationResponse.ProductosMenosUnidades?.Any() == true)
                {
                    foreach (var removeUnits in result.Data.ShuttleProductValidationResponse.ProductosMenosUnidades)
                    {
                        var prod = _cartViewModel.Products.FirstOrDefault(p => p.BarCode == removeUnits.BarCode);
                        // Units are summed over all detail entries, e.g. existences 2 and 3 give 5
                        // units.
                        var units = removeUnits.DetailSearch.Sum(detail => detail.CurrentExistence);
                        if (prod != null)
                        {
                            Logs.Log($"Product: {prod.Description}, {units}");
                            // A total of zero or less deletes the product. A positive total
                            // takes the else branch and keeps the product in the cart with that
                            // many units.
                            if (units <= 0)
                            {
                                prod.Units = 0;
                                _cartViewModel.DeleteProductCommand.Execute(prod);
                            }
                            else
                            {
                                prod.Units = units;
                                _cartViewModel.SetupCounters();
                                // Counters and items are refreshed once per adjusted product, each
                                // refresh awaited in turn.
                                await _cartViewModel.UpdateAllProductsItems();
                            }

                        }
                    }
                }

                if (result.Data.ShuttleProductValidationResponse.ProductosNoExitentes?.Any() == true)
                {
                    // remove not existing products
                    foreach (var removeProduct in result.Data.ShuttleProductValidationResponse.ProductosNoExitentes)
                    {
                        var prod = _cartViewModel.Products.FirstOrDefault(p => p.BarCode == removeProduct.BarCode);
                        if (prod != null)
                        {
                            prod.Units = 0;
                            _cartViewModel.DeleteProductCommand.Execute(prod);
                        }
                    }
                }
                // Reopens the cart with the same view model whenever either option was chosen,
                // even if no product changed.
                await Navigation.PushAsync(new CartPage(_cartViewModel));
            }
        }
    }
}
