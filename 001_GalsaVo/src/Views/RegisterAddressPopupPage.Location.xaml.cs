/*
 * Resolves a latitude and longitude pair for the popup's current address, using coordinates
 * already stored on it before asking the address service.
 */
using System;
using System.Threading.Tasks;
using GalsaVo.Model.Transport;
using GalsaVo.ViewModels;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RegisterAddressPopupPage
    {
        private async Task<Tuple<double, double>> CalculateLocation()
        {
            // Both coordinates must be set; otherwise, including when Address is null, the service
            // lookup below runs.
            if (_viewModel.Address != null && _viewModel.Address.Latitude != null && _viewModel.Address.Longitude != null)
            {
                // Item1 is latitude and Item2 is longitude.
                return new Tuple<double, double>((double) _viewModel.Address.Latitude, (double) _viewModel.Address.Longitude);
            }

            return await _addressService.GetAddressLocation(_viewModel.Address);
        } 
    }
}
