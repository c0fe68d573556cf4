/*
 * Lists stores for the cart's pickup step. A load fetches all stores, caches them in _lastStores
 * and shows them sorted by name. SearchStores filters that cache without calling the service
 * again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class CartPickupViewModel : BaseViewModel
    {

        public CartPickupViewModel(CartViewModel cartViewModel)
        {
            this.CartViewModel = cartViewModel;
            this.Stores = new System.Collections.ObjectModel.ObservableCollection<Store>();
            // The command parameter is ignored, so any value bound to it has no effect on the
            // load.
            LoadStoresCommand = new Command<object>(async (s) => await ExecuteLoadStoreCommand());
        }

        public CartViewModel CartViewModel { get; private set; }

        public System.Collections.ObjectModel.ObservableCollection<Store> Stores { get; set; }

        public Command LoadStoresCommand { get; set; }

        private List<Store> _lastStores;
        /// <summary>
        /// Shared by SearchStores and the load, so a search and a refill never clear and add to
        /// Stores at the same time.
        /// </summary>
        public object load = new object();

        public void SearchStores(string text)
        {
            lock (load)
            {
                var searchText = text.ToLower();
                // Matches case-insensitively on name or address, treating a null name or address
                // as empty. An empty search text matches every store. Before any load, _lastStores
                // is null, so the list ends up empty.
                var stores = _lastStores?.Where(s => (s.Name?.ToLower() ?? string.Empty).Contains(searchText) || (s.Address?.ToLower() ?? string.Empty).Contains(searchText));
                this.Stores.Clear();
                foreach (var store in (stores ?? Enumerable.Empty<Store>()).OrderBy(s => s.Name))
                {
                    this.Stores.Add(store);
                }
            }
        }

        private async Task ExecuteLoadStoreCommand()
        {
            this.IsBusy = true;
            var stores = _lastStores = await _storeServie.GetStores();

            lock (load)
            {
                try
                {
                    this.Stores.Clear();
                    foreach (var store in stores.OrderBy(s => s.Name))
                    {
                        this.Stores.Add(store);
                    }
                }
                catch (System.Exception ex)
                {
                    Logs.Exception(ex);
                }
                finally
                {
                    this.IsBusy = false;
                }
            }
        }
    }
}
