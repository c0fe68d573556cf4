/*
 * Shows a popup page that closes through either a tap gesture or a close button; both handlers
 * dismiss every open popup, not only this one.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PriceAlertPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        public PriceAlertPopupPage()
        {
            InitializeComponent();
        }

        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {

            this.CloseAllPopup();
        }

        public void OnCloseButtonTapped(object sender, EventArgs e)
        {
            this.CloseAllPopup();
        }

        /// <summary>
        /// Runs as async void, so both handlers return before the popups have finished closing.
        /// </summary>
        async void CloseAllPopup()
        {
            // Popping all popups also closes any popup opened beneath this page.
            await PopupNavigation.Instance.PopAllAsync();            
        }


    }
}
