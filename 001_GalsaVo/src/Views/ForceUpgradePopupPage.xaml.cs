/*
 * Shows a popup that cannot be dismissed by tapping outside or pressing back; its one action opens
 * this platform's store page in the external browser.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalsaVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForceUpgradePopupPage : PopupPage
    {
        public ForceUpgradePopupPage() 
        {
            InitializeComponent();
            // Keeps the popup open when the area around it is tapped.
            CloseWhenBackgroundIsClicked = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }

        private async void Actualizar_Clicked(object sender, EventArgs e)
        {
            var uriPlayStore = string.Empty;
            // On platforms other than Android and iOS, the address passed to the browser stays
            // empty.
            if (Device.RuntimePlatform == "Android")
            { 
                uriPlayStore = "https://play.google.com/store/apps/details?id=com.example.storeapp";
            }
            if (Device.RuntimePlatform == "iOS")
            {
                uriPlayStore = "https://apps.apple.com/mx/app/example-store-app/id0000000000";
            }
            await Browser.OpenAsync(uriPlayStore, BrowserLaunchMode.External);
        }
    }
}
