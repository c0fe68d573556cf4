/*
 * Loads the user's billing entries into Billings for the cart's billing step and tracks the chosen
 * one in SelectedBilling, which notifies bound views when it changes. The CartViewModel passed in
 * is kept so this step works on the cart it belongs to.
 */
using GalsaVo.Model;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class CartBillingViewModel : BaseViewModel
    {
        public CartBillingViewModel(CartViewModel cartViewModel)
        {
            this.CartViewModel = cartViewModel;
            this.Billings = new System.Collections.ObjectModel.ObservableCollection<Billing>();
            LoadBillingsCommand = new Command(async () => await ExecuteLoadBillingsCommand());
        }

        public CartViewModel CartViewModel { get; private set; }

        public System.Collections.ObjectModel.ObservableCollection<Billing> Billings { get; set; }

        private Billing selectedBilling;
        public Billing SelectedBilling
        {
            get => selectedBilling;
            set => SetProperty(ref selectedBilling, value);
        }

        public Command LoadBillingsCommand { get; set; }

        private async Task ExecuteLoadBillingsCommand()
        {
            this.IsBusy = true;
            List<Billing> billings = await _userService.GetAllBilling();
            try
            {
                // The list is cleared and refilled on each load, so it shows only the latest
                // result. IsBusy is reset in finally even if adding fails.
                this.Billings.Clear();
                foreach (var billing in billings)
                {
                    this.Billings.Add(billing);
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
