using System;
using System.Threading.Tasks;
using GalsaVo.Model.Transport;
using GalsaVo.Util;
using GalsaVo.ViewModels;

using Rg.Plugins.Popup.Services;
using Xamarin.Forms;


namespace GalsaVo.Views
{

    public partial class OrderStatusPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Same instance as BindingContext, so the handlers read the state the bindings show.
        /// </summary>
        OrderStatusPopupViewModel _viewModel;

        public OrderStatusPopupPage(OrderStatusPopupViewModel viewModel)
        {
            InitializeComponent();

            HasKeyboardOffset = false;
            BindingContext = _viewModel = viewModel;
        }

        public void OnCloseButtonTapped(object sender, EventArgs e)
        {
            ClosePopup();
        }

        // Close Popup
        async void ClosePopup()
        {
            await TabNavigation.ClosePopupNavigationInstances();
        }


        async void ImHereButton_Clicked(object sender, EventArgs e)
        {
            // For non-pickup orders nothing else runs, and IsBusy is cleared at once.
            IsBusy = true;

            if (_viewModel.IsPickup)
            {
                _viewModel.ChangeStatusImageCommand.Execute("Entregado");
                GenericResponse response = await _viewModel.ImHere();

                // A null response also takes the else branch, where the message is then null.
                if (response?.Success == true)
                {
                    var customMessagesViewModel = new CustomMessagesViewModel(true) { Message = response.Result };
                    await PopupNavigation.Instance.PushAsync(new CustomMessagesPopup(customMessagesViewModel, 5), true);
                }
                else
                {
                    var customMessagesViewModel = new CustomMessagesViewModel(true) { Message = response?.Messages[0] };
                    await PopupNavigation.Instance.PushAsync(new CustomMessagesPopup(customMessagesViewModel, 5), true);
                }

                // Gives the message popup time on screen before PopAllAsync removes it along with
                // this page.
                await Task.Delay(2000);
                await PopupNavigation.Instance.PopAllAsync(true);
            }

            IsBusy = false;
        }

        async void OpenTrackingOrderUrl_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(_viewModel.OrderTrackingURL))
            {
                await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["TrackYourOrderUrlEmpty"]);
            }
            else
            {
                try
                {
                    // Wrapping in a NavigationPage gives the web page a navigation bar whose color
                    // is set here.
                    await Navigation.PushModalAsync(new NavigationPage(new TrackingOrderWebPage(_viewModel.OrderTrackingURL)) { BarBackgroundColor = Color.FromHex("11377E") });
                }
                catch (Exception ex)
                {
                    await GalsaVo.Util.DisplayAlert.ShowErrorAsync(LocalizationResourceManager.Instance["Error"]);
                }
            }

        }

        //Do not delete protected override void OnAppearing()
        protected override void OnAppearing() { }
    }
}
