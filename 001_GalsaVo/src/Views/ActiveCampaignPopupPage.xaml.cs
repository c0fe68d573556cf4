/*
 * A popup that lets the user pick a unit count with minus and plus taps and reports the choice
 * through a callback given to the constructor. On either close path the popup stack is closed
 * first, then the callback runs: with 0 from the close button, or with the view model's current
 * Units from the confirm tap.
 */
using System;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;

using GalsaVo.Util;
using GalsaVo.ViewModels;
using Xamarin.Forms;
using Rg.Plugins.Popup.Animations.Base;

namespace GalsaVo.Views
{
    public partial class ActiveCampaignPopupPage : PopupPage
    {

        Action<int> _callback;
        /// <summary>
        /// Used only as the lock object for Units changes.
        /// </summary>
        object _countItems;
        public ActiveCampaignPopupPageViewModel _viewModel;
        public ActiveCampaignPopupPage(Action<int> callback)
        {
            _countItems = new object();
            _callback = callback;
            BindingContext = _viewModel = new ActiveCampaignPopupPageViewModel();
            InitializeComponent();
        }


        public async void OnCloseButtonTapped(object sender, EventArgs e)
        {
            await ClosePopup();
            // Passes 0 rather than a unit count when the close button is used.
            _callback?.Invoke(0);
        }

        async Task ClosePopup()
        {
            await TabNavigation.ClosePopupNavigationInstances();
        }

        async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await ClosePopup();
            _callback?.Invoke(_viewModel.Units);
        }


        void MinusTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            lock (_countItems)
            {
                // Keeps Units at 1 or more: at Units 1, 1 - 1 = 0 is below 1, so the tap does
                // nothing.
                if (_viewModel.Units - 1 < 1)
                    return;

                _viewModel.Units -= 1;
            }

        }

        void PlusTapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {

            lock (_countItems)
            {
                // There is no upper limit on Units.
                _viewModel.Units += 1;
            }

        }

    }

}
