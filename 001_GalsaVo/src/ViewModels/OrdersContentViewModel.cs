/*
 * Backs the detail view of one order: it formats localized labels from the order's fields and
 * loads its products. LoadOrderDetail first asks whether the user is an employee, then fetches the
 * order detail. It refills Products with each item tagged with the employee and favourite flags,
 * and copies rating and tracking data back onto the Order object it was given. Finally it may open
 * the rating popup.
 */
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.Views;
using MoreLinq;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class OrdersContentViewModel : BaseViewModel
    {
        private Order _order;

        public Order Order { get => _order; set => SetProperty(ref _order, value); }

        /// <summary>
        /// Reads the field directly, so it raises no notification when loading later changes
        /// Order.IsRated.
        /// </summary>
        public bool IsRated => _order.IsRated;

        public string OrderNumberText => $"{LocalizationResourceManager.Instance["OrderDetailOrderNumberText"]}: {Order.OrderNumber}";

        /// <summary>
        /// The format string starts with a space, so the date renders as " dd/MM/yyyy"; a null
        /// PurchaseDate prints nothing.
        /// </summary>
        public string PurchasedDateText => $"{LocalizationResourceManager.Instance["OrderDetailPurchasedText"]}{Order.PurchaseDate: dd/MM/yyyy}";

        public string PickupCodeText => LocalizationResourceManager.Instance["PickupCodeText"] + ": " + Order.PickupCode;

        /// <summary>
        /// The N format gives group separators and two decimals in the current culture; 1234.5
        /// becomes 1,234.50 in an English culture.
        /// </summary>
        public string SubtotalText => $"{LocalizationResourceManager.Instance["CartSubTotal"]}: {Order.Subtotal:N} ";

        public string DiscountText => $"{LocalizationResourceManager.Instance["CartDiscount2"]}: {Order.Discount:N} ";

        public string TotalText => $"{LocalizationResourceManager.Instance["CartTotal"]}: {Order.Total:N} ";

        /// <summary>
        /// The doubled backslash leaves \: in the format string, so the colon between hours and
        /// minutes is taken literally.
        /// </summary>
        public string ScheduleOrderHour => LocalizationResourceManager.Instance["ScheduledOrderDateAndHour"] + " " + $"{Order.DeliveryDate: dd/MM/yyyy} {Order.ScheduledOrderHour: hh\\:mm}";

        /// <summary>
        /// Stays visible through the seventh day after purchase: for an order bought on the 1st it
        /// shows until the 8th inclusive. PurchaseDate.Value throws when the date is missing.
        /// </summary>
        public bool IsTrackingUrlButtonVisible => DateTime.Now.Date <= Order.PurchaseDate.Value.AddDays(7);

        public ObservableCollection<OrderDetailProduct> Products { get; set; }

        public Command LoadOrderDetail { get; set; }

        /// <summary>
        /// Guards the clear-and-refill of Products so that two overlapping loads cannot interleave
        /// their additions.
        /// </summary>
        private object _lock = new object();

        public OrdersContentViewModel(Model.Order order)
        {
            Order = order;
            Products = new ObservableCollection<OrderDetailProduct>();
            LoadOrderDetail = new Command(async () => await ExecuteLoadOrderDetail());
        }

        private async Task ExecuteLoadOrderDetail()
        {
            IsBusy = true;
            try
            {
                // Both awaits finish before the lock is taken, because C# does not allow await
                // inside a lock body.
                var isEmployee = await _productService.IsEmployee();
                var orderDetailResponse = await _cartService.GetOrder(Order.OrderNumber);
                lock(_lock)
                {
                    Products.Clear();
                    // The null-conditional skips the loop when the detail has no product list,
                    // which leaves Products empty.
                    orderDetailResponse.Products?.ForEach(p => {
                        p.IsEmployee = isEmployee;
                        p.IsFavorite = _favoriteService.IsFavorite(p.BarCode);
                        Products.Add(p);
                    });
                }
                // These writes change the Order instance passed to the constructor, so every other
                // holder of that object sees the new rating and tracking URL.
                Order.IsRated = orderDetailResponse.IsRated;
                Order.Rating = orderDetailResponse.Rating;
                Order.OrderTrackingURL = orderDetailResponse.OrderTrackingURL;
                // The call is async void and not awaited, so this method goes on to the finally
                // without waiting for the popup.
                ShowRatingServiceModal();
            }
            catch (Exception ex)
            {
                Logs.Exception(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void ShowRatingServiceModal()
        {
            // Only a delivered, unrated order prompts for a rating; the status match is exact and
            // case-sensitive.
            if (!Order.IsRated && Order.Status == "Entregado")
            {
                await PopupNavigation.Instance.PushAsync(new RatingPopupPage(Order), true);
            }
        }

    }
}
