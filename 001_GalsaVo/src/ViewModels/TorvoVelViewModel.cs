using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using Xamarin.Forms;

namespace GalsaVo.ViewModels
{
    /// <summary>
    /// Movements of a loyalty card, from its balance sheet.
    /// </summary>
    public class TorvoVelViewModel : BaseViewModel
    {
        private readonly string card;
        private bool loading;

        public ObservableCollection<Cardbalancesheet> Balances { get; }

        public Command LoadBalancesCommand { get; }

        public TorvoVelViewModel(string card)
        {
            this.card = card;
            Balances = new ObservableCollection<Cardbalancesheet>();
            LoadBalancesCommand = new Command(async () => await ExecuteLoadBalancesCommand());
        }

        /// <summary>
        /// Run by the RefreshView when IsBusy turns true (the page sets it on appearing); it ends
        /// by setting IsBusy back to false.
        /// </summary>
        private async Task ExecuteLoadBalancesCommand()
        {
            if (loading)
                return;

            loading = true;
            try
            {
                if (!string.IsNullOrEmpty(card))
                {
                    var torvoVel = await _galnoViaService.GetCardBalance(card);
                    Balances.Clear();
                    foreach (var balance in torvoVel?.Cardbalancesheet ?? new Cardbalancesheet[0])
                        Balances.Add(balance);
                }
            }
            catch (Exception exception)
            {
                Logs.Exception(exception);
            }
            finally
            {
                loading = false;
                IsBusy = false;
            }
        }
    }
}
