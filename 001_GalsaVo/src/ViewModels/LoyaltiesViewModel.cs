/*
 * Fetches the loyalty programmes and arranges them into groups for display, each wrapped in a
 * ServicesGroupItemsViewModel with its own collection. LoadLoyaltyCommand drives the load. The
 * rebuild of Loyalties runs under a lock on the public load object, so overlapping runs cannot
 * interleave their clear-and-add steps.
 */
using GalsaVo.Model;
using GalsaVo.Util.Extensions;
using MoreLinq;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using GalsaVo.Util;

namespace GalsaVo.ViewModels
{
    public class LoyaltiesViewModel : BaseViewModel
    {
        private bool _hasCard;
        public bool HasCard
        {
            get => _hasCard;
            set => SetProperty(ref _hasCard, value);
        }
        public ObservableCollection<ServicesGroupItemsViewModel<Loyalty>> Loyalties { get; set; }

        public Command LoadLoyaltyCommand { get; set; }

        public LoyaltiesViewModel()
        {
            Loyalties = new ObservableCollection<ServicesGroupItemsViewModel<Loyalty>>();
            LoadLoyaltyCommand = new Command(async () => await ExecuteLoadLoyaltyCommand());
        }

        /// <summary>
        /// Shared lock object that guards the rebuild of Loyalties; because it is public, outside
        /// code can lock on the same instance.
        /// </summary>
        public object load = new object();

        private async Task ExecuteLoadLoyaltyCommand()
        {
            IsBusy = true;

            // The fetch runs before the try block, so only errors raised while regrouping reach
            // the catch and finally below.
            var loyalties = await _galnoViaService.GetLoyalties();

            lock (load)
            {
                try
                {
                    Loyalties.Clear();
                    // Each chunk yielded by Partition(6) becomes one group, copied into a new
                    // ObservableCollection.
                    foreach (var l in loyalties.Partition(6))
                    {
                        Loyalties.Add(new ServicesGroupItemsViewModel<Loyalty> { Services = new ObservableCollection<Loyalty>(l) });
                    }
                }
                catch (System.Exception ex)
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
