/*
 * Shows the user's product search history and lets each entry be added to the cart. Loading
 * replaces the whole Products collection with the service's history list and sets each item's
 * favorite flag from the favorites service. Adding sends one unit of the product to the cart. On
 * success it alerts the user, refreshes the cart badge and logs an analytics event, and for
 * prescription products it opens a warning popup.
 */
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class SearchHistoryViewModel : BaseViewModel
    {
        public ObservableCollection<Product> Products { get; set; }

        public Command LoadProductsCommand { get; set; }

        public Command LoadFavoritesCommand { get; set; }

        public Command<Product> AddToCart { get; set; }
        /// <summary>
        /// Lock object taken while Products is cleared and refilled; no await happens inside it, so
        /// it is held only for the synchronous refill.
        /// </summary>
        public object load = new object();

        public SearchHistoryViewModel()
        {
            Products = new ObservableCollection<Product>();

            LoadProductsCommand = new Command(async (s) => await ExecuteLoadProductsCommand());

            AddToCart = new Command<Product>(async (barCode) => await ExecuteAddToCartCommand(barCode));
        }

        private async Task ExecuteLoadProductsCommand()
        {
            IsBusy = true;

            var products = await _productService.GetHistoryProduct();

            lock (load)
            {
                try
                {
                    Products.Clear();

                    foreach (var product in products)
                    {
                        // Each product's favorite flag is set from the favorites service by bar
                        // code before it is added to the list.
                        product.IsFavorite = _favoriteService.IsFavorite(product.BarCode);
                        Products.Add(product);
                    }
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
        }

        private async Task ExecuteAddToCartCommand(Product product)
        {
            IsBusy = true;

            try
            {
                // Quantity is always 1 per tap; a result whose Success is false ends quietly with
                // no alert, badge refresh or analytics event.
                var result = await _cartService.AddCartItem(product.BarCode, 1);

                if (result.Success)
                {
                    await DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["ProductAdded"]);

                    // The cart badge is refreshed only after the alert is dismissed.
                    await TabNavigation.LoadCartCount();

                    // The null-conditional call skips analytics when no analytics service is set,
                    // without affecting the popup step that follows.
                    _analyticsService?.LogEvent("add_to_cart", new Dictionary<string, string>
                    {
                        { "item_name", product.Description },
                        { "item_category", product.Category }
                    });

                    if (product.Prescription)
                    {
                        await PopupNavigation.Instance.PushAsync(new PrescriptionAlertPoupPage(), true);
                    }
                }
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
    }
}
