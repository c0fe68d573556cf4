/*
 * Keeps a bindable list of the user's favorite products and offers three commands for the view:
 * load the list, remove one favorite by bar code, and add a favorite to the cart. Load and remove
 * both clear Favorites and refill it from _favoriteService.GetFavoritesAndSave. After a successful
 * removal, the list therefore shows the service's fresh result, not a local edit. Each handler
 * sets IsBusy on entry and clears it in a finally block. Any exception is logged through
 * Logs.Exception rather than passed to the command.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Services;
using GalsaVo.Util;
using GalsaVo.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GalsaVo.ViewModels
{
    public class FavoritesViewModel : BaseViewModel
    {
        public ObservableCollection<Favorite> Favorites { get; set; }
        public Command LoadFavoritesCommand { get; set; }
        public Command<string> RemoveFavoriteCommand { get; set; }
        public Command<Favorite> AddToCart { get; set; }

        public FavoritesViewModel()
        {
            Favorites = new ObservableCollection<Favorite>();
            LoadFavoritesCommand = new Command(async o => await ExecuteLoadFavoritesCommand());
            RemoveFavoriteCommand = new Command<string>(async barCode => await ExecuteRemoveFavoriteCommand(barCode));
            AddToCart = new Command<Favorite>(async favorite => await ExecuteAddToCartCommand(favorite));
        }

        async Task ExecuteAddToCartCommand(Favorite favorite)
        {
            IsBusy = true;

            try {
                // Adds exactly one unit of the favorite's bar code. On a non-success response
                // nothing else happens and no message is shown.
                var response = await _cartService.AddCartItem(favorite.BarCode, 1);

                if (response.Success) {
                    await DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["ProductAdded"]);

                    _analyticsService?.LogEvent("add_to_cart", new System.Collections.Generic.Dictionary<string, string> {
                        { "item_name", favorite.Description },
                        { "item_category", favorite.Category }
                    });

                    // The cart badge count is refreshed only after the item was accepted and the
                    // analytics event was logged.
                    await TabNavigation.LoadCartCount();

                    // Products flagged as needing a prescription get an extra popup, pushed after
                    // the confirmation alert has been awaited.
                    if (favorite.Prescription)
                    {
                        var page = new PrescriptionAlertPoupPage();
                        await PopupNavigation.Instance.PushAsync(page);
                    }
                }
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
            }
            finally {
                IsBusy = false;
            }
        }

        async Task ExecuteRemoveFavoriteCommand(string barCode)
        {
            IsBusy = true;

            try {
                var response = await _favoriteService.RemoveFavorite(barCode);

                if (response.Success) {
                    // The list is rebuilt only on success, so a failed removal leaves the current
                    // list untouched. If the reload returns null, the list stays empty.
                    Favorites.Clear();
                    var results = (await _favoriteService.GetFavoritesAndSave());
                    results?.ForEach(favorite => Favorites.Add(favorite));
                    await DisplayAlert.ShowAsync(LocalizationResourceManager.Instance["RemovedAsFavorite"]);
                }
            }
            catch (Exception exception) {
                Logs.Exception(exception);
            }
            finally {
                IsBusy = false;
            }
        }

        async Task ExecuteLoadFavoritesCommand()
        {
            IsBusy = true;

            try {
                // Clearing happens before the await, so the list shows empty while the request is
                // in flight. It stays empty if the call throws or returns null.
                Favorites.Clear();
                var favorites = await _favoriteService.GetFavoritesAndSave();
                favorites?.ForEach(favorite => Favorites.Add(favorite));
            }
            catch (Exception exception) {
                Logs.Exception(exception);
            }
            finally {
                IsBusy = false;
            }
        }
    }
}
