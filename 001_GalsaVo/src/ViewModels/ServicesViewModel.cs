/*
 * Feeds a services screen with two lists loaded on command: service payment images grouped into
 * chunks of four, and a flat list of ads, both from the inherited _productService. Each load
 * clears its collection, fills it from the response, logs any exception and sets IsBusy around the
 * work. Both commands share the one IsBusy flag, so whichever finishes first clears it while the
 * other may still be running.
 */
namespace GalsaVo.ViewModels
{
    using GalsaVo.Model;
    using GalsaVo.Model.Transport;
    using GalsaVo.Util;
    using GalsaVo.Util.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    public class ServicesViewModel : BaseViewModel
    {
        public ObservableCollection<ServicesGroupItemsViewModel<Service>> Services { get; set; }

        public ObservableCollection<InitAd> Ads { get; set; }

        public Command LoadServicesCommand { get; set; }

        public Command LoadAdsCommand { get; set; }

        public ServicesViewModel()
        {
            this.Services = new ObservableCollection<ServicesGroupItemsViewModel<Service>>();
            Ads = new ObservableCollection<InitAd>();

            // The lambdas are async and the caller does not await them; the try blocks inside keep
            // exceptions from escaping.
            LoadServicesCommand = new Command(async s => await ExecuteLoadServicesCommand());
            LoadAdsCommand = new Command(async s => await ExecuteLoadAdsCommand());
        }

        private async Task ExecuteLoadServicesCommand()
        {
            IsBusy = true;

            try
            {
                // Cleared before the request, so the list is empty while loading and stays empty
                // if the call fails.
                Services.Clear();
                GenericResponse<List<Service>> response = await _productService.GetServicePaymentImage();

                // A null response or null Result leaves Services empty without an error.
                if (response?.Result != null)
                {
                    // Each chunk yielded by Partition(4) becomes one group for a single row in the
                    // view.
                    foreach (var items in response.Result.Partition(4))
                    {
                        Services.Add(new ServicesGroupItemsViewModel<Service>
                        {
                            Services = new ObservableCollection<Service>(items)
                        });
                    }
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

        private async Task ExecuteLoadAdsCommand()
        {
            IsBusy = true;

            try
            {
                Ads.Clear();
                List<InitAd> response = await _productService.GetAds();

                if (response != null)
                {
                    foreach (var item in response)
                    {
                        Ads.Add(item);
                    }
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

    /// <summary>
    /// Wraps one chunk of items so the view can bind each group as its own list.
    /// </summary>
    public class ServicesGroupItemsViewModel<T>
    {
        public ObservableCollection<T> Services { get; set; }
    }
}
