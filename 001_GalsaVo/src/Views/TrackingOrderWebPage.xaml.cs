/*
 * Logs the given address and shows it in the page's web view. On appearing, the popup helper call
 * is awaited before base handling runs.
 */
using System;
using GalsaVo.Util;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace GalsaVo.Views
{
    public partial class TrackingOrderWebPage : ContentPage
    {
        public TrackingOrderWebPage(string url)
        {
            InitializeComponent();
            Logs.Log("Log", url);
            WebViewTrackingOrder.Uri = url;
        }
         protected override async void OnAppearing()
        {
            await PopupHelper.PopAndCleanStack();
            base.OnAppearing();
        }
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            // Closes the page by popping it off the modal stack, so the page must have been pushed
            // modally.
            Navigation.PopModalAsync();
        }
    }
}
