/*
 * Loads the loyalty balance lines of one card into a bindable list. The card is fixed at
 * construction. Each run of LoadCommand empties the list, asks the service for that card's balance
 * and copies every detail entry in, keeping IsBusy raised while it works.
 */
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    public class LoyaltiesUserViewModel : BaseViewModel
    {
        public ObservableCollection<CardbalancesheetLoyalty> Balances { get; set; }

        public Command LoadCommand { get; set; }

        public string Card { get; set; }

        public LoyaltiesUserViewModel(string card)
        {
            Card = card;
            Balances = new ObservableCollection<CardbalancesheetLoyalty>();
            LoadCommand = new Command(async () => await ExecuteLoadCommand());
        }

        private async Task ExecuteLoadCommand()
        {
            IsBusy = true;
            try
            {
                // Clearing happens before the await, so the list shows empty while the request is
                // pending and stays empty if the request fails.
                Balances.Clear();
                var loyaltyBalances = await _galnoViaService.GetLoyaltyCardBalance(Card);
                // A null Result or Details throws here; the catch below only logs it, and the list
                // is left empty.
                foreach (var l in loyaltyBalances.Result.Details)
                {
                    Balances.Add(l);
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
