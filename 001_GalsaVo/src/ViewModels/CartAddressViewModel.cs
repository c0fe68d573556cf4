/*
 * Backs the cart step where the user picks either a saved address or a store. It loads the user's
 * addresses into Addresses and records a chosen store both locally and on the shared
 * CartViewModel.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using GalsaVo.Model;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class CartAddressViewModel : BaseViewModel
    {
        public CartAddressViewModel(CartViewModel cartViewModel)
        {
            this.CartViewModel = cartViewModel;
            this.Addresses = new System.Collections.ObjectModel.ObservableCollection<Address>();
            LoadAddressesCommand = new Command(async () => await ExecuteLoadAddressesCommand());
        }

        public CartViewModel CartViewModel { get; private set; }

        public System.Collections.ObjectModel.ObservableCollection<Address> Addresses { get; set; }

        private Address selectedAddress;
        public Address SelectedAddress
        {
            get => selectedAddress;
            set => SetProperty(ref selectedAddress, value);
        }

        public Command LoadAddressesCommand { get; set; }

        public Store SelectedStore { get; set; }
        public bool HasSelectedStore => SelectedStore != null;

        /// <summary>
        /// Lock object that serializes clearing and refilling Addresses across overlapping loads.
        /// </summary>
        public object load = new object();

        private async Task ExecuteLoadAddressesCommand()
        {
            this.IsBusy = true;
            List<Address> addresses = await _userService.GetAllAddress();

            lock (load)
            {
                try
                {
                    this.Addresses.Clear();
                    foreach (var address in addresses)
                    {
                        this.Addresses.Add(address);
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

        /// <summary>
        /// Choosing a non-null store clears the address by writing the backing field directly, so
        /// no SelectedAddress notification is raised. Passing null leaves the address as it was.
        /// </summary>
        public void SetSelectedStore(Store store)
        {
            if (store != null)
                this.selectedAddress = null;

            this.SelectedStore = store;
            this.CartViewModel.SelectedStore = store;
            // SelectedStore is a plain auto-property, so its change and the derived
            // HasSelectedStore have to be announced by hand here.
            this.OnPropertyChanged(nameof(SelectedStore));
            this.OnPropertyChanged(nameof(HasSelectedStore));
        }
    }
}
