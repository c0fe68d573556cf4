/*
 * Loads alliances from the GalnoVia service, splits them with Partition(6) and wraps each
 * resulting chunk in a ServicesGroupItemsViewModel inside Alliances. After each load a five-second
 * timer starts that flips the display flags of the first alliance in the first group.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using GalsaVo.Model;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using GalsaVo.Util;
using GalsaVo.Util.Extensions;

namespace GalsaVo.ViewModels
{
    public class AlliancesViewModel : BaseViewModel
    {
        public ObservableCollection<ServicesGroupItemsViewModel<Alliance>> Alliances { get; set; }
        public Command LoadAlliancesCommand { get; set; }

        /// <summary>
        /// Lock object that serializes the clear-and-refill of Alliances, so two overlapping loads
        /// do not interleave their Clear and Add calls.
        /// </summary>
        public object load = new object();

        public bool ContinueTimer { get; set; } = true;


        public AlliancesViewModel()
        {
            this.Alliances = new ObservableCollection<ServicesGroupItemsViewModel<Alliance>>();
            LoadAlliancesCommand = new Command(async () => await ExecuteLoadAlliancesCommand());
        }

        private async Task ExecuteLoadAlliancesCommand()
        {
            this.IsBusy = true;
            // The service call is awaited before the lock is taken, because C# does not allow
            // await inside a lock block.
            var alliances = await _galnoViaService.GetAlliances();

            
            lock (this.load)
            {
                try
                {
                    this.Alliances.Clear();
                    foreach (var alliance in alliances.Partition(6))
                    {
                        this.Alliances.Add(new ServicesGroupItemsViewModel<Alliance>()
                        {
                            Services = new ObservableCollection<Alliance>(alliance)  
                        });
                    }

                    this.StartTimer();
                    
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
        }


        public void StartTimer()
        {
            // The callback runs every five seconds. Returning ContinueTimer keeps it scheduled
            // while true and stops it once it is set to false. The flag changes are posted to the
            // main thread. With no groups, or an empty first group, a tick does nothing.
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if (ContinueTimer)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var alliance = Alliances.FirstOrDefault()?.Services.FirstOrDefault();

                        if (alliance == null)
                            return;

                        alliance.ShowImage = !alliance.ShowImage;
                        alliance.ShowDescription = !alliance.ShowDescription;
                    });

                }
                return ContinueTimer;
            });
        }

    }
}
