/*
 * Loads stores from the store service, caches the full result in _lastStores and shows it sorted
 * by name. SearchStores then filters that cache by name or address without another request. Both
 * methods rebuild Stores while holding the `load` lock.
 */
using GalsaVo.Model;
using GalsaVo.Util;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class StoresPopupViewModel : BaseViewModel
    {
        public ObservableCollection<Store> Stores { get; set; }

        public Command LoadStoresCommand { get; set; }

        /// <summary>
        /// Null until the first load returns, so a search before then leaves Stores empty.
        /// </summary>
        List<Store> _lastStores;

        public object load = new object();

        public StoresPopupViewModel()
        {
            Stores = new ObservableCollection<Store>();

            LoadStoresCommand = new Command(async s => await ExecuteLoadStoreCommand());
        }

        public void SearchStores(string text)
        {
            lock (load)
            {
                // This is a case-insensitive substring match on name or address: "centro" matches
                // an address containing "Av. Centro". Empty text matches every store. The filter
                // runs lazily inside the foreach below.
                var loadReparto = _lastStores?.Where(s =>
                            s.Name.ToLower().Contains(text.ToLower()) ||
                            s.Address.ToLower().Contains(text.ToLower()));
                Stores.Clear();
                
                foreach (var store in (loadReparto ?? Enumerable.Empty<Store>()).OrderBy(s => s.Name))
                {
                    Stores.Add(store);
                }
            }
        }

        private async Task ExecuteLoadStoreCommand()
        {
            IsBusy = true;
            // The cache is set before the lock is taken, because the await cannot sit inside it.
            // If GetStores returns null, OrderBy throws inside the try, the exception is logged,
            // and Stores is left cleared.
            var stores = _lastStores = await _storeServie.GetStores();
            lock (load)
            {
                try
                {
                    Stores.Clear();
                    foreach (var store in stores.OrderBy(s => s.Name))
                    {
                        Stores.Add(store);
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
}
