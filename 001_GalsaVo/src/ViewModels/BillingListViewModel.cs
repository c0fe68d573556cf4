/*
 * Keeps the user's saved billing entries in Billings. It refills the list from the user service on
 * load, and deletes an entry by id and then reloads.
 */
using GalsaVo.Model;
using GalsaVo.Util;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class BillingListViewModel : BaseViewModel
    {
        public BillingListViewModel()
        {
            Billings = new System.Collections.ObjectModel.ObservableCollection<Model.Billing>();
            LoadBillingsCommand = new Command(async () => await ExecuteLoadBillingsCommand());
            // The delete command takes the billing id as its parameter. Command<int> fits the
            // Command-typed property because it derives from Command.
            DeleteBillingCommand = new Command<int>(async (id) => await ExecuteDeleteBillingCommand(id));
        }

        public System.Collections.ObjectModel.ObservableCollection<Model.Billing> Billings { get; set; }

        private Billing selectedBilling;
        public Billing SelectedBilling
        {
            get => selectedBilling;
            set => SetProperty(ref selectedBilling, value);
        }

        public Command LoadBillingsCommand { get; set; }
        public Command DeleteBillingCommand { get; set; }

        private async Task ExecuteLoadBillingsCommand()
        {
            this.IsBusy = true;
            var billings = await _userService.GetAllBilling();
            try
            {
                // Clearing first makes the list mirror the latest result instead of accumulating
                // duplicates.
                this.Billings.Clear();
                foreach (var billing in billings)
                {
                    this.Billings.Add(billing);
                }
            }
            catch (Exception ex)
            {
                Logs.Exception(ex);
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        private async Task ExecuteDeleteBillingCommand(int idBilling)
        {
            this.IsBusy = true;
            await _userService.DeleteBilling(idBilling);
            // The IsBusy flag set above is cleared by the reload's finally block, not by this
            // method.
            await ExecuteLoadBillingsCommand();
        }
    }
}
