/*
 * Checkout page for one event ticket, bound to the supplied view model. Tap handlers step Units
 * between 1 and 4 and recompute Total as Event.Price times Units. The add button sends the barcode
 * and unit count to the cart service, then alerts and leaves the page on success or shows the
 * service's message on failure.
 */
using System;
using GalsaVo.Controls.ui;
using GalsaVo.Model;
using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PancakeView;
using GalsaVo.Services.Abstraction;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventCheckoutPage : ContentPage
    {
        readonly ICartService _cartService;

        EventCheckoutViewModel _viewModel;
        /// <summary>
        /// Objeto usado para as operações do componente
        /// </summary>
        readonly object _countItems;


        public EventCheckoutPage(EventCheckoutViewModel viewModel)
        {
            _cartService = DependencyService.Get<ICartService>();
            _countItems = new object();
            InitializeComponent();
            BindingContext = _viewModel = viewModel;
            // Sets Total before any tap so it matches the starting Units, e.g. price 10 and 2
            // units gives 20.
            _viewModel.Total = _viewModel.Event.Price * _viewModel.Units;

        }

        private void MinusTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The lock keeps each unit change and its Total recompute together.
            lock (_countItems) {
                // Lower bound is 1: at 1 unit, 0 < 1 and the tap is ignored.
                if ((_viewModel.Units - 1) < 1)
                {
                    return;
                }

                _viewModel.Units--;
                _viewModel.Total = _viewModel.Event.Price * _viewModel.Units;
            }
        }

        private void PlusTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            lock (_countItems){
                // Upper bound is 4: at 4 units, 5 > 4 and the tap is ignored.
                if ((_viewModel.Units + 1) > 4)
                {
                    return;
                }
                _viewModel.Units++;
                _viewModel.Total = _viewModel.Event.Price * _viewModel.Units;
            }

        }

        private async void AddButton_Clicked(object sender, EventArgs e)
        {
            ServiceResult result = await _cartService.AddCartTicket(_viewModel.Event.Barcode, _viewModel.Units);

            if (result.Success)
            {
                //sucesso            
                await Util.DisplayAlert.ShowAsync(_viewModel.Units > 1 ? LocalizationResourceManager.Instance["ProductsAdded"] : LocalizationResourceManager.Instance["ProductAdded"]);

                // Only a successful add leaves the page; on failure the user stays on the page.
                await Navigation.PopAsync();
            }
            else
            {
                await Util.DisplayAlert.ShowErrorAsync(result.Message);
            }

            // Runs after either branch, once the alert has been awaited.
            _viewModel.IsBusy = false;

        }
    }
}
